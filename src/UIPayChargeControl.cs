/*
 * Drives the hall's charge panel. A "payChargeControlShow" notification or a direct Show call
 * clears the pooled rows, locks the screen and requests pay info; PayInfoResponseHandler later
 * unlocks the screen and builds content for the current type. Diamond and money types fill the
 * grid with UIPayChargeItem rows whose confirm event sets mShopId, while the heart type builds no
 * rows and goes straight to the confirm step. Diamond entries are handed to MarketPayManager.Pay;
 * money and heart purchases pass CheckDiamond, then send a buy-by-diamond request whose response
 * updates the balance, the remaining buy count and task progress. mCurrentType and mShopId carry
 * state across these asynchronous steps.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

public class UIPayChargeControl : UIBaseControl
{
    public Transform list;
    public GameObject closeButton;
    public GameObject background;

    /// <summary>
    /// Number of money rows created by ShowMoney; RefreshMoneyContent walks exactly this many
    /// children of list, so it must be set before any refresh.
    /// </summary>
    private int moneyListCount;

    private string mItemPrefabPath = "UIPrefabs/Hall/UIPayChargeItem";
    /// <summary>
    /// Pool handle for the row prefab, -1 until OnPreInitialize registers it; ShowMoney registers
    /// it again if the pool no longer contains it.
    /// </summary>
    int mPrefabID = -1;

    /// <summary>
    /// Set in Show before the pay-info request, then read by the response handler and by the
    /// confirm and cancel handlers to choose a branch.
    /// </summary>
    private UIPayShopNotificationConst.Type mCurrentType;
    /// <summary>
    /// Shop id of the entry being bought, set by a row's confirm event or by ShowHeart, and sent as
    /// dwBuyID in the buy requests.
    /// </summary>
    private uint mShopId;

    protected override void OnPreInitialize()
    {
        // add listener
        RegisterNotification("payChargeControlShow", Show);

        // Registering the prefab once here lets later GetPrefabInstance and FreePrefab calls reuse
        // pooled rows.
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath);

        UIEventListener.Get(closeButton).onClick += CloseClickHandler;

        Singleton<PayShopDataManager>.GetInstance().PayInfoResponseEvent += PayInfoResponseHandler;

        // After each grid layout pass the scroll view is reset, so a rebuilt list starts from its
        // reset position.
        list.GetComponent<UIGridExtended>().CompleteEvent += GridRepositionComplete;
    }

    void GridRepositionComplete()
    {
        list.GetComponent<UIScrollView>().ResetPosition();
    }

    protected override void OnDispose()
    {
        // Stops pay-info responses that arrive after disposal from being delivered to this
        // control.
        Singleton<PayShopDataManager>.GetInstance().PayInfoResponseEvent -= PayInfoResponseHandler;
    }

    void Show(object[] param)
    {
        // The notification payload's first element must be a UIPayShopNotificationConst.Type; any
        // further elements are ignored.
        Show((UIPayShopNotificationConst.Type)param[0]);
    }


    public void Show(UIPayShopNotificationConst.Type type)
    {
        // With diamond charging switched off the panel is hidden and no request is sent.
        if (type == UIPayShopNotificationConst.Type.Diamond &&
            !UIPayShopNotificationConst.isEnableChargeDiamond)
        {
            controlEnabled = false;
            return;
        }

        // Returns rows to the pool, unsubscribing ConfirmHandler first so a reused row does not
        // call this control twice. The loop always reads child 0, so it relies on FreePrefab
        // taking the row out of list; a child without UIPayChargeItem ends the loop.
        while (list.childCount != 0)
        {
            UIPayChargeItem itemTemp = list.GetChild(0).GetComponent<UIPayChargeItem>();

            if (itemTemp == null)
            {
                break;
            }

            itemTemp.ConfirmEvent -= ConfirmHandler;

            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(itemTemp.gameObject);
        }

        // This lock is held until PayInfoResponseHandler unlocks it, covering the wait for the
        // server.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.PayShop);

        mCurrentType = type;
        controlEnabled = true;



        // Only the heart type hides the background; diamond, money and any other type show it.
        switch (mCurrentType)
        {
            case UIPayShopNotificationConst.Type.Diamond:
                background.SetActive(true);
                break;
            case UIPayShopNotificationConst.Type.Heart:
                background.SetActive(false);
                break;
            default:
                background.SetActive(true);
                break;
        }

        //切换账号后有一次返回0条去钻石的协议 所以先请求再等协议返回后显示
        Singleton<PayShopDataManager>.GetInstance().RequsetPayInfo();
    }

    void PayInfoResponseHandler()
    {
        // While the panel is inactive, responses are ignored: the lock and the current rows are
        // left unchanged.
        if (gameObject.activeSelf)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            Show();
        }
    }

    void Show()
    {
        // Any type not listed falls back to the diamond list.
        switch (mCurrentType)
        {
            case UIPayShopNotificationConst.Type.Diamond:
                ShowDiamond();
                break;

            case UIPayShopNotificationConst.Type.Money:
                ShowMoney();
                break;

            case UIPayShopNotificationConst.Type.Heart:
                ShowHeart();
                break;

            default:
                ShowDiamond();
                break;
        }
    }

    void ShowDiamond()
    {
        // Builds one row per diamond entry, labelled with amount and price; a null list returns
        // early, leaving the panel empty and skipping the grid reposition.
        ListView<DiamondPurchase> data = Singleton<PayShopDataManager>.
            GetInstance().diamondShopItemList;

        if (data == null)
        {
            return;
        }

        int length = data.Count;

        for (int i = 0; i < length; ++i)
        {
            DiamondPurchase item = data[i];
            // A null instance skips that entry without stopping the loop, so there can be fewer
            // rows than entries.
            GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, list, true, true, true, true);
            if (go == null)
            {
                continue;
            }

            UIPayChargeItem chargeItem = go.GetComponent<UIPayChargeItem>();

            // For a null entry the row stays in the grid without labels or a confirm subscription.
            if (item != null && chargeItem != null)
            {
                chargeItem.RefreshContent("钻石x" + item.iNum
                    , "花费" + item.iPrice
                    , item.dwID);

                chargeItem.ConfirmEvent += ConfirmHandler;
            }
        }

        if (list != null)
        {
            UIGridExtended grid = list.GetComponent<UIGridExtended>();
            if (grid != null)
            {
                grid.Reposition();
            }
        }
    }

    void ShowMoney()
    {
        ListView<ShopItem> data = Singleton<PayShopDataManager>.GetInstance().moneyShopItemList;
        if (data == null)
        {
            return;
        }
        // Stored so RefreshMoneyContent, which also runs after each successful money purchase,
        // touches exactly the rows created here.
        moneyListCount = data.Count;

        // The handle may have been dropped from the pool since OnPreInitialize, so it is
        // registered again before instancing.
        if (!MonoSingleton<UIResourcesPool>.GetInstance().ContainsPrefab(mPrefabID))
        {
            mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath);
        }

        // Rows are created unlabelled here; RefreshMoneyContent fills them in after the layout
        // pass.
        for (int i = 0; i < moneyListCount; ++i)
        {
            GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, list, true, true, true, true);
            if (go == null)
            {
                continue;
            }

            UIPayChargeItem chargeItem = go.GetComponent<UIPayChargeItem>();

            if (chargeItem != null)
            {
                chargeItem.ConfirmEvent += ConfirmHandler;
            }
        }

        if (list != null)
        {
            UIGridExtended grid = list.GetComponent<UIGridExtended>();
            if (grid != null)
            {
                grid.Reposition();
            }
        }

        RefreshMoneyContent();
    }

    void RefreshMoneyContent()
    {
        // Relabels children of list by index, so child i is matched to entry i. Entries are read
        // again from the data manager, so after SubBuyTime the remaining count shown drops.
        ListView<ShopItem> data = Singleton<PayShopDataManager>.GetInstance().moneyShopItemList;
        if (data == null)
        {
            return;
        }

        int newLength = data.Count;

        // If the data shrank since ShowMoney, surplus rows are hidden instead of freed: 5 rows and
        // 3 entries hides children 3 and 4.
        for (int i = 0; i < moneyListCount; ++i)
        {
            Transform childTrans = list.GetChild(i);

            if (childTrans == null)
            {
                continue;
            }

            if (i < newLength)
            {
                ShopItem item = data[i];
                UIPayChargeItem chargeItem = childTrans.GetComponent<UIPayChargeItem>();

                if (chargeItem != null && item != null)
                {
                    uint limit = Singleton<PayShopDataManager>.GetInstance().GetShopItemBuyTimesLimit(item);
                    uint useTime = Singleton<PayShopDataManager>.GetInstance().GetBuyUseTime(item.dwID);
                    uint count = 0;
                    // Clamps at 0 so the unsigned subtraction cannot wrap: limit 5, used 2 gives
                    // 3; limit 3, used 5 gives 0.
                    if (limit > useTime)
                    {
                        count = limit - useTime;
                    }

                    // The name label joins the decoded name, amount and remaining count; the cost
                    // label shows iCostValue.
                    chargeItem.RefreshContent(StringHelper.BytesToString(item.szName) + "x" + item.iNum + "，剩余次数" + count
                        , "花费" + item.iCostValue
                        , item.dwID);
                }
            }
            else
            {
                childTrans.gameObject.SetActive(false);
            }
        }
    }

    void ShowHeart()
    {
        // The heart type has one fixed entry, so its id goes straight to the confirm step without
        // any rows.
        mShopId = Singleton<PayShopDataManager>.GetInstance().heartShopItem.dwID;
        ShowConfirmDialog();
    }

    void ShowConfirmDialog()
    {
        // Diamond entries go directly to MarketPayManager.Pay with name, price and amount, without
        // a confirmation box.
        if (mCurrentType == UIPayShopNotificationConst.Type.Diamond)
        {
            DiamondPurchase data = Singleton<PayShopDataManager>.
                    GetInstance().GetDiamondItem(mShopId);
            if (data == null)
            {
                return;
            }
            MonoSingleton<MarketPayManager>.GetInstance().Pay(
                    StringHelper.BytesToString(data.szName),
                    (uint)data.iPrice,
                    (uint)data.iNum,
                    false,
                    true);
        }
        else
        {
            // Same clamp as RefreshMoneyContent, but the limit is read from iBuyTimesLimit rather
            // than GetShopItemBuyTimesLimit.
            uint limit = (uint)Singleton<PayShopDataManager>.
                    GetInstance().GetShopItem(mShopId).iBuyTimesLimit;
            uint useTime = Singleton<PayShopDataManager>.GetInstance().GetBuyUseTime(mShopId);
            uint count = 0;
            if (limit > useTime)
            {
                count = limit - useTime;
            }

            // With no purchases left, the out-of-times message is shown and the panel closes
            // instead of asking.
            if (count == 0)
            {
                UICommonManager comUI = MonoSingleton<UICommonManager>.GetInstance();
                string msg = Localization.instance.Get("TimeUseOut");
                comUI.messageBoxControl.ShowMessage(msg);
                  
                CloseClickHandler(null);
                return;
            }
            


            ShopItem item = Singleton<PayShopDataManager>.GetInstance().GetShopItem(mShopId);
            if (item == null)
            {
                return;
            }
            if (item != null)
            {
                // Asks for confirmation with cost, reward type name, amount and remaining count;
                // accepting runs ConfirmChargeHandler and declining runs CancelChargeHandler.
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DiamondBuyItemInfo",
                item.iCostValue, GetTypeString((DungeonAwardType)item.iType), item.iNum, count),
                ConfirmChargeHandler,
                CancelChargeHandler);
            }
        }
    }

    string GetTypeString(DungeonAwardType type)
    {
        // Maps the reward type to a display name for the confirmation text; any other type yields
        // null.
        switch (type)
        {
            case DungeonAwardType.DUNGENO_AWARD_TYPE_HP:
                return "体力";

            case DungeonAwardType.DUNGENO_AWARD_TYPE_DIAMOND:
                return "钻石";

            case DungeonAwardType.DUNGENO_AWARD_TYPE_MONEY:
                return "金币";

            default:
                return null;
        }
    }

    void ConfirmHandler(uint id)
    {
        // Remembers which row was clicked so the confirm and response steps use its id.
        mShopId = id;

        ShowConfirmDialog();
    }

    void CloseClickHandler(GameObject go)
    {
        // Acts only when the hall manager's mPayChargeControl is set, then disables the control
        // returned by its payChargeControl.
        if (MonoSingleton<UIHallManager>.GetInstance().mPayChargeControl)
        {
            MonoSingleton<UIHallManager>.GetInstance().payChargeControl.controlEnabled = false;
        }
    }


	void ConfirmChargeDiamond()
	{
		// The lock is released in ResponseDiamond, which unlocks on success, server failure and
		// network error alike.
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.PayShop);

		CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_BUY_DIAMOND_REQ);
		if (msg == null)
			return;

		CSBuyDiamondReq req = msg.stBody.stCSBuyDiamondReq;
		if (req == null)
			return;

		req.dwBuyID = mShopId;
		MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponseDiamond);
	}
    
    void ResponseDiamond(CSMsgResult result, CSPKG msg)
    {
        // Only a successful result carrying the matching response command is parsed; anything else
        // is logged as a network error.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_BUY_DIAMOND_RES)
        {
            CSBuyDiamondRes res = msg.stBody.stCSBuyDiamondRes;
            if (res != null)
            {
                ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));
                // iResult 0 is success; the server's iDiamond replaces the local balance.
                if (res.iResult == 0)
                {
                    MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond = res.iDiamond;
                    MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("BuySuccess"));
                    ssLogger.Log("ResponseDiamond");
                }
                else
                {
                    ssLogger.Log("购买钻石失败");
                }
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }

        // Runs on every response path, pairing with the lock taken before sending.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
    }


	void ConfirmChargeMoney()
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.PayShop);

		CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_BUY_ITEM_BY_DIAMOND_REQ);
		if (msg == null)
			return;

		CSBuyItemByDiamondReq req = msg.stBody.stCSBuyItemByDiamondReq;
		if (req == null)
			return;

		req.dwBuyID = mShopId;
		// Money purchases send dwBuyType 2 and heart purchases send 1, both through the same
		// request command.
		req.dwBuyType = 2;
		MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponseChargeMoney);
	}
    
    void ResponseChargeMoney(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_BUY_ITEM_BY_DIAMOND_RES)
        {
            CSBuyItemByDiamondRes res = msg.stBody.stCSBuyItemByDiamondRes;
            if (res != null)
            {
                ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));
                if (res.iResult == 0)
                {
                    // On success the balance comes from the server, one purchase is deducted
                    // locally and the rows are relabelled so the remaining count updates at once.
                    MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond = res.iDiamond;
                    Singleton<PayShopDataManager>.GetInstance().SubBuyTime(mShopId);
                    RefreshMoneyContent();

                    MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("BuySuccess"));

                    // Advances the gold-buy task condition by 1 for each successful purchase.
                    Singleton<TaskTrigger>.GetInstance().CheckComplete(
                        PkgCS.TASK_CONDITION_MACRO.TASK_BUY_GOLD, 1);
                    ssLogger.Log("ResponseChargeMoney");
                }
                else if (NetworkMsgHandler.CheckAccountBlocked(res.iResult))
                {
                    
                }
                else
                {
                    ssLogger.Log("购买金币失败");
                }
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }

        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
    }


    void ConfirmChargeHandler(UIMessageBox mb)
    {
        // Money and heart purchases check the balance first; the diamond case sends its request
        // without that check.
        switch (mCurrentType)
        {
            case UIPayShopNotificationConst.Type.Diamond:
                ConfirmChargeDiamond();
                break;

            case UIPayShopNotificationConst.Type.Money:
                if (CheckDiamond())
                {
                    ConfirmChargeMoney();
                }
                break;

            case UIPayShopNotificationConst.Type.Heart:
                if (CheckDiamond())
                {
                    ConfirmChargeHeart();
                }
                break;

            default:
                break;
        }
    }

    bool CheckDiamond()
    {
        // A missing entry counts as failure, so no request is sent.
        ShopItem data = Singleton<PayShopDataManager>.GetInstance().GetShopItem(mShopId);
        if (data == null)
        {
            return false;
        }
        
        // When the balance is below iCostValue, the player is either offered the diamond store (if
        // charging is enabled) or shown a tip while the panel closes; both cases return false.
        if (MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond<data.iCostValue)
        {
            if (UIPayShopNotificationConst.isEnableChargeDiamond)
            {
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DiamondShortageIsBuy"),
                    DiamondNotEnoughHandler, DiamondNotEnoughCancelHandler);
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DiamondShortage"),
                    null);
                controlEnabled = false;
            }
            

            return false;
        }
        else
        {
            return true;
        }
    }

	void ConfirmChargeHeart()
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.PayShop);
		
		CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_BUY_ITEM_BY_DIAMOND_REQ);
		if (msg == null)
			return;
		
		CSBuyItemByDiamondReq req = msg.stBody.stCSBuyItemByDiamondReq;
		if (req == null)
			return;
		
		req.dwBuyID = mShopId;
		// Uses the buy-by-diamond response handler for hearts, which closes the panel afterwards.
		req.dwBuyType = 1;
		MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponseChargeHeart);

	}

	void ResponseChargeHeart(CSMsgResult result, CSPKG msg)
	{
		if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_BUY_ITEM_BY_DIAMOND_RES)
		{
			CSBuyItemByDiamondRes res = msg.stBody.stCSBuyItemByDiamondRes;
			if (res != null)
			{
                ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));
				if (res.iResult == 0)
				{
					MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond = res.iDiamond;
					
					// The deducted count uses the heart entry's id from the data manager rather
					// than mShopId.
					uint shopId = Singleton<PayShopDataManager>.GetInstance().heartShopItem.dwID;

					Singleton<PayShopDataManager>.GetInstance().SubBuyTime(shopId);

                    MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("BuySuccess"));

                    Singleton<TaskTrigger>.GetInstance().CheckComplete(
                        PkgCS.TASK_CONDITION_MACRO.TASK_BUY_HEART, 1);

					ssLogger.Log("ResponseChargeHeart");
				}
                else if (NetworkMsgHandler.CheckAccountBlocked(res.iResult))
                {

                }
				else
				{
					ssLogger.Log("购买体力失败");
				}
			}
		}
		else
		{
			ssLogger.LogError(string.Format("Network error, code:{0}", result));
		}
		
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();

		// The heart panel closes after every response, success or failure, unlike the money panel.
		CloseClickHandler(null);
	}


    void DiamondNotEnoughHandler(UIMessageBox mb)
    {
        // Closes this panel before opening the diamond store.
        controlEnabled = false;
        Singleton<DiamondStoreMgr>.GetInstance().ShowDiamondStore(null);
    }


    void DiamondNotEnoughCancelHandler(UIMessageBox mb)
    {
        // Declining the store closes the panel only for the heart type, which has no rows to
        // return to.
        switch (mCurrentType)
        {
            case UIPayShopNotificationConst.Type.Heart:
                controlEnabled = false;
                break;
        }
    }



    void CancelChargeHandler(UIMessageBox mb)
    {
        // Only the heart type closes on cancel; for money the row list stays open.
        switch (mCurrentType)
        {
            case UIPayShopNotificationConst.Type.Heart:
                CloseClickHandler(null);
                break;

            default:
                break;
        }
    }
}
