/*
 * Handles the summon beast rob-count buttons: Awake hides both buttons, and the buy handler checks
 * the VIP limit, the purchase config, the rob-count cap and the diamonds before opening the
 * diamond confirm panel.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonGrabList : MonoBehaviour
{
    public UIEventListener buyGrabTimes;
    public UIEventListener noGrab;

    /// <summary>
    /// Both buttons start hidden, and nothing in this class shows them again.
    /// </summary>
    void Awake() 
    {
		buyGrabTimes.onClick = BuyGrabTimesClickHandle;
		noGrab.onClick = NoGrabClickHandle;

		buyGrabTimes.gameObject.SetActive(false);
		noGrab.gameObject.SetActive(false);
    }

    public void RefreshGrabTimes(string curGrabTimes, string totalGrabTimes) 
    { 

    }

    public void RefreshGrabByOtherTimes(string curGrabedTimes, string totalGrabedTimes) 
    { 

    }

	/// <summary>
	/// Each check that fails shows its tip and stops; nothing happens when the current VIP level
	/// has no right entry.
	/// </summary>
	void BuyGrabTimesClickHandle(GameObject go)
	{
		// 判断vip
		PkgData.VipRight vipRightInfo = VipMgr.GetInstance().GetVipRight(VipMgr.GetInstance().GetCurrentVipLevel());
		if (vipRightInfo != null) 
		{
			if (SummonBeastManager.GetInstance().buyGrabTimes >= vipRightInfo.dwSummonBeastRobCount)
			{
				UICommonManager.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SummonBeastBuyTimesLimit"), null);
				return;
			}

			// Looks up the config for the next purchase. Example: with 2 bought, entry 3 is used;
			// then curGrabTimes 4 plus a gain of 2 against a total of 5 shows the exceeded tip.
			PkgData.RobChancePurchase robChancePurchaseInfo = SummonBeastDataManager.GetInstance().GetRobChancePurchase((SummonBeastManager.GetInstance().buyGrabTimes + 1));
			if(null == robChancePurchaseInfo)
			{
				return;
			}
			
			//是否超过最大抢夺次数
			if (SummonBeastManager.GetInstance().curGrabTimes + robChancePurchaseInfo.dwRobTimesGet > SummonBeastManager.GetInstance().totalGrabTimes)
			{
				UICommonManager.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SummonBeastRobTimesExceed"), null);
				return;
			}
			//钻石是否不足
			if (LeaderCharacterManager.GetInstance().mDiamond < robChancePurchaseInfo.dwDiamondCost)
			{
				UICommonManager.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DiamondShortage"), null);
				return;
			}

			// No diamonds are spent here; the panel is enabled and given the cost, the purchases
			// so far, the counts gained and the VIP limit.
			UIHallManager.GetInstance().diamondConsumeBuyGrabPanel.controlEnabled = true;
			UIHallManager.GetInstance().diamondConsumeBuyGrabPanel.RefereshDiamondConsume(robChancePurchaseInfo.dwDiamondCost,SummonBeastManager.GetInstance().buyGrabTimes,robChancePurchaseInfo.dwRobTimesGet,vipRightInfo.dwSummonBeastRobCount);
		}
	}

    void NoGrabClickHandle(GameObject go)
    {
		UICommonManager.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NotOpen"), null);
    }
}
