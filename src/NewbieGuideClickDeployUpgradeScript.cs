/*
 * Points the guide at the deploy control's upgrade button. The button is the click region, and
 * both the button and its description object are highlighted. Only then does base.Initialize run.
 * A null button leads to Error.
 */
using UnityEngine;

public class NewbieGuideClickDeployUpgradeScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = Assets.Scripts.Common.Singleton<UIHallManagerRegister>.GetInstance().deployControl.GetNewbieGuideUpgradeGameObject();
        if (null != go)
        {
            SetClickRegion(go);
            GameObject goDesc = Assets.Scripts.Common.Singleton<UIHallManagerRegister>.GetInstance().deployControl.GetNewbieGuideUpgradeDescGameObject();
            AddHighLightGameObject(go, true);
            // The description is optional, so its absence does not fail the step; only the upgrade
            // button is required.
            if (null != goDesc)
            {
                AddHighLightGameObject(goDesc, true);
            }
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDeployUpgradeScript初始化失败，找不到升级按钮");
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
