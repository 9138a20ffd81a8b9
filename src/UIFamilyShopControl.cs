/*
 * Drives the family shop window, which opens in an NPC talk view and switches to a tabbed shop
 * with a normal tab and, only when the family has it opened, a second backpat tab. Selecting a tab
 * asks FamilyShopManager for data, and the manager's sync events then rebuild the pooled list
 * rows, set the timers and phase labels, and clear any selection. Clicking a row opens a confirm
 * panel whose events lead to buy requests, and a completed buy rebuilds the list again. Update
 * polls server time each frame to request automatic refreshes and to redraw the backpat countdown.
 * The six manager and diamond subscriptions made in OnInitialize are removed in OnDispose.
 */
using Assets.Scripts.Common;
using PkgCS;
using System;
using UnityEngine;

public class UIFamilyShopControl : UIBaseControl
{
    public static bool isSubmitTask = true;

    public GameObject closeButton;
    public UITabBar tabbar;
    public Transform listTransform;

    /// <summary>
    /// The normal-shop row whose data the confirm panel currently shows; null when nothing is
    /// selected, and CancelBuyHandler clears it.
    /// </summary>
    UIFamilyShopListItem mSelectedItem = null;
    /// <summary>
    /// Same role for the backpat tab and backpatPanel; CancelPatHandler clears it.
    /// </summary>
    UIFamilyBackpatShopListItem mSelectedBackpatItem = null;
    /// <summary>
    /// Server-second stamp of the normal shop's next automatic refresh, copied from the shop in
    /// SyncNormalShop; while it is 0, Update sends no auto-refresh request.
    /// </summary>
    ulong nextRefreshTime = 0;
    ulong nextRefreshBatPackTime = 0;
    public UILabel refreshTimeLabel;
    public UILabel backPatRefreshTimeLabel;
    public UILabel backPatAccountTimeLabel;
    public GameObject refreshButton;

    public UIFamilyShopConfirmPanel confirmPanel;
    public UIFamilyBackpatConfirmPanel backpatPanel;

    UIScrollView mScrollView;


    public UILabel helpGongLabel;
    public UILabel diamondeLabel;
    public GameObject content;
    public GameObject normalShopTime;
    public GameObject normalShopRefresh;
    public GameObject backpatShopTime;
    public GameObject backpatAccountTime;
    /// <summary>
    /// Server second at which the talk view was switched to the shop; auto-refresh requests wait
    /// until at least 10 seconds after it.
    /// </summary>
    public ulong openPanelTime;

    public GameObject prepareLabel;
    public GameObject accountLabel;

    public UIEventListener switchTalk;
    public GameObject talkState;
    public GameObject shopContent;
    public UITexture npcTexture;

    public UIEventListener btnDetail;

    public int id;

    /// <summary>
    /// Rules text shown by the detail button; TabbarChangeHandler swaps it to match the current
    /// tab.
    /// </summary>
    string _detailContent;

    protected override void OnPreInitialize()
    {
        // Shop content stays hidden until the talk view is dismissed or a sync arrives.
        content.SetActive(false);
        if (npcTexture != null)
        {
            npcTexture.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetCutSceneHeadTexture((uint)id);
        }
    }

