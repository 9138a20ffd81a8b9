/*
 * Highlights the lottery entry of type NEW_JING_BI as the click region. If the entry is not there
 * yet, the step subscribes to the lottery control's CompleteCloseEvent and retries in
 * MyCompleteHandler. That handler unsubscribes itself on each path, so each subscription gives one
 * retry.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickNewJinBiChouJiang : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		// With no lottery control the step returns without an error and without base.Initialize.
		if(null == MonoSingleton<UIHallManager>.GetInstance().lotteryControl) return;	
		if (null != MonoSingleton<UIHallManager>.GetInstance().lotteryControl.GetChouJiangByType(UILotteryData.DisplayType.NEW_JING_BI))
		{
			GameObject chouJiangEntry = MonoSingleton<UIHallManager>.GetInstance().lotteryControl.GetChouJiangByType(UILotteryData.DisplayType.NEW_JING_BI);
			if (null != chouJiangEntry)
			{
				this.SetClickRegion(chouJiangEntry);
				this.AddHighLightGameObject(chouJiangEntry, true);
				base.Initialize();
			}
		}
		else
		{
			// Setup is deferred: base.Initialize runs only once the handler finds the entry.
			MonoSingleton<UIHallManager>.GetInstance().lotteryControl.CompleteCloseEvent += new UILotteryControl.ChouJiangDelegate(this.MyCompleteHandler);
		}
	}

	private void MyCompleteHandler()
	{
		// Entry still missing: the handler removes itself and gives up, leaving the step
		// uninitialized.
		if (null == MonoSingleton<UIHallManager>.GetInstance().lotteryControl || null == MonoSingleton<UIHallManager>.GetInstance().lotteryControl.GetChouJiangByType(UILotteryData.DisplayType.NEW_JING_BI))
		{
			MonoSingleton<UIHallManager>.GetInstance().lotteryControl.CompleteCloseEvent -= new UILotteryControl.ChouJiangDelegate(this.MyCompleteHandler);
			return;
		}
		GameObject chouJiangEntry = MonoSingleton<UIHallManager>.GetInstance().lotteryControl.GetChouJiangByType(UILotteryData.DisplayType.NEW_JING_BI);
		if (null != chouJiangEntry)
		{
			this.SetClickRegion(chouJiangEntry);
			this.AddHighLightGameObject(chouJiangEntry, true);
			base.Initialize();
		}
		MonoSingleton<UIHallManager>.GetInstance().lotteryControl.CompleteCloseEvent -= new UILotteryControl.ChouJiangDelegate(this.MyCompleteHandler);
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
