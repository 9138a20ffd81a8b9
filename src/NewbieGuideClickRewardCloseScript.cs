/*
 * Highlights the close button of the hall task info tab control and makes it the click region; a
 * missing button reports an error and base.Initialize is not called.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickRewardCloseScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject newbieGuideCloseButton = Singleton<UIHallManagerRegister>.GetInstance().taskInfoTabControl.GetNewbieGuideCloseButton();
		if (null != newbieGuideCloseButton)
		{
			this.SetClickRegion(newbieGuideCloseButton);
			this.AddHighLightGameObject(newbieGuideCloseButton, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickLeaderTabbarScript初始化失败,找不到切页按钮");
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
