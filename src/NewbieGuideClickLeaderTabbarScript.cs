/*
 * Guides a tap on the leader info tab chosen by Param[0]. When Param[1] is 1, the tap is simulated
 * through the inherited ClickHandler right after base initialization, so the tab switches without
 * the player tapping.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickLeaderTabbarScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().leaderInfoCommonControl.GetNewbieGuideTabbarGameObject((uint)currentConf.Param[0]);

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();

            if (1 == currentConf.Param[1])
            {
                ClickHandler(go);
            }
        }
        else
        {
            Error("NewbieGuideClickLeaderTabbarScript初始化失败,找不到切页按钮");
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
