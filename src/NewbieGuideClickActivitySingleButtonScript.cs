/*
 * Waits for a click on the single button from activityControl, found without any config parameter.
 * The button becomes the click region and is highlighted, then base initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickActivitySingleButtonScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject newbieGuideSingleButtonGameObject = MonoSingleton<UIHallManager>.GetInstance().activityControl.GetNewbieGuideSingleButtonGameObject();
		if (null != newbieGuideSingleButtonGameObject)
		{
			base.SetClickRegion(newbieGuideSingleButtonGameObject);
			base.AddHighLightGameObject(newbieGuideSingleButtonGameObject, true);
			base.Initialize();
		}
		else
		{
			// With no button, the step reports an error and base.Initialize is skipped.
			base.Error("NewbieGuideClickDailySignGotoScript初始化失败，找不到按钮");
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