    protected override void OnInitialize()
    {
        UIEventListener.Get(closeButton).onClick = CloseClickHandler;

        // The prefab IDs must be registered here, before the tab items below are instantiated from
        // mTabbarItemPrefabID and before any sync builds list rows.
        mListItemPrefabID = UIResourcesPool.GetInstance().AddPrefab(mListItemPrefabPath);
        mTabbarItemPrefabID = UIResourcesPool.GetInstance().AddPrefab(mTabbarItemPrefabPath);
        mBackpatItemPrefabID = UIResourcesPool.GetInstance().AddPrefab(mBackpatItemPrefabPath);

        switchTalk.onClick = SwitchTalkState;
        string normalLabel = Localization.instance.Get("FAMILY_SHOP_NOMALSHOP_NAME");
        string backpatLabel = Localization.instance.Get("FAMILY_SHOP_BACKPAT_NAME");
        UITabBarItem normalTab = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mTabbarItemPrefabID, tabbar.transform).GetComponent<UITabBarItem>();
        normalTab.SetText(normalLabel);
        tabbar.AddItem(normalTab);
        // The second tab is added only when the family has it opened, so tab index 1 exists only
        // in that case.
        if (FamilyManager.Instance.myfamilyBriefInfo.isOpenBackPat != 0)
        {
            UITabBarItem backpatTab = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mTabbarItemPrefabID, tabbar.transform).GetComponent<UITabBarItem>();
            backpatTab.SetText(backpatLabel);
            tabbar.AddItem(backpatTab);
        }
        tabbar.GetComponent<UIGridExtended>().Reposition();
        tabbar.PreStateChangeEvent += TabbarPreChangeHandler;
        tabbar.StateChangeEvent += TabbarChangeHandler;
        // Data arrives asynchronously: TabbarChangeHandler sends requests, and these events
        // deliver the results that rebuild the list.
        FamilyShopManager.Instance.SyncNormalShopCompleteEvent += SyncNormalShopCompleteHandler;
        FamilyShopManager.Instance.SyncBackpatCompliteEvent += SyncBackpatCompleteHandler;
        FamilyShopManager.Instance.BuyCompleteEvent += BuyCompleteHandler;
        FamilyShopManager.Instance.FamilyHelpGongChangeHandler += HelpGongChangeHandler;
        FamilyShopManager.Instance.FamilyBatpatShopNotOpenHandler += BatpatShopNotOpenHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().DiamondChangeEvent += DiamondChangeHandler;
        // Called once directly so the currency labels show values before the first change event.
        DiamondChangeHandler();

        HelpGongChangeHandler();

        UIEventListener.Get(refreshButton).onClick = RefreshClickHandler;

        confirmPanel.Initialize(FamilypanelType.FamilyshopPanel);
        backpatPanel.Initialize();
        confirmPanel.ConfirmEvent += ConfirmBuyHandler;
        confirmPanel.CancelEvent += CancelBuyHandler;
        backpatPanel.CancelEvent += CancelPatHandler;

        mScrollView = listTransform.GetComponent<UIScrollView>();

        // Every list rebuild ends with Reposition, and this hook then scrolls the view back to its
        // start.
        listTransform.GetComponent<UIGridExtended>().CompleteEvent += GridRepositionComplete;


        btnDetail.onClick = OnBtnDetailClick;

        _detailContent = Localization.instance.Get("FAMILY_SHOP_DETAIL");
        
    }


    void CloseClickHandler(GameObject go)
    {
        MonoSingleton<UIResourcesPool>.GetInstance().ClearAllTexture(false);

        MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.FamilyShop);
    }

    /// <summary>
    /// Leaves the NPC talk view for the shop: shows the content, selects the first tab, closes both
    /// panels, drops both selections and stamps openPanelTime, which starts the 10-second hold on
    /// auto-refresh requests.
    /// </summary>
    void SwitchTalkState(GameObject go)
    {
        talkState.SetActive(false);
        shopContent.SetActive(true);
        content.SetActive(true);
        tabbar.SetCurrentIndex(0);
        confirmPanel.gameObject.SetActive(false);
        backpatPanel.gameObject.SetActive(false);
        mSelectedItem = null;
        mSelectedBackpatItem = null;

        openPanelTime = HeartBeat.Instance.CurrentServerLocalSec;
    }
    /// <summary>
    /// When the window is opened again it starts once more in the talk view with the shop hidden.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        talkState.SetActive(true);
        shopContent.SetActive(false);
        content.SetActive(false);
    }

    void TabbarPreChangeHandler(int index)
    {

    }

    /// <summary>
    /// Runs after a tab change: closes any open purchase panel, then requests that tab's data and
    /// picks its rules text; the list itself is rebuilt only when the matching sync event arrives.
    /// </summary>
    void TabbarChangeHandler()
    {
        if (confirmPanel.gameObject.activeSelf)
            confirmPanel.gameObject.SetActive(false);

        if (backpatPanel.gameObject.activeSelf)
            backpatPanel.gameObject.SetActive(false);
        switch (tabbar.currentIndex)
        {
            case 0:
                FamilyShopManager.Instance.RequestData();
                _detailContent = Localization.instance.Get("FAMILY_SHOP_DETAIL");
                break;
            case 1:
                FamilyShopManager.Instance.RequestBackpatData();
                _detailContent = Localization.instance.Get("FAMILY_ACUTION_DETAIL");
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Sync events are ignored while the control is disabled, so a disabled window does not rebuild
    /// its list.
    /// </summary>
    void SyncNormalShopCompleteHandler()
    {
        if (controlEnabled)
        {
            SyncNormalShop();
        }
    }
    void SyncBackpatCompleteHandler()
    {
        if (controlEnabled)
        {
            SyncBackpatShop();
        }
    }



    /// <summary>
    /// Rebuilds the list for the backpat tab from the manager's cached shop, then sets its phase
    /// labels and countdown.
    /// </summary>
    void SyncBackpatShop()
    {
        if (this != null)
        {
            // Content is forced visible only when the talk view is not showing, so a sync that
            // arrives during the talk view does not reveal the shop.
            if (!content.activeSelf && !talkState.activeSelf)
            {
                content.SetActive(true);

            }
        }
        // Backpat rows use a 190 gap against 150 for normal rows, and the normal timer and refresh
        // button are hidden.
        listTransform.GetComponent<UIGridExtended>().verticalGap = 190;
        normalShopTime.SetActive(false);
        normalShopRefresh.SetActive(false);
        CancelPatHandler();
        // Each pass frees the first child; the loop ends only if FreePrefab detaches the object
        // from listTransform, otherwise the child count would never reach zero.
        while (listTransform.childCount != 0)
        {
            UIResourcesPool.GetInstance().FreePrefab(listTransform.GetChild(0).gameObject);
        }

        FamilyShop shop = FamilyShopManager.Instance.GetBackpatShop();

        // With no shop the list is left empty and the phase labels are not updated.
        if (shop == null)
            return;

        for (int i = 0, imax = shop.itemList.Count; i < imax; i++)
        {
            FamilyShopItem shopItem = shop.itemList[i];
            UIFamilyBackpatShopListItem listItem;
            listItem = UIResourcesPool.GetInstance().GetPrefabInstance(mBackpatItemPrefabID, listTransform).GetComponent<UIFamilyBackpatShopListItem>();
            UIEventListener.Get(listItem.gameObject).onClick = BackpatItemClickHandler;
            listItem.GetComponent<UIDragScrollView>().scrollView = mScrollView;
            listItem.selected = false;
            listItem.RefreshContent(shopItem);

        }

        listTransform.GetComponent<UIGridExtended>().Reposition();
        // Sets the phase labels and countdown text right away instead of waiting for the next
        // Update.
        SetBackPatState();
        RefreshBackPatEndTime();

    }

    /// <summary>
    /// 设置生态圈的开放还是结算状态
    /// </summary>
    void SetBackPatState()
    {
        // Chooses which indicator to show from backPatState and server time: state 0 before
        // backPatEndTime shows the open countdown, state 0 past it shows the prepare label, state
        // 1 before backPatAccountTime shows the settlement countdown, and state 1 past it or any
        // other state shows the account label. Example: state 0, end time 1000, now 1200 gives the
        // prepare label.
        ulong serverSecTime = HeartBeat.Instance.CurrentServerLocalSec;
        if (FamilyShopManager.Instance.GetBackpatShop().backPatState == 0
            && FamilyShopManager.Instance.GetBackpatShop().backPatEndTime < serverSecTime)
        {
            backpatShopTime.gameObject.SetActive(false);
            backpatAccountTime.gameObject.SetActive(false);
            prepareLabel.SetActive(true);
            accountLabel.SetActive(false);
        }
        else if (FamilyShopManager.Instance.GetBackpatShop().backPatState == 0
                  && FamilyShopManager.Instance.GetBackpatShop().backPatEndTime >= serverSecTime)
        {

            backpatShopTime.gameObject.SetActive(true);
            backpatAccountTime.gameObject.SetActive(false);
            prepareLabel.SetActive(false);
            accountLabel.SetActive(false);
            FamilyShopManager.Instance.familyBackpatShop.AutoRefreshRequestInvalidateTime = 0;
        }
        else if (FamilyShopManager.Instance.GetBackpatShop().backPatState == 1
               && FamilyShopManager.Instance.GetBackpatShop().backPatAccountTime < serverSecTime)
        {
            backpatShopTime.gameObject.SetActive(false);
            backpatAccountTime.gameObject.SetActive(false);
            prepareLabel.SetActive(false);
            accountLabel.SetActive(true);
        }
        else if (FamilyShopManager.Instance.GetBackpatShop().backPatState == 1
                  && FamilyShopManager.Instance.GetBackpatShop().backPatAccountTime >= serverSecTime)
        {
            backpatShopTime.gameObject.SetActive(false);
            backpatAccountTime.gameObject.SetActive(true);
            prepareLabel.SetActive(false);
            accountLabel.SetActive(false);
            FamilyShopManager.Instance.familyBackpatShop.AutoRefreshRequestInvalidateTime = 0;
        }
        else
        {
            backpatShopTime.gameObject.SetActive(false);
            backpatAccountTime.gameObject.SetActive(false);
            prepareLabel.SetActive(false);
            accountLabel.SetActive(true);
        }
    }

    /// <summary>
    /// 刷新时间
    /// </summary>
    void RefreshBackPatEndTime()
    {
        //开放
        ulong nowTime = HeartBeat.Instance.CurrentServerLocalSec;
        // State 0 counts down to backPatEndTime on backPatRefreshTimeLabel; every other state
        // counts down to backPatAccountTime on backPatAccountTimeLabel.
        if (FamilyShopManager.Instance.GetBackpatShop().backPatState == 0)
        {
            // deltaSeconds stays 0 once the end time has passed, because the unsigned subtraction
            // is done only when end is at or after now.
            ulong deltaSeconds = 0;
            if (FamilyShopManager.Instance.GetBackpatShop().backPatEndTime >= nowTime)
            {
                deltaSeconds = FamilyShopManager.Instance.GetBackpatShop().backPatEndTime - nowTime;
            }

            if (FamilyShopManager.Instance.GetBackpatShop().backPatEndTime < nowTime)
            {
                backPatRefreshTimeLabel.text = "00:00:00";
                // After expiry the label holds at zero and a fresh state is requested, but only
                // once the shop has been synced, the end time is nonzero and at least 10 seconds
                // have passed since openPanelTime; Update calls this every frame, so the request
                // goes out on each frame these conditions hold.
                if (FamilyShopManager.Instance.mBackpatSyncNum != 0
                    && FamilyShopManager.Instance.GetBackpatShop().backPatEndTime != 0
                    && (nowTime - openPanelTime) >= 10)
                {
                    FamilyShopManager.Instance.RequestAutoRefreshBackPat();
                }
            }
            else
            {
                // Splits the remaining seconds into hours, minutes and seconds: 3725 gives 1, 2
                // and 5, shown as "01:02:05". Hours are not capped and PadLeft only pads, so 100
                // hours prints as "100".
                int Hour = Mathf.FloorToInt(deltaSeconds / 60f / 60f);
                int Minute = Mathf.FloorToInt((deltaSeconds - 3600f * Hour) / 60f);
                int Second = Mathf.FloorToInt(deltaSeconds - 60f * Minute - 3600f * Hour);
                backPatRefreshTimeLabel.text = Hour.ToString().PadLeft(2, '0') + ":" +
                  Minute.ToString().PadLeft(2, '0') + ":" +
                  Second.ToString().PadLeft(2, '0');
            }
        }
        //结算
        else
        {
            ulong deltaSeconds = 0;
            if (FamilyShopManager.Instance.GetBackpatShop().backPatAccountTime >= nowTime)
            {
                deltaSeconds = FamilyShopManager.Instance.GetBackpatShop().backPatAccountTime - nowTime;
            }

            if (FamilyShopManager.Instance.GetBackpatShop().backPatAccountTime < nowTime)
            {
                backPatAccountTimeLabel.text = "00:00:00";
                // Same gating as the open phase: synced, nonzero account time, and 10 seconds
                // since the shop view opened.
                if (FamilyShopManager.Instance.mBackpatSyncNum != 0
                    && FamilyShopManager.Instance.GetBackpatShop().backPatAccountTime != 0
                    && (nowTime - openPanelTime) >= 10)
                {
                    FamilyShopManager.Instance.RequestAutoRefreshBackPat();
                }
            }
            else
            {
                int Hour = Mathf.FloorToInt(deltaSeconds / 60f / 60f);
                int Minute = Mathf.FloorToInt((deltaSeconds - 3600f * Hour) / 60f);
                int Second = Mathf.FloorToInt(deltaSeconds - 60f * Minute - 3600f * Hour);
                backPatAccountTimeLabel.text = Hour.ToString().PadLeft(2, '0') + ":" +
                  Minute.ToString().PadLeft(2, '0') + ":" +
                  Second.ToString().PadLeft(2, '0');
            }
        }
    }
    /// <summary>
    /// Rebuilds the normal tab: restores its timer and refresh button, hides every backpat
    /// indicator, copies the next auto-refresh time for Update, cancels the selection and recreates
    /// one row per shop item.
    /// </summary>
    void SyncNormalShop()
    {
        if (this != null)
        {
            if (!content.activeSelf && !talkState.activeSelf)
            {
                content.SetActive(true);

            }
        }
        listTransform.GetComponent<UIGridExtended>().verticalGap = 150;
        normalShopTime.SetActive(true);
        normalShopRefresh.SetActive(true);
        backpatShopTime.SetActive(false);
        backpatAccountTime.gameObject.SetActive(false);
        prepareLabel.SetActive(false);
        accountLabel.SetActive(false);
        nextRefreshTime = FamilyShopManager.Instance.GetFamilyNormalShop().AutoRefreshTime;
        nextRefreshBatPackTime = FamilyShopManager.Instance.GetBackpatShop().backPatEndTime;
        // The selected row is deselected and forgotten before the rows are returned to the pool.
        CancelBuyHandler();
        while (listTransform.childCount != 0)
        {
            UIResourcesPool.GetInstance().FreePrefab(listTransform.GetChild(0).gameObject);
        }
        FamilyShop shop = FamilyShopManager.Instance.GetFamilyNormalShop();

        if (shop == null)
            return;

        for (int i = 0, imax = shop.itemList.Count; i < imax; i++)
        {
            FamilyShopItem shopItem = shop.itemList[i];
            UIFamilyShopListItem listItem;
            listItem = UIResourcesPool.GetInstance().GetPrefabInstance(mListItemPrefabID, listTransform).GetComponent<UIFamilyShopListItem>();
            UIEventListener.Get(listItem.gameObject).onClick = ItemClickHandler;
            listItem.GetComponent<UIDragScrollView>().scrollView = mScrollView;
            listItem.selected = false;
            listItem.RefreshContent(shopItem);

        }
        listTransform.GetComponent<UIGridExtended>().Reposition();
        // The label shows the clock time of the next refresh, not a countdown.
        CheckRefreshTime();

    }

    /// <summary>
    /// Converts a Unix-seconds string to local time: appending seven zeros multiplies by
    /// 10,000,000, the number of 100-nanosecond ticks per second, and the span is added to the
    /// epoch converted to local time. Example: "90" becomes 900000000 ticks, 90 seconds after that
    /// epoch.
    /// </summary>
    DateTime StampToDateTime(string timeStamp)
    {
        DateTime dateTimeStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long ticks = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(ticks);
        return dateTimeStart.Add(toNow);
    }

    /// <summary>
    /// Formats the normal shop's next auto-refresh as a local hh:mm:ss clock time;
    /// HeartBeat.GetLocalTimeDelta() is subtracted from the server stamp before conversion, and the
    /// date part is dropped.
    /// </summary>
    void CheckRefreshTime()
    {
        ulong autoRefreshTime = FamilyShopManager.Instance.GetFamilyNormalShop().AutoRefreshTime;
        ulong timeStamp = autoRefreshTime - (ulong)(HeartBeat.Instance.GetLocalTimeDelta());
        System.DateTime dt = StampToDateTime(timeStamp.ToString());
        refreshTimeLabel.text = dt.Hour.ToString().PadLeft(2, '0') + ":" +
            dt.Minute.ToString().PadLeft(2, '0') + ":" +
            dt.Second.ToString().PadLeft(2, '0');
    }

    void GridRepositionComplete()
    {
        mScrollView.ResetPosition();
    }
    /// <summary>
    /// Tab index plus one: tab 0 gives 1, tab 1 gives 2.
    /// </summary>
    UInt32 currentShopID
    {
        get
        {
            return (UInt32)(tabbar.currentIndex + 1);
        }
    }
    /// <summary>
    /// Clicks are ignored while backPatState is 0 or 3, and sold items cannot be picked; clicking
    /// the selected row again closes the panel, and any other row takes the highlight and fills
    /// backpatPanel.
    /// </summary>
    void BackpatItemClickHandler(GameObject go)
    {
        if (FamilyShopManager.Instance.GetBackpatShop().backPatState == 0
            || FamilyShopManager.Instance.GetBackpatShop().backPatState == 3)
        {
            return;
        }
        UIFamilyBackpatShopListItem listItem = go.GetComponent<UIFamilyBackpatShopListItem>();

        if (!listItem.data.isSell)
        {
            if (listItem == mSelectedBackpatItem)
            {
                CancelPatHandler();
            }
            else
            {
                if (null != mSelectedBackpatItem)
                {
                    mSelectedBackpatItem.selected = false;
                }
                mSelectedBackpatItem = listItem;
                listItem.selected = true;
                backpatPanel.RefreshContent(listItem.data);
                backpatPanel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same toggle for normal rows: sold items are ignored, a second click on the selected row
    /// cancels, and a new row takes over the highlight and confirm panel.
    /// </summary>
    void ItemClickHandler(GameObject go)
    {
        UIFamilyShopListItem listItem = go.GetComponent<UIFamilyShopListItem>();

        if (!listItem.data.isSell)
        {
            if (listItem == mSelectedItem)
            {
                CancelBuyHandler();
            }
            else
            {
                if (null != mSelectedItem)
                {
                    mSelectedItem.selected = false;
                }
                mSelectedItem = listItem;
                listItem.selected = true;
                confirmPanel.RefreshContent(listItem.data);
                confirmPanel.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Checks the total price before requesting: cost 20 times 3 is 60, so a balance of 50 shows
    /// the not-enough message and sends nothing. The request itself takes its quantity from
    /// confirmPanel.GetCurNum(), not from buyNum.
    /// </summary>
    void ConfirmBuyHandler(uint buyNum)
    {
        uint tmpNum = mSelectedItem.data.cost * buyNum;
        uint mTmpNum = 0;
        mTmpNum = FamilyShopManager.Instance.GetHelpGongNum();
        if (tmpNum > mTmpNum)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FAMILY_HELP_GONG_NOT_ENOUGH"));
        }
        else
        {
            FamilyShopManager.Instance.RequestBuyBaseGoods(mSelectedItem.data.code, confirmPanel.GetCurNum());
        }

    }

    void ConfirmBuyItem(UIMessageBox mb)
    {

    }
    /// <summary>
    /// The selected row is redrawn and then the whole list is rebuilt, which also clears the
    /// selection; mSelectedItem must still be set when this fires, since it is dereferenced.
    /// </summary>
    void BuyCompleteHandler()
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("BuySuccess"), null);
        mSelectedItem.RefreshContent();
        SyncNormalShop();
    }

    /// <summary>
    /// Works with no selection; the confirm panel is hidden either way.
    /// </summary>
    void CancelBuyHandler()
    {
        if (null != mSelectedItem)
        {
            mSelectedItem.selected = false;
            mSelectedItem = null;
        }
        confirmPanel.gameObject.SetActive(false);
    }
    void CancelPatHandler()
    {
        if (null != mSelectedBackpatItem)
        {
            mSelectedBackpatItem.selected = false;
            mSelectedBackpatItem = null;
        }
        backpatPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes the six manager and diamond subscriptions made in OnInitialize, plus the tab
    /// pre-change handler.
    /// </summary>
    protected override void OnDispose()
    {
        FamilyShopManager.Instance.SyncNormalShopCompleteEvent -= SyncNormalShopCompleteHandler;
        FamilyShopManager.Instance.SyncBackpatCompliteEvent -= SyncBackpatCompleteHandler;
        FamilyShopManager.Instance.BuyCompleteEvent -= BuyCompleteHandler;
        FamilyShopManager.Instance.FamilyHelpGongChangeHandler -= HelpGongChangeHandler;
        FamilyShopManager.Instance.FamilyBatpatShopNotOpenHandler -= BatpatShopNotOpenHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().DiamondChangeEvent -= DiamondChangeHandler;
        tabbar.PreStateChangeEvent -= TabbarPreChangeHandler;
    }

    /// <summary>
    /// Runs every frame: requests the normal shop's auto-refresh once server time passes
    /// nextRefreshTime, provided the shop has been synced, the time is nonzero and 10 seconds have
    /// passed since openPanelTime; the backpat countdown is redrawn only after its first sync.
    /// </summary>
    void Update()
    {
        ulong serverSecTime = HeartBeat.Instance.CurrentServerLocalSec;
        if (serverSecTime > nextRefreshTime
            && FamilyShopManager.Instance.mSyncNum != 0
            && nextRefreshTime != 0
            && (serverSecTime - openPanelTime) >= 10)
        {
            FamilyShopManager.Instance.RequestAutoRefresh();
        }
        if (FamilyShopManager.Instance.mBackpatSyncNum != 0)
        {
            RefreshBackPatEndTime();
        }
    }
    /// <summary>
    /// Checks run in order: no shop does nothing, an exhausted refresh count shows a tip, a balance
    /// of at least refreshNeedHelpGong opens an OK/Cancel box whose OK sends a refresh by item, and
    /// a lower balance shows a tip with the required amount.
    /// </summary>
    void RefreshClickHandler(GameObject go)
    {
        FamilyShop currentShop = FamilyShopManager.Instance.GetFamilyNormalShop();

        if (currentShop == null)
            return;

        if (currentShop.currentRefreshCount >= currentShop.maxRefreshCount)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("RefreshTimeUseOut"), null);
            return;
        }
        uint mHelpGongNum = FamilyShopManager.Instance.GetHelpGongNum();

        if (mHelpGongNum >= currentShop.refreshNeedHelpGong)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FAMILY_SHOP_HELPGONG_REFRESH", currentShop.refreshNeedHelpGong), UIMessageBox.Type.OKCancel, ConfirmRefreshByItem);
            return;
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("FAMILY_HELP_GONG_NOT_ENOUGH_NUM", currentShop.refreshNeedHelpGong));
        }
    }

    void ConfirmRefreshByItem(UIMessageBox mb)
    {
        RequestRefresh(FAMILY_SHOP_REFRESH_TYPE_MACRO.FAMILY_SHOP_REFRESH_BY_ITEM);
    }

    void RequestRefresh(FAMILY_SHOP_REFRESH_TYPE_MACRO refreshType)
    {
        FamilyShopManager.Instance.RequestRefresh(refreshType);
    }

    void HelpGongChangeHandler()
    {
        if (helpGongLabel != null)
            helpGongLabel.text = FamilyShopManager.Instance.GetHelpGongNum().ToString();
    }

    /// <summary>
    /// Falls back to the first tab when the manager reports the backpat shop is not open.
    /// </summary>
    void BatpatShopNotOpenHandler()
    {
        if (tabbar != null)
            tabbar.SetCurrentIndex(0, false);
    }

    void DiamondChangeHandler()
    {
        diamondeLabel.text = MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond.ToString();
    }

    void OnBtnDetailClick(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(_detailContent, 60);
    }
    #region resource load
    /// <summary>
    /// Prefab IDs stay -1 until OnInitialize registers these paths with the resource pool.
    /// </summary>
    string mTabbarItemPrefabPath = "UIPrefabs/Family/FamilyShopTabbarItem";
    int mTabbarItemPrefabID = -1;
    string mListItemPrefabPath = "UIPrefabs/Family/FamilyShopListItem";
    int mListItemPrefabID = -1;
    string mBackpatItemPrefabPath = "UIPrefabs/Family/FamilyBackPatShopListItem";
    int mBackpatItemPrefabID = -1;
    #endregion
}
