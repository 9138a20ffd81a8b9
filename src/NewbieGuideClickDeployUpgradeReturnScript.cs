/*
 * Points the guide at the deploy control's upgrade close button. It sets the button as click
 * region and highlight, then runs the base setup. A null button only triggers Error; both
 * base-class queries answer true.
 */
using UnityEngine;

public class NewbieGuideClickDeployUpgradeReturnScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = Assets.Scripts.Common.Singleton<UIHallManagerRegister>.GetInstance().deployControl.GetUpgradeCloseButton();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDeployUpgradeReturnScript初始化失败，找不到返回按钮");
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
