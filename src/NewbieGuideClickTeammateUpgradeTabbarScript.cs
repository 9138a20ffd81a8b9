/*
 * Guide step that targets the upgrade tab button supplied by leaderInfoCommonControl. It passes
 * the button to SetClickRegion and AddHighLightGameObject, then runs the base initialization; if
 * there is no button it reports Error.
 */
using UnityEngine;
using Assets.Scripts.Common;

///// <summary>
///// 在武魂界面上,点击升级tabbar
///// </summary>
public class NewbieGuideClickTeammateUpgradeTabbarScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject upgradeButtonGo = MonoSingleton<UIHallManager>.GetInstance().leaderInfoCommonControl.GetNewbieGuideUpgradeTabbarButton();

        if (null != upgradeButtonGo)
        {
            SetClickRegion(upgradeButtonGo);
            AddHighLightGameObject(upgradeButtonGo, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickTeammateUpgradeTabbarScript初始化失败,找不到切页按钮");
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
