/*
 * Points the player at a pay shop lottery button, chosen by the step's first two parameters, and
 * holds the step open until the shop control raises CompleteEvent. The handler first unsubscribes
 * through ForceClear, so a later raise cannot dispatch completion a second time, then calls
 * DispatchCompleteEvent.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickLotteryScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject gameObject = Singleton<UIHallManagerRegister>.GetInstance().payShopControl.GetNewbieGuideLottryButton(base.currentConf.Param[0], base.currentConf.Param[1]);
		if (null != gameObject)
		{
			// Subscribed before the click region is set, and only when the button exists.
			Singleton<UIHallManagerRegister>.GetInstance().payShopControl.CompleteEvent += new UIPayShopControl.PayShopDelegate(this.AnimationCompleteHandler);
			this.SetClickRegion(gameObject);
			this.AddHighLightGameObject(gameObject, true);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickLotteryScript初始化失败，找不到抽奖按钮");
		}
	}

	private void AnimationCompleteHandler()
	{
		this.ForceClear();
		base.DispatchCompleteEvent();
	}

	protected override void ForceClear()
	{
		Singleton<UIHallManagerRegister>.GetInstance().payShopControl.CompleteEvent -= new UIPayShopControl.PayShopDelegate(this.AnimationCompleteHandler);
	}

	protected override bool IsDelegateAutoDispatchCompleteEvent()
	{
		return false;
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
