/*
 * Points the player at the pay shop's confirm button, found by the step's first parameter, as the
 * click region and highlight. It then waits for the shop control's CloseCompleteEvent instead of
 * completing on the click. That handler unsubscribes through ForceClear and dispatches completion
 * itself.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickLotteryRewardConfirmScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		GameObject gameObject = Singleton<UIHallManagerRegister>.GetInstance().payShopControl.GetNewbieGuideConfirmButton(base.currentConf.Param[0]);
		if (null != gameObject)
		{
			this.SetClickRegion(gameObject);
			this.AddHighLightGameObject(gameObject, true);
			Singleton<UIHallManagerRegister>.GetInstance().payShopControl.CloseCompleteEvent += new UIPayShopControl.PayShopDelegate(this.CloseCompleteHandler);
			base.Initialize();
		}
		else
		{
			this.Error("NewbieGuideClickLotteryRewardConfirmScript初始化失败，找不到确定按钮");
		}
	}

	private void CloseCompleteHandler()
	{
		this.ForceClear();
		base.DispatchCompleteEvent();
	}

	protected override void ForceClear()
	{
		// A fresh delegate removes the earlier one because C# delegates with the same target and
		// method compare equal.
		Singleton<UIHallManagerRegister>.GetInstance().payShopControl.CloseCompleteEvent -= new UIPayShopControl.PayShopDelegate(this.CloseCompleteHandler);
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
