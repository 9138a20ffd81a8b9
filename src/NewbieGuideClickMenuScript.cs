/*
 * Highlights the hall main control's menu button and makes it the click region; if the lookup
 * returns null, the step reports an error and base.Initialize is never reached.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickMenuScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject newbieGuideMenuButton = MonoSingleton<UIHallManager>.GetInstance().mainControl.GetNewbieGuideMenuButton();
		if (null != newbieGuideMenuButton)
		{
			this.SetClickRegion(newbieGuideMenuButton);
			this.AddHighLightGameObject(newbieGuideMenuButton, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickMenuScript初始化失败，找不到菜单按钮");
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
