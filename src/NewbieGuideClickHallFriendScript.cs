/*
 * Guides a tap on the hall main control's friend button, highlighting its GameObject as the click
 * region. A null object reports Error and skips base initialization.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickHallFriendScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().mainControl.friendButton.gameObject;

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickHallFriendScript初始化失败，找不到好友按钮");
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
