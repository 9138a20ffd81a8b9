/*
 * Guides a tap on the hall main control's dungeon button, highlighting it as the click region. If
 * the button is null, the step reports Error and base initialization is skipped.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickHallFightScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().mainControl.dungeonButton;

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickHallFightScript初始化失败，找不到开战按钮");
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
