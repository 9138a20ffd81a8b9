using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The guild shop, where members buy with contribution points (mHelpGongNum), and the guild
/// auction ("backpat"), where they bid on lots: syncs both with the server and tells the screens
/// when they or the points change.
/// </summary>
public class FamilyShopManager : Singleton<FamilyShopManager>
{
    /// <summary>Seconds an automatic re-request waits before it may be sent again.</summary>
    private const ulong AutoRefreshRetrySeconds = 10;

    /// <summary>The player's contribution points.</summary>
    public uint mHelpGongNum;

    /// <summary>How many times the shop and the auction have been synced (0: not yet).</summary>
    public uint mSyncNum;
    public uint mBackpatSyncNum;

    private FamilyShop mFamilyNormalShop = new FamilyShop();

    /// <summary>The guild auction as the last sync gave it.</summary>
    public FamilyShop familyBackpatShop = new FamilyShop();

    public event FamilyManagerVoidEvent SyncNormalShopCompleteEvent;
    public event FamilyManagerVoidEvent FamilyHelpGongChangeHandler;
    public event FamilyManagerVoidEvent SyncBackpatCompliteEvent;
    /// <summary>A purchase in the guild shop went through (the slot is marked sold).</summary>
    public event FamilyManagerVoidEvent BuyCompleteEvent;
    /// <summary>The server says the guild's auction is not open.</summary>
    public event FamilyManagerVoidEvent FamilyBatpatShopNotOpenHandler;

    public static FamilyShopManager Instance
    {
        get { return GetInstance(); }
    }

    public uint GetHelpGongNum()
    {
        return mHelpGongNum;
    }

    /// <summary>Sets the player's contribution points as a server reply gave them and tells the screens.</summary>
    public void SetHelpGongNum(uint helpGong)
    {
        mHelpGongNum = helpGong;
        if (FamilyHelpGongChangeHandler != null)
        {
            FamilyHelpGongChangeHandler();
        }
    }

    /// <summary>The guild shop as the last sync gave it.</summary>
    public FamilyShop GetFamilyNormalShop()
    {
        return mFamilyNormalShop;
    }

    /// <summary>The guild auction as the last sync gave it.</summary>
    public FamilyShop GetBackpatShop()
    {
        return familyBackpatShop;
    }

