/*
 * Highlights a task info tab, chosen by the step's first parameter, and makes it the click region.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickRewardTabbarScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject newbieGuideTabbarGameObject = Singleton<UIHallManagerRegister>.GetInstance().taskInfoTabControl.GetNewbieGuideTabbarGameObject(base.currentConf.Param[0], true);
		if (null != newbieGuideTabbarGameObject)
		{
			this.SetClickRegion(newbieGuideTabbarGameObject);
			this.AddHighLightGameObject(newbieGuideTabbarGameObject, true);
			base.Initialize();
			// A second parameter of 1 clicks the tab at once through ClickHandler, after
			// base.Initialize; any other value waits for the player.
			if (base.currentConf.Param[1] == 1)
			{
				this.ClickHandler(newbieGuideTabbarGameObject);
			}
		}
		else
		{
			this.Error("NewbieGuideClickRewardTabbarScript初始化失败,找不到切页按钮");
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
