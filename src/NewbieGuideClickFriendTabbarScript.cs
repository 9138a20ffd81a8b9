/*
 * Points the guide at a friend tab bar object chosen by Param[0], which is passed uncast to
 * UIFriendMgrControl. The object becomes click region and highlight, then base.Initialize runs. A
 * null object leads to Error.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickFriendTabbarScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = (MonoSingleton<UIHallManager>.GetInstance().friendMgrControl as UIFriendMgrControl).GetNewbieGuideTabbarGameObject(currentConf.Param[0]);

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickFriendTabbarScript初始化失败，找不到好友按钮");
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
