/*
 * Guide step on the teammate strengthen screen. It fetches the confirm button from
 * teammateNewStrengthenControl, passes it to SetClickRegion and AddHighLightGameObject, then runs
 * the base initialization; if there is no button it reports Error and base.Initialize never runs.
 */
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 在武魂强化界面上,点击确认、成功
/// </summary>
public class NewbieGuideClickTeammateStrengthenConfirmScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject confirmGo = MonoSingleton<UIHallManager>.GetInstance().teammateNewStrengthenControl.GetNewbieGuideConfirmGameObject();

        if (null != confirmGo)
        {
            SetClickRegion(confirmGo);
            AddHighLightGameObject(confirmGo, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickTeammateStrengthenConfirmScript初始化失败，找不到确定");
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
