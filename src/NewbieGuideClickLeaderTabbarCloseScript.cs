/*
 * Guides a tap on the close object of the leader info tab control, making it the highlighted click
 * region. When the object is missing, the step reports Error and does not run base initialization.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickLeaderTabbarCloseScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.GetNewbieGuideCloseGameObject();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickLeaderTabbarCloseScript初始化失败,找不到关闭按钮");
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
