/*
 * Highlights the world boss main control's back button as the click region. Only when the button
 * exists does it also set WorldBossManager.showOthersFlag to true, before base.Initialize; on null
 * it reports an error and leaves the flag alone.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickReturnWorldBossHallScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject backButton = MonoSingleton<UIWorldBossManager>.GetInstance().mainControl.backButton;
		if (null != backButton)
		{
			MonoSingleton<WorldBoss.WorldBossManager>.GetInstance().showOthersFlag = true;
			this.SetClickRegion(backButton);
			this.AddHighLightGameObject(backButton, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickReturnWorldBossHallScript初始化失败，找不到返回按钮");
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
