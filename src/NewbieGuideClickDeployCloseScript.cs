/*
 * Points the guide at the character list control's close button. It sets that button as click
 * region and highlight and then calls base.Initialize. A null button leads to Error instead, and
 * both base-class queries answer true.
 */
using UnityEngine;

public class NewbieGuideClickDeployCloseScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = Assets.Scripts.Common.Singleton<UIHallManagerRegister>.GetInstance().characterListControl.closeButton;
        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDeployCloseScript初始化失败，找不到返回按钮");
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
