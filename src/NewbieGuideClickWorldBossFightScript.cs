/*
 * Guide step that targets the start button of worldBossDetailControl. It passes the button to
 * SetClickRegion and AddHighLightGameObject, then runs the base initialization; if there is no
 * button it reports Error.
 */
using UnityEngine;
using Assets.Scripts.Common;
using WorldBoss;

public class NewbieGuideClickWorldBossFightScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject confirmGameObject = MonoSingleton<UIHallManager>.GetInstance().worldBossDetailControl.GetNewbieGuideStartGameObject();

        if (null != confirmGameObject)
        {
            SetClickRegion(confirmGameObject);
            AddHighLightGameObject(confirmGameObject, true);

            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickWorldBossFightScript初始化失败，找不到开始按钮");
        }
    }

    /// <summary>
    /// Together with IsDelegateModalControl, this answers true to the base class's delegation
    /// queries.
    /// </summary>
    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
