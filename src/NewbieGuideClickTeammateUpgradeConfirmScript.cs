/*
 * Guide step on the teammate upgrade screen. It fetches the confirm button from
 * teammateNewUpgradeControl, passes it to SetClickRegion and AddHighLightGameObject, then runs the
 * base initialization; if there is no button it reports Error and base.Initialize never runs.
 */
using UnityEngine;
using Assets.Scripts.Common;

///// <summary>
///// 在武魂升级界面上,点击确认、成功
///// </summary>
public class NewbieGuideClickTeammateUpgradeConfirmScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject confirmGo = MonoSingleton<UIHallManager>.GetInstance().teammateNewUpgradeControl.GetNewbieGuideConfirmGameObject();

        if (null != confirmGo)
        {
            SetClickRegion(confirmGo);
            AddHighLightGameObject(confirmGo, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickTeammateUpgradeConfirmScript初始化失败，找不到确定按钮");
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
