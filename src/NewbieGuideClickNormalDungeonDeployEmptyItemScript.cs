/*
 * Highlights the empty slot item that the hall deploy mediator, cast to
 * UIBaseReplaceActorMediator, returns for the guide, and makes it the click region; a null result
 * reports an error instead of calling base.Initialize.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickNormalDungeonDeployEmptyItemScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject hallDeployEmptyItem = ((UIBaseReplaceActorMediator)MonoSingleton<UIHallManager>.GetInstance().hallDeployMediator).GetNewbieGuideEmptyItem();
		if (null != hallDeployEmptyItem)
		{
			this.SetClickRegion(hallDeployEmptyItem);
			this.AddHighLightGameObject(hallDeployEmptyItem, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickNormalDungeonDeployEmptyItemScript初始化失败，找不到Item");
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
