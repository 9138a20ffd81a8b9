/*
 * Guide step that restricts clicks to the battle UI's summon-beast button and highlights it. It
 * returns true from both the click-event and modal-control delegate hooks of the base guide
 * script.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideUseSummonBeastScript : NewbieGuideBaseScript
{
    // Use this for initialization
    protected override void Initialize()
    {
        GameObject goUseSummonBeasts = null;

        if (MonoSingleton<UIBattleManager>.HasInstance())
        {
            goUseSummonBeasts = MonoSingleton<UIBattleManager>.GetInstance().mainControl.GetSummonBeastButton();
        }

        // The base Initialize runs only when the button is found. Otherwise setup is skipped, and
        // an error is logged only if the boot log flag is on.
        if (null != goUseSummonBeasts)
        {
            SetClickRegion(goUseSummonBeasts);
            AddHighLightGameObject(goUseSummonBeasts, true);
            base.Initialize();
        }
        else
        {
            if (MonoSingleton<Boot>.GetInstance().bPrintLog)
            {
                ssLogger.LogError("NewbieGuideUseSummonBeastScript初始化失败，找不到召唤兽按钮");
            }
        }
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }

}
