/*
 * Highlights the lottery entry of type NEW_ZUANSHI as the click region. When it is absent, the
 * step subscribes CompleteHandler to the lottery control's CompleteCloseEvent and tries again
 * after that event. CompleteHandler removes its own subscription on both the found and not-found
 * paths, so each subscription yields one retry.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickNewZuanShiChouJiang : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		// A null lottery control ends Initialize silently, with no Error call and no subscription.
		if(null == MonoSingleton<UIHallManager>.GetInstance().lotteryControl) return;
		if (null != MonoSingleton<UIHallManager>.GetInstance().lotteryControl.GetChouJiangByType(UILotteryData.DisplayType.NEW_ZUANSHI))
		{
			GameObject newZuanShiEntry = MonoSingleton<UIHallManager>.GetInstance().lotteryControl.GetChouJiangByType(UILotteryData.DisplayType.NEW_ZUANSHI);
			if (null != newZuanShiEntry)
			{
				this.SetClickRegion(newZuanShiEntry);
				this.AddHighLightGameObject(newZuanShiEntry, true);
				base.Initialize();
			}
		}
		else
		{
			// base.Initialize is not called here; it waits for CompleteHandler to find the entry.
			MonoSingleton<UIHallManager>.GetInstance().lotteryControl.CompleteCloseEvent += new UILotteryControl.ChouJiangDelegate(this.CompleteHandler);
		}
	}

	private void CompleteHandler()
	{
		if (null == MonoSingleton<UIHallManager>.GetInstance().lotteryControl || null == MonoSingleton<UIHallManager>.GetInstance().lotteryControl.GetChouJiangByType(UILotteryData.DisplayType.NEW_ZUANSHI))
		{
			MonoSingleton<UIHallManager>.GetInstance().lotteryControl.CompleteCloseEvent -= new UILotteryControl.ChouJiangDelegate(this.CompleteHandler);
			return;
		}
		GameObject newZuanShiEntry = MonoSingleton<UIHallManager>.GetInstance().lotteryControl.GetChouJiangByType(UILotteryData.DisplayType.NEW_ZUANSHI);
		if (null != newZuanShiEntry)
		{
			this.SetClickRegion(newZuanShiEntry);
			this.AddHighLightGameObject(newZuanShiEntry, true);
			base.Initialize();
		}
		// Unsubscribing after setup as well means a later close of the lottery view cannot redo
		// the highlight.
		MonoSingleton<UIHallManager>.GetInstance().lotteryControl.CompleteCloseEvent -= new UILotteryControl.ChouJiangDelegate(this.CompleteHandler);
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
