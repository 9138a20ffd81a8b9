/*
 * Highlights the confirm button of the hall deploy view, reached by casting the deploy mediator to
 * UIBaseReplaceActorMediator, and makes it the click region; without the button the step reports
 * an error.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickNormalDungeonDeployConfirmScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject hallDeployConfirmButton = ((UIBaseReplaceActorMediator)MonoSingleton<UIHallManager>.GetInstance().hallDeployMediator).GetNewbieGuideConfirmButton();
		if (null != hallDeployConfirmButton)
		{
			this.SetClickRegion(hallDeployConfirmButton);
			this.AddHighLightGameObject(hallDeployConfirmButton, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickNormalDungeonDeployConfirmScript初始化失败，找不到确定");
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
