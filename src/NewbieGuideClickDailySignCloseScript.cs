/*
 * Waits for a click on the daily sign close object from activityControl. The object becomes the
 * click region and is highlighted before base initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickDailySignCloseScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject signCloseObject = MonoSingleton<UIHallManager>.GetInstance().activityControl.GetSignCloseObject();
        if (null != signCloseObject)
        {
            base.SetClickRegion(signCloseObject);
            base.AddHighLightGameObject(signCloseObject);
            base.Initialize();
        }
        else
        {
            // If the close object is missing, base.Initialize is skipped and only an error is
            // reported.
            base.Error("NewbieGuideClickDailySignCloseScript初始化失败，找不到关闭按钮");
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
