/*
 * Waits for a click on the reward button from hallAchievementControl. The button becomes the click
 * region and is highlighted with true as the second argument, then base initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickAchievementRewardScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject newbieGuideRewardutton = Singleton<UIHallManagerRegister>.GetInstance().hallAchievementControl.GetNewbieGuideRewardutton();
		if (null != newbieGuideRewardutton)
		{
			base.SetClickRegion(newbieGuideRewardutton);
			base.AddHighLightGameObject(newbieGuideRewardutton, true);
			base.Initialize();
		}
		else
		{
			// Without the button, base.Initialize is skipped and only an error is reported.
			base.Error("NewbieGuideClickAchievementRewardClickScript初始化失败，找不到领奖按钮");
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
