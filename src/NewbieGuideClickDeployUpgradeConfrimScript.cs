/*
 * Points the guide at the deploy control's upgrade confirm object. It sets that object as click
 * region and highlight and then calls base.Initialize. A null object leads to Error, and the
 * click-event and modal-control queries both answer true.
 */
using UnityEngine;

public class NewbieGuideClickDeployUpgradeConfrimScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject goApply = Assets.Scripts.Common.Singleton<UIHallManagerRegister>.GetInstance().deployControl.GetNewbieGuideUpgradeConfirmGameObject();
        if (null != goApply)
        {
            SetClickRegion(goApply);
            AddHighLightGameObject(goApply, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDeployUpgradeConfrimScript初始化失败，找不到确定按钮");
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
