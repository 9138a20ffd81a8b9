/*
 * A purchase dialog for buying some quantity of one item with either diamonds or family
 * contribution. Show subscribes to the FamilyWingMgr buy events, stores the counts and unit cost,
 * and picks which confirm button and cost label are live for the chosen currency. The plus and
 * minus buttons step addCount by addFactor within zero and mMaxAddCount, and long presses repeat
 * those steps through a Scheduler timer. Confirm checks the balance, locks the screen and sends a
 * one-entry buy request. The success event unlocks, fires RefreshContentDelegate and closes
 * through the cancel path, which unsubscribes; the error event unlocks and shows a tip but leaves
 * the dialog open.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class UIFamilyWingBuyItemPanel : MonoBehaviour
{
    public UILabel itemDetailLabel;
    public UILabel itemDetailCount;
    public UILabel itemUseCount;
    public UITexture itemIconTex;
    public UIEventListener addNumBtn;
    public UIEventListener subNumBtn;
    public UIEventListener contributionConfirmBtn;
    public UIEventListener diamondConfirmBtn;
    public UIEventListener cancelBtn;

    private BaseGoods mBaseGoods;

    /// <summary>
    /// Target amount of the item; it is only displayed as the right side of the "have/need" text.
    /// </summary>
    private UInt32 mNeedNum;
    private UInt32 mHasNum;
    /// <summary>
    /// Upper bound for addCount; both the single step and the repeating grow timer stop here.
    /// </summary>
    private UInt32 mMaxAddCount;

    private UInt32 lowerTime = 1u;
    private float growDuration = 0.03f;
    private bool bStartGrowTimer = false;
    private bool bStartLowerTimer = false;

    private UInt32 singleCost;
    /// <summary>
    /// Step size for each plus or minus press, so the chosen count moves in multiples of this value
    /// until a bound clamps it.
    /// </summary>
    private UInt32 addFactor;
    private UInt32 addCount;
    private BuyWingsItemMoneyType costType;

    /// <summary>
    /// Set by Show to whichever confirm button matches costType, so RefreshContent can enable only
    /// the visible one.
    /// </summary>
    private UIBaseButton confirmBaseBtn;
    /// <summary>
    /// Points at either diamondCostLabel or contributionCostLabel, chosen in Show, and receives the
    /// running total cost.
    /// </summary>
    private UILabel costLabel;

    public UILabel titleLabel;
    public UILabel diamondCostLabel;
    public UILabel contributionCostLabel;
	
	//数量变化回调
    public UIEventListener.EmptyDelegate RefreshContentDelegate;
    //品质边框
    public UISprite border;

    /// <summary>
    /// Both confirm buttons share one handler, which reads costType to decide how to check and pay.
    /// Long presses fire after 0.3 seconds and keep looping, which drives the timer-based repeat.
    /// </summary>
    void Awake()
    {
        addNumBtn.onClick = AddNumBtnClickHandler;
        addNumBtn.onLongPress = AddNumBtnPressHandle;
        addNumBtn.longPressDuration = 0.3f;
        addNumBtn.longPressLoop = true;
        subNumBtn.onClick = SubNumBtnClickHandler;
        subNumBtn.onLongPress = SubNumBtnPressHandle;
        subNumBtn.longPressDuration = 0.3f;
        subNumBtn.longPressLoop = true;
        diamondConfirmBtn.onClick = ConfirmBtnClickHandler;
        contributionConfirmBtn.onClick = ConfirmBtnClickHandler;
        cancelBtn.onClick = CancelBtnClickHandler;
    }

    /// <summary>
    /// Redraws the counts and cost from the current fields. For example, with 3 owned, 4 chosen,
    /// need 10 and unit cost 25, it shows "7/10", "4" and "100". The confirm button is disabled
    /// while nothing is chosen.
    /// </summary>
    void RefreshContent()
    {
        if (null != itemDetailCount)
        {
            itemDetailCount.text = string.Format("{0}/{1}", mHasNum + addCount, mNeedNum);
        }

        if (null != itemUseCount)
        {
            itemUseCount.text = addCount.ToString();
        }

        if (null != confirmBaseBtn)
        {
            confirmBaseBtn.SetEnable(addCount != 0);
        }

        if (null != costLabel)
        {
            costLabel.text = (addCount * singleCost).ToString();
        }
    }

    /// <summary>
    /// Must run before the buttons are useful, since it sets the cost, the step, the bound and the
    /// confirm button. The chosen count always restarts at zero. A costType that matches neither
    /// branch leaves confirmBaseBtn and costLabel as they were.
    /// </summary>
    public void Show(BaseGoods baseGoods, UInt32 needNum, UInt32 hasNum, UInt32 singleCost, UInt32 addFactor, BuyWingsItemMoneyType costType, UInt32 maxAddCount)
    {
        //注册回调
        FamilyWingMgr singl = MonoSingleton<FamilyWingMgr>.GetInstance();
        singl.onBuyItemEvent += BuyItemSuccessHandler;
        singl.onBuyItemErrorEvent += BuyItemErrorHandler;

        mBaseGoods = baseGoods;
        mNeedNum = needNum;
        mHasNum = hasNum;
        mMaxAddCount = maxAddCount;
        this.costType = costType;

        this.singleCost = singleCost;
        this.addFactor = addFactor;
        this.addCount = 0;

        if (null != itemIconTex && null != baseGoods)
        {
            itemIconTex.mainTexture = baseGoods.GetIconTextrue();
        }

        if (costType == BuyWingsItemMoneyType.WBIMT_DIAMOND)
        {
            if (null != titleLabel)
            {
                titleLabel.text = Localization.instance.Get("FWING_UPGRADE_USE_DIAMOND7");
            }

            if (null != diamondConfirmBtn)
            {
                confirmBaseBtn = diamondConfirmBtn.GetComponent<UIBaseButton>();
                diamondConfirmBtn.gameObject.SetActive(true);
            }

            if (null != contributionConfirmBtn)
            {
                contributionConfirmBtn.gameObject.SetActive(false);
            }

            costLabel = diamondCostLabel;

            if (null != itemDetailLabel)
            {
                itemDetailLabel.gameObject.SetActive(true);
            }
        }
        else if (costType == BuyWingsItemMoneyType.WBIMT_FAMILY_CONTRIBUTION)
        {
            if (null != titleLabel)
            {
                titleLabel.text = Localization.instance.Get("FWING_UPGRADE_USE_DIAMOND8");
            }

            if (null != contributionConfirmBtn)
            {
                confirmBaseBtn = contributionConfirmBtn.GetComponent<UIBaseButton>();
                contributionConfirmBtn.gameObject.SetActive(true);
            }

            if (null != diamondConfirmBtn)
            {
                diamondConfirmBtn.gameObject.SetActive(false);
            }

            costLabel = contributionCostLabel;

            if (null != itemDetailLabel)
            {
                itemDetailLabel.gameObject.SetActive(false);
            }
        }

        // Runs after costLabel and confirmBaseBtn are chosen, so the cost and the enabled state go
        // to the visible controls.
        RefreshContent();

		itemDetailLabel.text = Localization.instance.Get("FWING_UPGRADE_USE_DIAMOND5", new object[] { MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentDiamondLeftBalance() });

        this.gameObject.SetActive(true);

		//道具品质
        if (null != border && null != baseGoods)
        {
            UITools.FormartGoodsBorder(border, baseGoods.GetQuality());
        }
    }

    void AddNumBtnClickHandler(GameObject go)
    {
        // With max 10 and step 4, presses give 4, 8, then 12, which is clamped to 10. At the
        // bound, a press changes nothing and skips the redraw.
        if (addCount < mMaxAddCount)
        {
            addCount += addFactor;
            if (addCount > mMaxAddCount)
            {
                addCount = mMaxAddCount;
            }
            RefreshContent();
        }
    }

    void AddNumBtnPressHandle(GameObject go, bool state)
    {
        // On press, starts a repeating timer that adds one step every growDuration seconds. On
        // release, it clears the flag and removes the timer.
        if (state == true)
        {
            if (bStartGrowTimer == false)
            {
                MonoSingleton<Scheduler>.GetInstance().AddTimer(growDuration, true, onHandleGrowTime);
            }
        }
        else
        {
            bStartGrowTimer = false;
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(onHandleGrowTime);
        }
    }

    void onHandleGrowTime()
    {
        // Marks the timer as running, so the looping long-press callbacks do not add it again
        // while the button is held. The timer removes itself once the bound is reached.
        bStartGrowTimer = true;
        AddNumBtnClickHandler(null);
        if (addCount >= mMaxAddCount)
        {
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(onHandleGrowTime);
        }
    }

    void SubNumBtnClickHandler(GameObject go)
    {
        if (addCount > 0)
        {
            // Guards against unsigned wrap below zero. With step 4, a count of 10 goes to 6, then
            // 2, then to 0 because 2 is not above the step.
            if (addCount > addFactor)
            {
                addCount -= addFactor;
            }
            else
            {
                addCount = 0;
            }
            RefreshContent();
        }
    }

    void SubNumBtnPressHandle(GameObject go, bool state)
    {
        if (state == true)
        {
            if (bStartLowerTimer == false)
            {
                MonoSingleton<Scheduler>.GetInstance().AddTimer(growDuration, true, onHandleLowerTime);
            }
        }
        else
        {
            bStartLowerTimer = false;
            // Resets lowerTime on release.
            lowerTime = 1;
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(onHandleLowerTime);
        }
    }

    void onHandleLowerTime()
    {
        bStartLowerTimer = true;
        SubNumBtnClickHandler(null);
        // Stops the repeating timer once the count reaches zero, since further steps would do
        // nothing.
        if (addCount <= 0)
        {
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(onHandleLowerTime);
        }
    }

    void ConfirmBtnClickHandler(GameObject go)
    {
        // Nothing is sent while the count is zero, no goods are set, or CheckCost reports that the
        // balance is short. The screen lock stays until the success or error handler unlocks it.
        if (this.addCount > 0 && null != mBaseGoods && CheckCost())
        {
            //屏幕锁定
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty, false);
            //请求购买
            StWingsRankupItem[] items = new StWingsRankupItem[1];
            items[0] = new StWingsRankupItem();
            items[0].bType = GetCostType();
            items[0].dwID = mBaseGoods.id;
            // Requests exactly the chosen count of the shown goods, using the byte code from
            // GetCostType.
            items[0].dwCount = addCount;
            MonoSingleton<FamilyWingMgr>.GetInstance().RequestBuyItem(items, costType);
        }
    }

    bool CheckCost()
    {
        // Unit cost times chosen count, in unsigned 32-bit arithmetic.
        UInt32 cost = this.addCount * this.singleCost;
        if (this.costType == BuyWingsItemMoneyType.WBIMT_DIAMOND)
        {
            UInt32 diamondNum = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentDiamondLeftBalance();
            // A balance equal to the cost counts as enough.
            if (diamondNum >= cost)
            {
                //足够，判断元宝
                if (UITools.CheckDiamond((int)cost))
                {
                    return true;
                }
            }
            else
            {
                //不足，提示与引导到元宝商店购买
                if (MonoSingleton<VipMgr>.GetInstance().GetIsFullVIP())
                {
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_UPGRADE_USE_DIAMOND4"));
                }
                else
                {
                    MonoSingleton<VipMgr>.GetInstance().TryShowVipNotice(0, VIP_RIGHT_TYPE.R_AUTO_ADD_FWING_UPGRADE_COST);
                }
                return false;
            }
        }
        else if(this.costType == BuyWingsItemMoneyType.WBIMT_FAMILY_CONTRIBUTION)
        {
            // Contribution is compared with the shop manager's mHelpGongNum, and any cost up to it
            // is accepted.
            if (cost > Singleton<FamilyShopManager>.GetInstance().mHelpGongNum)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_UPGRADE_LACK_CONTRIBUTION"));
                return false;
            }
            else
            {
                return true;
            }
        }

        // Reached when the diamond checks fail or costType is neither currency.
        return false;
    }

    /// <summary>
    /// Maps the goods type to the byte sent as bType: currency goods give 2, diamond goods give 1,
    /// and any other type or missing goods give 0.
    /// </summary>
    byte GetCostType()
    {
        if (null != mBaseGoods)
        {
            if (mBaseGoods.goodsType == BaseGoods.GoodsType.GOODS_CURRENCY)
            {
                return 2;
            }
            else if (mBaseGoods.goodsType == BaseGoods.GoodsType.GOODS_DIAMOND)
            {
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Also the shared close path for a successful buy. It removes the handlers that Show added, so
    /// a hidden dialog no longer reacts to buy events.
    /// </summary>
    void CancelBtnClickHandler(GameObject go)
    {
        //反注册回调
        FamilyWingMgr singl = MonoSingleton<FamilyWingMgr>.GetInstance();
        singl.onBuyItemEvent -= BuyItemSuccessHandler;
        singl.onBuyItemErrorEvent -= BuyItemErrorHandler;

        this.gameObject.SetActive(false);
    }

	//购买成功
    void BuyItemSuccessHandler()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		
		//检测数量变化
        if (RefreshContentDelegate != null)
        {
            // Lets the owner recount the item before the dialog closes.
            RefreshContentDelegate();
        }
		
        CancelBtnClickHandler(null);
    }

    void BuyItemErrorHandler()
    {
        // Leaves the dialog open with the same count, so the player can change it or cancel.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_UPGRADE_USE_DIAMOND6"), null);
    }
}
