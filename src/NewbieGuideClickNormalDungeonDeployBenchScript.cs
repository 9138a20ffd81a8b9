/*
 * Highlights a bench item in the hall deploy view, chosen by the step's first parameter cast to
 * uint, and makes it the click region. The deploy mediator is cast to UIBaseReplaceActorMediator
 * to reach the lookup, and a null result reports an error.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickNormalDungeonDeployBenchScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject hallDeployBenchItem = ((UIBaseReplaceActorMediator)MonoSingleton<UIHallManager>.GetInstance().hallDeployMediator).GetNewbieGuideBenchItem((uint)base.currentConf.Param[0]);
		if (null != hallDeployBenchItem)
		{
			this.SetClickRegion(hallDeployBenchItem);
			this.AddHighLightGameObject(hallDeployBenchItem, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickNormalDungeonDeployBenchScript初始化失败，找不到Item");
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