    /// <summary>
    /// Syncs the guild shop and the player's points; the reply raises SyncNormalShopCompleteEvent
    /// and FamilyHelpGongChangeHandler.
    /// </summary>
    public void RequestData()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_SHOP_DATA_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnShopDataRes);
    }

    /// <summary>
    /// The screen calls this every frame once the shop's restock time has passed: syncs again, at
    /// most once every AutoRefreshRetrySeconds.
    /// </summary>
    public void RequestAutoRefresh()
    {
        if (IsAutoRefreshAllowed(mFamilyNormalShop))
        {
            RequestData();
        }
    }

    /// <summary>As RequestAutoRefresh, for the auction once its bidding or settling deadline has passed.</summary>
    public void RequestAutoRefreshBackPat()
    {
        if (IsAutoRefreshAllowed(familyBackpatShop))
        {
            RequestBackpatData();
        }
    }

    private bool IsAutoRefreshAllowed(FamilyShop shop)
    {
        ulong now = HeartBeat.Instance.CurrentServerLocalSec;
        if (now < shop.AutoRefreshRequestInvalidateTime)
        {
            return false;
        }
        shop.AutoRefreshRequestInvalidateTime = now + AutoRefreshRetrySeconds;
        return true;
    }

    private void OnShopDataRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CS_CMD_FAMILY_SHOP_DATA_RES)
        {
            return;
        }
        CSFamilyShopDataRes res = msg.stBody.stCSFamilyShopDataRes;
        if (res == null)
        {
            return;
        }
        if (res.iResult != 0)
        {
            ShowError(res.iResult);
            return;
        }
        TakeNormalShop(res);
    }

    /// <summary>Keeps the shop a data or restock reply gave, with the points, and tells the screens.</summary>
    private void TakeNormalShop(CSFamilyShopDataRes res)
    {
        FamilyShop shop = new FamilyShop();
        shop.AutoRefreshTime = res.ullAutoRefreshTime;
        shop.currentRefreshCount = res.dwRefreshCount;
        shop.maxRefreshCount = res.dwMaxRefreshCount;
        shop.refreshNeedHelpGong = res.dwRefreshNeedHelpGong;
        for (int i = 0; res.astItem != null && i < res.astItem.Length; i++)
        {
            CSFamilyShopItem slot = res.astItem[i];
            if (slot == null)
            {
                continue;
            }
            BaseShopGoods goods = CreateGoods(slot.dwGoodsType, slot.dwGoodsID, slot.dwGoodsNum);
            if (goods == null)
            {
                continue;
            }
            FamilyShopItem item = new FamilyShopItem();
            item.code = slot.dwCode;
            item.baseShopGoods = goods;
            item.shopItemType = (FamilyShopItemType)slot.bItemType;
            item.cost = slot.dwCost;
            item.isSell = slot.bIsSell != 0;
            item.givePriceType = (byte)Constants.CURRENCY_TYPE.CURRENCY_TYPE_HELP;
            shop.itemList.Add(item);
        }
        mFamilyNormalShop = shop;
        mSyncNum++;
        mHelpGongNum = res.dwHelpGong;
        if (SyncNormalShopCompleteEvent != null)
        {
            SyncNormalShopCompleteEvent();
        }
        if (FamilyHelpGongChangeHandler != null)
        {
            FamilyHelpGongChangeHandler();
        }
    }

    private static BaseShopGoods CreateGoods(uint goodsType, uint id, uint num)
    {
        BaseShopGoods goods = BaseGoodsUtil.CreateBaseGoods((GoodsType)goodsType, id, num) as BaseShopGoods;
        if (goods == null)
        {
            ssLogger.LogError("FamilyShopManager: goods type " + goodsType + " cannot be sold");
        }
        return goods;
    }

    private static void ShowError(int code)
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_OPER_FAILED", code));
    }

    /// <summary>
    /// Buys num of the slot code with contribution points; the reply marks the slot sold, puts the
    /// goods in the bag, sets the points and raises BuyCompleteEvent.
    /// </summary>
    public void RequestBuyBaseGoods(ulong code, uint num)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_SHOP_BUY_REQ);
        CSFamilyShopBuyReq req = msg.stBody.stCSFamilyShopBuyReq;
        req.ullCode = code;
        req.dwNum = num;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            OnBuyRes(result, res, req);
        });
    }

    private void OnBuyRes(CSMsgResult result, CSPKG msg, CSFamilyShopBuyReq req)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CS_CMD_FAMILY_SHOP_BUY_RES
            || msg.stBody.stCSFamilyShopBuyRes == null)
        {
            return;
        }
        CSFamilyShopBuyRes res = msg.stBody.stCSFamilyShopBuyRes;
        if (res.iResult != 0)
        {
            ShowError(res.iResult);
            return;
        }
        FamilyShopItem bought = null;
        for (int i = 0; i < mFamilyNormalShop.itemList.Count; i++)
        {
            if (mFamilyNormalShop.itemList[i].code == req.ullCode)
            {
                bought = mFamilyNormalShop.itemList[i];
                bought.isSell = true;
            }
        }
        if (res.stItem != null)
        {
            if (bought != null && bought.baseShopGoods != null && bought.baseShopGoods.goodsType == BaseGoods.GoodsType.EQUIPMENT)
            {
                MonoSingleton<BackpackManager>.GetInstance().AddEquipment(res.stItem);
            }
            else
            {
                MonoSingleton<BackpackManager>.GetInstance().AddBaseItem(res.stItem);
            }
        }
        SetHelpGongNum(res.dwHelpGong);
        if (BuyCompleteEvent != null)
        {
            BuyCompleteEvent();
        }
    }

    /// <summary>Restocks the guild shop by hand; the reply brings the new slots as a sync does.</summary>
    public void RequestRefresh(FAMILY_SHOP_REFRESH_TYPE_MACRO refreshType)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_SHOP_REFRESH_REQ);
        msg.stBody.stCSFamilyShopRefreshReq.bRefreshType = (byte)refreshType;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            if (result != CSMsgResult.Success || res == null || res.stHead.dwCmd != (uint)CSCMDID.CS_CMD_FAMILY_SHOP_REFRESH_RES
                || res.stBody.stCSFamilyShopRefreshRes == null)
            {
                return;
            }
            CSFamilyShopRefreshRes body = res.stBody.stCSFamilyShopRefreshRes;
            if (body.iResult != 0)
            {
                ShowError(body.iResult);
                return;
            }
            if (body.stShop != null)
            {
                TakeNormalShop(body.stShop);
            }
        });
    }

    /// <summary>
    /// Syncs the guild auction; the reply raises SyncBackpatCompliteEvent, or
    /// FamilyBatpatShopNotOpenHandler when the guild's auction is not open.
    /// </summary>
    public void RequestBackpatData()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_BACKPAT_DATA_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnBackpatDataRes);
    }

    private void OnBackpatDataRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CS_CMD_FAMILY_BACKPAT_DATA_RES
            || msg.stBody.stCSFamilyBackpatDataRes == null)
        {
            return;
        }
        CSFamilyBackpatDataRes res = msg.stBody.stCSFamilyBackpatDataRes;
        if (res.iResult != 0)
        {
            ShowError(res.iResult);
            return;
        }
        if (res.bIsOpen == 0)
        {
            if (FamilyBatpatShopNotOpenHandler != null)
            {
                FamilyBatpatShopNotOpenHandler();
            }
            return;
        }
        FamilyShop shop = new FamilyShop();
        shop.backPatState = res.bState;
        shop.backPatEndTime = res.ullEndTime;
        shop.backPatAccountTime = res.ullAccountTime;
        shop.AutoRefreshRequestInvalidateTime = familyBackpatShop.AutoRefreshRequestInvalidateTime;
        for (int i = 0; res.astItem != null && i < res.astItem.Length; i++)
        {
            CSFamilyBackpatItem lot = res.astItem[i];
            if (lot == null)
            {
                continue;
            }
            BaseShopGoods goods = CreateGoods(lot.dwGoodsType, lot.dwGoodsID, lot.dwGoodsNum);
            if (goods == null)
            {
                continue;
            }
            FamilyShopItem item = new FamilyShopItem();
            item.code = lot.ullCode;
            item.baseShopGoods = goods;
            item.cost = lot.dwCost;
            item.basePrice = lot.dwBasePrice;
            item.givePriceType = lot.bGivePriceType;
            item.patNums = lot.dwPatNums;
            item.priceCoe = lot.dwPriceCoe;
            item.priceNum = lot.dwPriceNum;
            item.isBackpat = lot.bIsBackpat != 0;
            item.myBackpatPrice = lot.dwMyPrice;
            item.isSell = lot.bIsSell != 0;
            shop.itemList.Add(item);
        }
        familyBackpatShop = shop;
        mBackpatSyncNum++;
        SetHelpGongNum(res.dwHelpGong);
        if (SyncBackpatCompliteEvent != null)
        {
            SyncBackpatCompliteEvent();
        }
    }

    /// <summary>
    /// Bids price for num of the lot code; the reply records the bid on the lot, sets what is left
    /// of the currency (diamonds or points) and raises SyncBackpatCompliteEvent.
    /// </summary>
    public void RequestBackPat(ulong code, uint num, uint price)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_BACKPAT_REQ);
        CSFamilyBackpatReq req = msg.stBody.stCSFamilyBackpatReq;
        req.ullCode = code;
        req.dwNum = num;
        req.dwPrice = price;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            OnBackPatRes(result, res, req);
        });
    }

    private void OnBackPatRes(CSMsgResult result, CSPKG msg, CSFamilyBackpatReq req)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CS_CMD_FAMILY_BACKPAT_RES
            || msg.stBody.stCSFamilyBackpatRes == null)
        {
            return;
        }
        CSFamilyBackpatRes res = msg.stBody.stCSFamilyBackpatRes;
        if (res.iResult != 0)
        {
            ShowError(res.iResult);
            return;
        }
        for (int i = 0; i < familyBackpatShop.itemList.Count; i++)
        {
            FamilyShopItem lot = familyBackpatShop.itemList[i];
            if (lot.code != req.ullCode)
            {
                continue;
            }
            if (!lot.isBackpat)
            {
                lot.patNums++;
            }
            lot.isBackpat = true;
            lot.myBackpatPrice = res.dwPrice;
            if (lot.givePriceType == (byte)Constants.CURRENCY_TYPE.CURRENCY_TYPE_DIAMOND)
            {
                MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond = (int)res.dwCurrencyLeft;
            }
            else
            {
                SetHelpGongNum(res.dwCurrencyLeft);
            }
        }
        if (SyncBackpatCompliteEvent != null)
        {
            SyncBackpatCompliteEvent();
        }
    }
}
