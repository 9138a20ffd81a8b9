/*
 * Waits for a click on one activity list entry, chosen by Param[0] cast to a uint ID. The entry
 * becomes the click region and is highlighted with true as the second argument, then base
 * initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickActivityListItemScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject newbieGuideActivityGameObject = MonoSingleton<UIHallManager>.GetInstance().activityControl.GetNewbieGuideActivityGameObject((uint)base.currentConf.Param[0]);
        if (null != newbieGuideActivityGameObject)
        {
            base.SetClickRegion(newbieGuideActivityGameObject);
            base.AddHighLightGameObject(newbieGuideActivityGameObject, true);
            base.Initialize();
        }
        else
        {
            // If no entry matches the ID, base.Initialize never runs and only an error is
            // reported.
            base.Error("NewbieGuideClickActivityListItemScript初始化失败，找不到按钮");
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
