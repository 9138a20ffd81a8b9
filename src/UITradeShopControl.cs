/*
 * Runs a tabbed shop screen with one tab per configured shop, a pooled grid of commodity items for
 * the selected shop, a buy confirmation panel, manual and automatic shop refresh, and an auto-sell
 * prompt for backpack items. Tab index i maps to shop type i+1 through currentShopType, so the tab
 * order must match the shop type numbering. Data comes from TradeShopManager: a tab switch either
 * requests data or asks for an auto refresh, and the manager's sync, buy and sell completion
 * events lead to Sync, which rebuilds the list. Update re-evaluates tab locks every frame, shows
 * the activity shop countdown, and requests an auto refresh once local server time passes
 * nextRefreshTime. A timeout countdown closes the screen unless a Sync stops it first.
 */
using Assets.Scripts.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITradeShopControl : UIBaseControl
{
    #region Public Var
    public GameObject closeButton;
    public UITabBar tabbar;
    public Transform listTransform;
    public GameObject refreshTimeObj;
    public UILabel refreshTimeLabel;
    public GameObject refreshButton;
    public GameObject refreshDiscountButton;   // 打折按钮
    public List<UILabel> listLabelDiscount;    // 打折显示数值label 
    public UITradeShopConfirmPanel confirmPanel;
    public UILabel diamondLabel;
    public UILabel moneyLabel;
    public UILabel reputationLabel;
    public UILabel kungfucoinLabel;
    public GameObject content;
    //限时商店剩余时间
    public GameObject timeLeftObj;
    public UILabel timeLeftLabel;
    public UILabel timeLabel;
    #endregion
    #region Private Var
    private string mTabbarItemPrefabPath = "UIPrefabs/TradeShop/TradeShopTabbarItem";
    /// <summary>
    /// Stays -1 until OnInitialize registers the tab item prefab with the pool; the returned ID is
    /// then used to take tab instances.
    /// </summary>
    private int mTabbarItemPrefabID = -1;
    private string mListItemPrefabPath = "UIPrefabs/TradeShop/TradeShopListItem";
    /// <summary>
    /// Pool ID for list items, set in OnInitialize; Sync takes instances with it and frees them
    /// back to the pool.
    /// </summary>
    private int mListItemPrefabID = -1;
    /// <summary>
    /// The list item whose confirmation panel is open, or null when nothing is selected;
    /// CancelBuyHandler clears both it and its highlight.
    /// </summary>
    private UITradeShopListItem mSelectedItem;
    private UIScrollView mScrollView;
    /// <summary>
    /// Reset to false on each reopen; SellCompleteHandler sets it on the first sell completion, so
    /// only that one shows the tip and resyncs.
    /// </summary>
    private bool autoSellFlag = false;
    /// <summary>
    /// Local server seconds after which Update requests an auto refresh for the current shop; it is
    /// 0 until the first Sync assigns it, and only Sync changes it.
    /// </summary>
    private ulong nextRefreshTime;
    /// <summary>
    /// Closes the screen through TimeOutHandler when its countdown ends; Sync stops it once data is
    /// present.
    /// </summary>
    private UIConnectTimeOutTrigger timeOutTrigger;
    /// <summary>
    /// True while the auto-sell message box is open, so AutoSell does not stack a second prompt;
    /// both box callbacks clear it.
    /// </summary>
    private bool showAutoSell;
    #endregion

    #region Override Methods
    protected override void OnPreInitialize()
    {
        // The content stays hidden until the first Sync with synced data turns it on.
        content.SetActive(false);
        timeOutTrigger = GetComponent<UIConnectTimeOutTrigger>();
    }

    protected override void OnInitialize()
    {
        UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        mListItemPrefabID = UIResourcesPool.GetInstance().AddPrefab(mListItemPrefabPath, 1);   // 此处只创建一个，依赖预创建的特性
        mTabbarItemPrefabID = UIResourcesPool.GetInstance().AddPrefab(mTabbarItemPrefabPath, 1); // 此处只创建一个，依赖预创建的特性
        // One tab is built per shop data entry, in list order, so tab i stands for shop type i+1;
        // null entries are not added to the tabbar.
        ListView<PkgData.TradeShopData> shopList = Singleton<TradeShopDataManager>.GetInstance().GetTradeShopDataList();
        for (int i = 0; shopList != null && i < shopList.Count; ++i)
        {
            PkgData.TradeShopData shopData = shopList[i];
            var itemObj = UIResourcesPool.GetInstance().GetPrefabInstance(mTabbarItemPrefabID, tabbar.transform);
            var item = itemObj.GetComponent<UITabBarItem>();
            if (item != null && shopData != null)
            {
                item.SetText(StringHelper.BytesToString(shopData.szName));
                tabbar.AddItem(item);
            }
        }
        // Lays out the tab items in the grid after all of them are added.
        tabbar.GetComponent<UIGridExtended>().Reposition();
        // The pre-change handler can veto a switch through tabbar.StopEvent; the change handler
        // then loads data for the new tab.
        tabbar.PreStateChangeEvent += PreTabbarChangeHandler;
        tabbar.StateChangeEvent += TabbarChangeHandler;
        timeOutTrigger.TimeOutEvent += TimeOutHandler;
        // StopCountDown is called only in Sync, so a screen that never syncs is closed by
        // TimeOutHandler.
        timeOutTrigger.StartCountDown();

        Singleton<TradeShopManager>.GetInstance().SyncCompleteEvent += SyncCompleteHandler;
        Singleton<TradeShopManager>.GetInstance().SellCompleteEvent += SellCompleteHandler;
        Singleton<TradeShopManager>.GetInstance().BuyCompleteEvent += BuyCompleteHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().DiamondChangeEvent += DiamondChangeHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().MoneyChangeEvent += MoneyChangeHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().ReputationChangeEvent += ReputationChangeHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().KungFuCoinChangeEvent += KungFuCoinChangeHandler;
        // Called once directly so the labels show current balances before any change event fires.
        DiamondChangeHandler();
        MoneyChangeHandler();
        ReputationChangeHandler();
        KungFuCoinChangeHandler();

        // Both refresh buttons share one handler and start hidden; Sync decides which one, if any,
        // to show.
        UIEventListener.Get(refreshButton).onClick = RefreshClickHandler;
        refreshButton.SetActive(false);
        if (null != refreshDiscountButton)
        {
            refreshDiscountButton.SetActive(false);
            UIEventListener.Get(refreshDiscountButton).onClick = RefreshClickHandler;
        }
        confirmPanel.Initialize();
        confirmPanel.ConfirmEvent += ConfirmBuyHandler;
        confirmPanel.CancelEvent += CancelBuyHandler;
        mScrollView = listTransform.GetComponent<UIScrollView>();
        // Each grid reposition ends with the scroll view reset through GridRepositionComplete.
        listTransform.GetComponent<UIGridExtended>().CompleteEvent += GridRepositionComplete;
    }

    /// <summary>
    /// Called every frame from Update; for each tab it first locks a VIP-gated shop that is past
    /// disappearTime or unlocks it otherwise, then the activity and secret checks can lock it
    /// again, overriding that unlock. Whenever the locked tab is the current one, the buy panel
    /// closes and the tabbar falls back to tab 0.
    /// </summary>
    public void UpdateShopState()
    {
        List<UITabBarItem> tabList = tabbar.list;

        for (int i = 0; tabList != null && i < tabList.Count; ++i)
        {
            // Same mapping as currentShopType: tab 0 is shop type 1.
            var type = (PkgCS.SHOP_TYPE_MACRO)(i + 1);

            //商店
            TradeShop tradeShop = Singleton<TradeShopManager>.GetInstance().GetTradeShop(type);

            //非限时商店关闭判断
            if (tradeShop != null && tradeShop.data != null && tradeShop.data.dwOpenVipLvl > MonoSingleton<VipMgr>.GetInstance().GetCurrentVipLevel() && HeartBeat.Instance.CurrentServerSec >= tradeShop.disappearTime)
            {
                tabList[i].SetLock(true);
                tabList[i].ShowLockIcon(true);

                if (i == tabbar.currentIndex)
                {
                    CancelBuyHandler();
                    tabbar.SetCurrentIndex(0);
                }
            }
            else
            {
                tabList[i].SetLock(false);
                tabList[i].ShowLockIcon(false);
            }

            //限时商店
            if (type == PkgCS.SHOP_TYPE_MACRO.SHOP_TYPE_ACTIVITY)
            {
                if (tradeShop != null && HeartBeat.Instance.CurrentServerSec >= tradeShop.disappearTime)
                {
                    tabList[i].SetLock(true);
                    tabList[i].ShowLockIcon(true);

                    if (i == tabbar.currentIndex)
                    {
                        CancelBuyHandler();
                        tabbar.SetCurrentIndex(0);
                    }
                }
            }

            //密藏解锁商店
            if (type == PkgCS.SHOP_TYPE_MACRO.SHOP_TYPE_SECRET)
            {
                PkgData.UnlockConf unlockData = UnlockDataManager.GetInstance().GetData((uint)PkgCS.UNLOCK_ID_MACRO.UNLOCK_SECRET_SHOP);
                if (unlockData != null)
                {
                    // The first unlock parameter is taken as the dungeon group ID whose star count
                    // gates the secret shop.
                    ushort dungeonGroupId = (ushort)unlockData.Param[0];

                    var info = DungeonDataManager.GetInstance().GetDungeonInfo(dungeonGroupId);
                    // Missing dungeon info counts as 0 stars, which locks the tab.
                    ushort star = info == null ? (ushort)0 : DungeonSerialize.GetSerialize().GetDungeonStar(info.wArea, info.bGroup, info.bGroupIndex, info.bDifficulty);
                    if (star == 0)
                    {
                        tabList[i].SetLock(true);
                        tabList[i].ShowLockIcon(true);

                        if (i == tabbar.currentIndex)
                        {
                            CancelBuyHandler();
                            tabbar.SetCurrentIndex(0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Also called with a null argument by the timeout and back handlers; go is never read.
    /// Re-enables hall notices, returns to the previous view and clears pooled textures.
    /// </summary>
    private void CloseClickHandler(GameObject go)
    {
        MonoSingleton<HallNtfPanelSquence>.GetInstance().IsAllowToShow = true;
        MonoSingleton<UIHallManager>.GetInstance().BackToLastViewType();
        MonoSingleton<UIResourcesPool>.GetInstance().ClearAllTexture();
    }

    /// <summary>
    /// Runs when the screen is shown again: resets sell and selection state, prompts auto-sell when
    /// the vendor feature is server-unlocked, and refreshes the reputation and kung fu labels.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        autoSellFlag = false;
        tabbar.SetCurrentIndex(0);
        if (MonoSingleton<Boot>.GetInstance().IsServerUnlock((PkgCS.ActivityBattleID)PkgCS.TimeF_NormalGoodsSquence.TimeF_NormalGoodsSquence_Vendor, false))
        {
            AutoSell();
        }
        confirmPanel.gameObject.SetActive(false);
        mSelectedItem = null;
        ReputationChangeHandler();
        KungFuCoinChangeHandler();

        //在商城尝试点击[限时]商店
        tabbar.currentIndex = (int)Singleton<TradeShopManager>.GetInstance().fastGoShop - 1;
        Singleton<TradeShopManager>.GetInstance().fastGoShop = PkgCS.SHOP_TYPE_MACRO.SHOP_TYPE_NORMAL;
    }

    /// <summary>
    /// Veto hook run before a tab switch: any check below can call tabbar.StopEvent to cancel it,
    /// using the same conditions as UpdateShopState but showing a tip with the reason. Checks run
    /// independently, so one switch can show more than one tip.
    /// </summary>
    private void PreTabbarChangeHandler(int index)
    {
        var type = (PkgCS.SHOP_TYPE_MACRO)(index + 1);

        //非限时商店开启判断
        TradeShop tradeShop = Singleton<TradeShopManager>.GetInstance().GetTradeShop(type);
        if (tradeShop != null && tradeShop.data != null && tradeShop.data.dwOpenVipLvl > MonoSingleton<VipMgr>.GetInstance().GetCurrentVipLevel())
        {
            if (HeartBeat.Instance.CurrentServerSec >= tradeShop.disappearTime)
            {
                MonoSingleton<VipMgr>.GetInstance().ShowVipNotice(Localization.instance.Get("VIP_OPEN_TRADE_SHOP", tradeShop.data.dwOpenVipLvl , StringHelper.BytesToString(tradeShop.data.szName)));
                tabbar.StopEvent();
            }
        }
                 
        //限时商店开启判断
        if (type == PkgCS.SHOP_TYPE_MACRO.SHOP_TYPE_ACTIVITY)
        {
            if (tradeShop != null && HeartBeat.Instance.CurrentServerSec >= tradeShop.disappearTime)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("BlackMarketNotOpen"), null, 3f);
                tabbar.StopEvent();
            }
        }

        //密藏解锁商店开启判断
        if (type == PkgCS.SHOP_TYPE_MACRO.SHOP_TYPE_SECRET)
        {
            PkgData.UnlockConf unlockData = UnlockDataManager.GetInstance().GetData((uint)PkgCS.UNLOCK_ID_MACRO.UNLOCK_SECRET_SHOP);
            if (unlockData != null)
            {
                ushort dungeonGroupId = (ushort)unlockData.Param[0];

                var info = DungeonDataManager.GetInstance().GetDungeonInfo(dungeonGroupId);
                ushort star = info == null ? (ushort)0 : DungeonSerialize.GetSerialize().GetDungeonStar(info.wArea, info.bGroup, info.bGroupIndex, info.bDifficulty);
                if (star == 0)
                {
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Singleton<UnlockDataManager>.GetInstance().GetUnlockTip(PkgCS.UNLOCK_ID_MACRO.UNLOCK_SECRET_SHOP), null, 3f);
                    tabbar.StopEvent();
                }
            }
        }
    }

    /// <summary>
    /// When the manager has no synced data or the day check fails, a full data request is sent and
    /// the view waits for SyncCompleteEvent. Otherwise an auto refresh is requested, and only when
    /// RequestAutoRefresh returns false is the cached data shown at once through Sync.
    /// </summary>
    private void TabbarChangeHandler()
    {
        if (!Singleton<TradeShopManager>.GetInstance().isSync || !Singleton<TradeShopManager>.GetInstance().CheckDayValidate())
        {
            Singleton<TradeShopManager>.GetInstance().RequestData();
        }
        else if (!Singleton<TradeShopManager>.GetInstance().RequestAutoRefresh(currentShopType))
        {
            Sync();
        }
    }

    /// <summary>
    /// Rebuilds only when this control is enabled and the finished sync is for the shop on the
    /// current tab; syncs for other shops are ignored.
    /// </summary>
    private void SyncCompleteHandler(PkgCS.SHOP_TYPE_MACRO shopType)
    {
        if (controlEnabled && currentShopType == shopType)
        {
            Sync();
        }
    }

    /// <summary>
    /// Rebuilds the list for the current shop from the manager's cached data; without synced data
    /// it returns before touching any UI.
    /// </summary>
    private void Sync()
    {
        if (!Singleton<TradeShopManager>.GetInstance().isSync)
        {
            return;
        }
        if (!content.activeSelf)
        {
            content.SetActive(true);
        }

        // Synced data has arrived, so the timeout can no longer close the screen.
        timeOutTrigger.StopCountDown();

        nextRefreshTime = Singleton<TradeShopDataManager>.GetInstance().GetNextRefreshTime(currentShopType);
        // The selection points at a list item about to be freed, so it is cleared first.
        CancelBuyHandler();

        // The loop re-reads child 0 until none remain, so each FreePrefab call must detach the
        // object from listTransform.
        while (listTransform.childCount != 0)
        {
            UIResourcesPool.GetInstance().FreePrefab(listTransform.GetChild(0).gameObject);
        }

        TradeShop shop = Singleton<TradeShopManager>.GetInstance().GetTradeShop(currentShopType);
        if (shop == null)
        {
            return;
        }
        if (shop == null)
        {
            return;
        }
        refreshButton.SetActive(false);

        if (null != refreshDiscountButton)
        {
            refreshDiscountButton.SetActive(false);
        }
        // Filled by GetShopFreshCostRevise when a refresh-cost discount applies to this shop type.
        uint uiRefreshReviseValue = 0; // 刷新打折

        GameObject tureRefreshButton = refreshButton;
        if (MonoSingleton<ActivityPlusManager>.GetInstance().GetShopFreshCostRevise((uint)currentShopType, ref uiRefreshReviseValue))
        {
            if (null != refreshDiscountButton)
            {
                tureRefreshButton = refreshDiscountButton;
            }
            if (null != listLabelDiscount)
            {
                // The shown discount is 10 × revise / base_revise_value in floating point; for
                // example, revise 80 with a base of 100 shows 8.
                string strDiscount = Localization.instance.Get("TradeShopRefreshReviseLabel", ((float)(10 * uiRefreshReviseValue) / (float)MonoSingleton<ActivityPlusManager>.GetInstance().base_revise_value));
                for (int j = 0; j < listLabelDiscount.Count; ++j)
                {
                    if (null == listLabelDiscount[j])
                    {
                        continue;
                    }
                    listLabelDiscount[j].text = strDiscount;
                }
            }
        }

        // A manual refresh limit of 0 hides the chosen button; any other limit, or missing shop
        // data, shows it.
        if (shop.data != null && shop.data.wManualRefreshCountLimit == 0)
        {
            tureRefreshButton.SetActive(false);
        }
        else
        {
            tureRefreshButton.SetActive(true);
        }

        var commodityCount = shop != null && shop.itemList != null ? shop.itemList.Count : 0;
        for (int i = 0; i < commodityCount; ++i)
        {
            if (shop.itemList == null)
            {
                continue;
            }
            TradeShopItem commodity = shop.itemList[i];

            // Each commodity gets a pooled list item wired to ItemClickHandler and to the shared
            // scroll view for dragging, starting unselected.
            var tradeObj = UIResourcesPool.GetInstance().GetPrefabInstance(mListItemPrefabID, listTransform);
            var tradeItem = tradeObj.GetComponent<UITradeShopListItem>();
            if (tradeItem != null)
            {
                UIEventListener.Get(tradeItem.gameObject).onClick = ItemClickHandler;
                tradeItem.GetComponent<UIDragScrollView>().scrollView = mScrollView;
                tradeItem.selected = false;
                tradeItem.RefreshContent(commodity);
            }
        }

        listTransform.GetComponent<UIGridExtended>().Reposition();
        CheckRefreshTime();
    }

    /// <summary>
    /// Writes the seconds value from GetRefreshTime as zero-padded HH:MM:SS; for example, 3725
    /// gives hh 1, mm 2, ss 5 and "01:02:05". Hours are not wrapped, so 100 hours prints as "100".
    /// </summary>
    private void CheckRefreshTime()
    {
        ulong timeStamp = Singleton<TradeShopDataManager>.GetInstance().GetRefreshTime(currentShopType);
        int hh = Mathf.FloorToInt((float)timeStamp / 60f / 60f);
        int mm = Mathf.FloorToInt(((float)timeStamp - (3600f * hh)) / 60f);
        int ss = Mathf.FloorToInt((float)timeStamp - (60f * mm) - (3600f * hh));
        refreshTimeLabel.text = hh.ToString().PadLeft(2, '0') + ":" + mm.ToString().PadLeft(2, '0') + ":" + ss.ToString().PadLeft(2, '0');
    }

    private void GridRepositionComplete()
    {
        mScrollView.ResetPosition();
    }
    #endregion

    #region ExtraUI
    /// <summary>
    /// Recomputed from the tab index on every read; every request to the managers goes through it.
    /// </summary>
    private PkgCS.SHOP_TYPE_MACRO currentShopType
    {
        get { return (PkgCS.SHOP_TYPE_MACRO)(tabbar.currentIndex + 1); }
    }

    /// <summary>
    /// Sold items are ignored, clicking the selected item again closes the panel, and any other
    /// click moves the highlight and opens the confirmation panel for that item.
    /// </summary>
    private void ItemClickHandler(GameObject go)
    {
        var item = go.GetComponent<UITradeShopListItem>();
        if (item == null || item.data == null || item.data.isSell)
        {
            return;
        }
        if (item == mSelectedItem)
        {
            CancelBuyHandler();
            return;
        }
        if (null != mSelectedItem)
        {
            mSelectedItem.selected = false;
        }
        mSelectedItem = item;
        item.selected = true;
        confirmPanel.RefreshContent(currentShopType, item.data);
        confirmPanel.gameObject.SetActive(true);
    }

    // 购买API
    private void ConfirmBuyHandler()
    {
        if (null == mSelectedItem || mSelectedItem.data == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("BuyItemError"), null, 1.5f);
            return;
        }
        // Shop, currency, code and cost are read from the selected item before the balance check
        // and request.
        PkgCS.SHOP_TYPE_MACRO shopType = currentShopType;
        PkgCS.MONEY_TYPE_MACRO currencyType = mSelectedItem.data.currencyType;
        ulong itemCode = mSelectedItem.data.code;

        uint cost = mSelectedItem.data.cost;
        uint currentCost = 0;

        // Picks the player's balance in the item's currency; any other currency leaves it at 0, so
        // every positive cost then fails the check below.
        switch (currencyType)
        {
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_DIAMOND:
                currentCost = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond;
                break;
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_MONEY:
                currentCost = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
                break;
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_RONGYU:
                currentCost = MonoSingleton<LeaderCharacterManager>.GetInstance().mReputation;
                break;
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_KUNGFU:  // 武功点
                currentCost = MonoSingleton<LeaderCharacterManager>.GetInstance().mKungFuCoin;
                break;
        }
        // When the balance is short, no request is sent and a currency-specific notice is shown
        // instead.
        if (cost > currentCost)
        {
            CurrencyNotEnoughHandler(currencyType);
            return;
        }

        // Success is reported through BuyCompleteEvent, handled by BuyCompleteHandler.
        Singleton<TradeShopManager>.GetInstance().RequestBuyBaseGoods(shopType, currencyType, cost, itemCode);
    }

    /// <summary>
    /// Only diamonds get an OK/Cancel box offering more, carrying the currency type as its delegate
    /// parameter; money, reputation and kung fu show a short tip, and other types show nothing.
    /// </summary>
    private void CurrencyNotEnoughHandler(PkgCS.MONEY_TYPE_MACRO currencyType)
    {
        switch (currencyType)
        {
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_DIAMOND:
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("NoDiamondAndBuy"), UIMessageBox.Type.OKCancel, ConfirmBuyCurrencyHandler, (uint)currencyType);
                break;
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_MONEY:
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("MoneyNotEnough"), null, 1.5f);
                break;
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_RONGYU:
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("PrestigeShortage"), null, 1.5f);
                break;
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_KUNGFU:
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("KungFuCoinShortage"), null, 1.5f);
                break;
        }
    }

    /// <summary>
    /// Reads the currency type back from the box's delegate parameter; diamonds open the diamond
    /// store and money starts the diamond-for-money purchase.
    /// </summary>
    private void ConfirmBuyCurrencyHandler(UIMessageBox mb)
    {
        uint currentCurrencyType = Convert.ToUInt32(mb.delegateParam);
        PkgCS.MONEY_TYPE_MACRO currentCost = (PkgCS.MONEY_TYPE_MACRO)currentCurrencyType;
        switch (currentCost)
        {
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_DIAMOND:
                Singleton<DiamondStoreMgr>.GetInstance().ShowDiamondStore();
                break;
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_MONEY:
                Singleton<DiamondConsumeMgr>.GetInstance().Consume(PkgCS.DiamondConsumeType.DiamondConsumeType_BuyMoney, null, 0);
                break;
        }
    }

    /// <summary>
    /// Gathers backpack items flagged for auto-sell, sums price × count and shows a confirmation
    /// listing each stack and the total; the list rides along as the box's delegate parameter.
    /// </summary>
    private void AutoSell()
    {
        if (showAutoSell)
        {
            return;
        }

        ListView<BaseItem> allItemList = MonoSingleton<BackpackManager>.GetInstance().GetListCopy<BaseItem>();
        if (allItemList == null)
        {
            return;
        }
        int count = allItemList.Count;
        uint sellMoney = 0;
        ListView<BaseItem> itemList = new ListView<BaseItem>();

        for (int i = 0; itemList != null && i < count; ++i)
        {
            BaseItem item = allItemList[i];
            if (item != null && item.data != null && item.data.iCanSellAuto == (int)PkgCS.ItemCanSaleFlag.Enable)
            {
                // Adds price times count; for example, price 5 with 3 items adds 15 to the uint
                // total.
                sellMoney += (uint)item.data.iSalePrice * item.num;
                itemList.Add(item);
            }
        }
        if (itemList != null && itemList.Count != 0)
        {
            // The merged list replaces the collected one, so it is both what the box shows and
            // what ComfirmAutoSell sends for sale.
            itemList = MonoSingleton<BackpackManager>.GetInstance().CombineBaseItem(itemList);
            string str = Localization.instance.Get("SellAutoTips") + "\n";
            count = itemList.Count;
            for (int i = 0; i < count; ++i)
            {
                str += itemList[i].name + "x" + itemList[i].num + "\n";
            }
            str += (Localization.instance.Get("GetMoney") + sellMoney);
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(str, UIMessageBox.Type.OKCancel, ComfirmAutoSell, CancelAutoSell, itemList);
            // Set only when a box was actually shown; an empty list leaves the flag unchanged.
            showAutoSell = true;
        }
    }

    /// <summary>
    /// Clearing the flag lets the prompt appear again on the next reopen.
    /// </summary>
    private void CancelAutoSell(UIMessageBox mb)
    {
        showAutoSell = false;
    }

    /// <summary>
    /// Sends the list carried by the box for sale; the result comes back through SellCompleteEvent.
    /// </summary>
    private void ComfirmAutoSell(UIMessageBox mb)
    {
        ListView<BaseItem> itemList = mb.delegateParam as ListView<BaseItem>;
        Singleton<TradeShopManager>.GetInstance().RequestSellBaseItem(itemList);
        showAutoSell = false;
    }

    /// <summary>
    /// Only the first sell completion after each reopen shows the tip and rebuilds the list.
    /// </summary>
    private void SellCompleteHandler()
    {
        if (!autoSellFlag)
        {
            autoSellFlag = true;
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SellSuccess"), null, 1.5f);
            Sync();
        }
    }

    /// <summary>
    /// Refreshes the bought item, then Sync rebuilds the whole list, which also clears the
    /// selection.
    /// </summary>
    private void BuyCompleteHandler()
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("BuySuccess"), null, 1.5f);
        if (null != mSelectedItem)
        {
            mSelectedItem.RefreshContent();
        }
        Sync();
    }

    /// <summary>
    /// Works with no selection too, and the confirmation panel is hidden in either case.
    /// </summary>
    private void CancelBuyHandler()
    {
        if (null != mSelectedItem)
        {
            mSelectedItem.selected = false;
            mSelectedItem = null;
        }
        confirmPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes the handlers added to the manager singletons in OnInitialize, so those events stop
    /// calling into this control.
    /// </summary>
    protected override void OnDispose()
    {
        Singleton<TradeShopManager>.GetInstance().SyncCompleteEvent -= SyncCompleteHandler;
        Singleton<TradeShopManager>.GetInstance().SellCompleteEvent -= SellCompleteHandler;
        Singleton<TradeShopManager>.GetInstance().BuyCompleteEvent -= BuyCompleteHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().DiamondChangeEvent -= DiamondChangeHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().MoneyChangeEvent -= MoneyChangeHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().ReputationChangeEvent -= ReputationChangeHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().KungFuCoinChangeEvent -= KungFuCoinChangeHandler;
    }
    #endregion

    #region UGUI
    /// <summary>
    /// Per-frame work: tab locks and the countdown run only when the current shop exists, while the
    /// auto refresh check below runs regardless.
    /// </summary>
    private void Update()
    {
        base.Update();

        //商店
        TradeShop shop = Singleton<TradeShopManager>.GetInstance().GetTradeShop(currentShopType);
        if (shop != null)
        {
            UpdateShopState();

            //限时商店标签开关
            if (currentShopType == PkgCS.SHOP_TYPE_MACRO.SHOP_TYPE_ACTIVITY)
            {
                if (null != timeLeftObj)
                {
                    timeLeftObj.SetActive(true);
                }
                if (null != refreshTimeObj)
                {
                    refreshTimeObj.SetActive(false);
                }

                //限时商店剩余时间
                if (null != timeLeftLabel)
                {
                    if (shop.disappearTime > HeartBeat.Instance.CurrentServerSec)
                    {
                        // For example, 3725 seconds left gives 1 h, 2 min and 5 s, shown as
                        // "01:02:05".
                        uint leftTime = (uint)(shop.disappearTime - HeartBeat.Instance.CurrentServerSec);
                        uint hh = leftTime / 3600;
                        uint mm = (leftTime % 3600) / 60;
                        uint ss = (leftTime % 3600) % 60;
                        timeLeftLabel.text = hh.ToString().PadLeft(2, '0') + ":" + mm.ToString().PadLeft(2, '0') + ":" + ss.ToString().PadLeft(2, '0');
                    }
                    else
                    {
                        timeLeftLabel.text = "00:00:00";
                    }
                }
            }
            else
            {
                if (null != timeLeftObj)
                {
                    timeLeftObj.SetActive(false);
                }
                if (null != refreshTimeObj)
                {
                    refreshTimeObj.SetActive(true);
                }
            }
        }

        // Once local time passes nextRefreshTime with synced data, a request is sent every frame
        // until Sync assigns a value that is not yet passed.
        ulong curLocalServerTime = HeartBeat.Instance.CurrentServerLocalSec;
        if (curLocalServerTime <= nextRefreshTime)
        {
            return;
        }
        if (!Singleton<TradeShopManager>.GetInstance().isSync)
        {
            return;
        }

        Singleton<TradeShopManager>.GetInstance().RequestAutoRefresh(currentShopType);
    }

    /// <summary>
    /// Calls CheckDayValidate before reading costs, then offers refresh by item when the item ID is
    /// nonzero and enough are held, otherwise by currency. With missing shop data nothing is shown.
    /// </summary>
    private void RefreshClickHandler(GameObject go)
    {
        Singleton<TradeShopManager>.GetInstance().CheckDayValidate();
        TradeShop shop = Singleton<TradeShopManager>.GetInstance().GetTradeShop(currentShopType);
        if (shop == null)
        {
            return;
        }
        if (shop == null)
        {
            return;
        }
        if (shop.data != null)
        {
            uint itemId = shop.data.wManualRefreshItemID;
            uint baseItemNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(itemId);
            uint haveCount = Singleton<TradeShopManager>.GetInstance().GetManualRefreshItemCost(shop);
            // For example, a cost of 2 with 3 held picks the item path; holding 1 falls through to
            // currency.
            if (baseItemNum >= haveCount && itemId != 0)
            {
                BaseItem baseItem = new BaseItem(itemId);
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("TradeShopRefresh", haveCount, baseItem.name), UIMessageBox.Type.OKCancel, ConfirmRefreshByItem);
            }
            else
            {
                // The currency path shows its cost here; the balance is checked only after the
                // player confirms.
                PkgCS.MONEY_TYPE_MACRO currencyType = (PkgCS.MONEY_TYPE_MACRO)shop.data.wManualRefreshCurrencyType;
                uint currencyNum = Singleton<TradeShopManager>.GetInstance().GetManualRefreshCurrencyCost(shop);
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("TradeShopRefresh", currencyNum, BaseShopGoods.GetCurrencyString(currencyType)), UIMessageBox.Type.OKCancel, ConfirmRefreshByCurrency);
            }
        }
    }

    private void ConfirmRefreshByItem(UIMessageBox mb)
    {
        RequestRefresh(PkgCS.SHOP_REFRESH_TYPE_MACRO.SHOP_REFRESH_TYPE_ITEM);
    }

    /// <summary>
    /// Re-fetches the shop at confirm time and checks the balance as ConfirmBuyHandler does; an
    /// unlisted currency type leaves the balance at 0.
    /// </summary>
    private void ConfirmRefreshByCurrency(UIMessageBox mb)
    {
        TradeShop shop = Singleton<TradeShopManager>.GetInstance().GetTradeShop(currentShopType);
        if (shop == null)
        {
            return;
        }
        uint currentCost = 0;
        uint cost = Singleton<TradeShopManager>.GetInstance().GetManualRefreshCurrencyCost(shop);
        switch ((PkgCS.MONEY_TYPE_MACRO)shop.data.wManualRefreshCurrencyType)
        {
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_DIAMOND:
                currentCost = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond;
                break;
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_MONEY:
                currentCost = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
                break;
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_RONGYU:
                currentCost = MonoSingleton<LeaderCharacterManager>.GetInstance().mReputation;
                break;
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_KUNGFU:
                currentCost = MonoSingleton<LeaderCharacterManager>.GetInstance().mKungFuCoin;
                break;
        }
        if (cost > currentCost)
        {
            CurrencyNotEnoughHandler((PkgCS.MONEY_TYPE_MACRO)shop.data.wManualRefreshCurrencyType);
            return;
        }
        RequestRefresh(PkgCS.SHOP_REFRESH_TYPE_MACRO.SHOP_REFRESH_TYPE_MONEY);
    }

    /// <summary>
    /// Targets the shop on the current tab at the moment the player confirms.
    /// </summary>
    private void RequestRefresh(PkgCS.SHOP_REFRESH_TYPE_MACRO refreshType)
    {
        Singleton<TradeShopManager>.GetInstance().RequestRefresh(currentShopType, refreshType);
    }

    /// <summary>
    /// The four label handlers read the balance from LeaderCharacterManager on each change event.
    /// </summary>
    private void DiamondChangeHandler()
    {
        diamondLabel.text = MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond.ToString();
    }

    private void MoneyChangeHandler()
    {
        moneyLabel.text = MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney.ToString();
    }

    private void ReputationChangeHandler()
    {
        reputationLabel.text = MonoSingleton<LeaderCharacterManager>.GetInstance().mReputation.ToString();
    }

    private void KungFuCoinChangeHandler()
    {
        kungfucoinLabel.text = MonoSingleton<LeaderCharacterManager>.GetInstance().mKungFuCoin.ToString();
    }
    #endregion
    #region Timeout

    /// <summary>
    /// 超时处理
    /// </summary>
    private void TimeOutHandler()
    {
        // Runs when the countdown started in OnInitialize ends before any Sync; it closes the
        // screen as the close button does.
        CloseClickHandler(null);
    }
    #endregion
    
    #region Back处理
    /// <summary>
    /// Closes the screen as the close button does, then increments the boot object's
    /// CloseWindowFlag.
    /// </summary>
    public override void OnBack()
    {
        Debug.Log("activity onback");
        CloseClickHandler(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }
    #endregion
}
