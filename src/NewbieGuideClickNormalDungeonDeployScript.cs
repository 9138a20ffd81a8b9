/*
 * Highlights the deploy button from the hall common control and makes it the click region; when
 * the button is null, the step reports an error and base.Initialize is skipped.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickNormalDungeonDeployScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject deployButton = MonoSingleton<UIHallManager>.GetInstance().hallCommonControl.GetDeployButton();
		if (null != deployButton)
		{
			this.SetClickRegion(deployButton);
			this.AddHighLightGameObject(deployButton, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickNormalDungeonDeployScript初始化失败，找不到布阵按钮");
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
