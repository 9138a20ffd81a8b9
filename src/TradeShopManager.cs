using System;
using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The trade shops: their goods as the server last gave them, buying, refreshing the goods (by hand
/// or when the renewal time has come), and selling backpack items to the shop.
/// </summary>
public class TradeShopManager : Singleton<TradeShopManager>
{
    public delegate void SyncCompleteDelegate(SHOP_TYPE_MACRO shopType);

    /// <summary>Raised for each shop whose goods arrived (a full sync, a renewal or a manual refresh).</summary>
    public event SyncCompleteDelegate SyncCompleteEvent;

    /// <summary>Raised when a purchase succeeded (the goods are in the backpack, the price paid).</summary>
    public event Action BuyCompleteEvent;

    /// <summary>Whether the goods of all shops have arrived at least once.</summary>
    public bool isSync;

    /// <summary>The shop the trade shop screen opens on next (then back to the regular shop).</summary>
    public SHOP_TYPE_MACRO fastGoShop = SHOP_TYPE_MACRO.SHOP_TYPE_NORMAL;

    private const ulong SecondsOfDay = 86400;

    private Dictionary<SHOP_TYPE_MACRO, TradeShop> mShops = new Dictionary<SHOP_TYPE_MACRO, TradeShop>();

    /// <summary>The day (server local days since 1970) of the last full sync.</summary>
    private ulong mSyncDay;

    /// <summary>Shops whose renewal was asked for and not answered yet.</summary>
    private List<SHOP_TYPE_MACRO> mAutoRefreshing = new List<SHOP_TYPE_MACRO>();

    /// <summary>The shop as the server last gave it, or null before.</summary>
    public TradeShop GetTradeShop(SHOP_TYPE_MACRO type)
    {
        TradeShop shop;
        return mShops.TryGetValue(type, out shop) ? shop : null;
    }

    /// <summary>
    /// False when the day changed since the last full sync: today's manual refresh counts start
    /// again from 0 (and the caller should sync again).
    /// </summary>
    public bool CheckDayValidate()
    {
        ulong today = HeartBeat.Instance.CurrentServerLocalSec / SecondsOfDay;
        if (!isSync || today == mSyncDay)
        {
            return true;
        }
        mSyncDay = today;
        foreach (TradeShop shop in mShops.Values)
        {
            shop.manualRefreshCount = 0;
        }
        return false;
    }

    /// <summary>Items a manual refresh of the shop takes when paid with the refresh item.</summary>
    public uint GetManualRefreshItemCost(TradeShop shop)
    {
        if (shop == null || shop.data == null)
        {
            return 0;
        }
        return shop.data.wManualRefreshItemNum;
    }

    /// <summary>
    /// The price of the next manual refresh in the shop's currency: by today's refresh count, with
    /// a running activity's price change applied.
    /// </summary>
    public uint GetManualRefreshCurrencyCost(TradeShop shop)
    {
        if (shop == null || shop.data == null || shop.data.adwManualRefreshCurrencyCost.Length == 0)
        {
            return 0;
        }
        uint[] costs = shop.data.adwManualRefreshCurrencyCost;
        uint cost = costs[Math.Min((int)shop.manualRefreshCount, costs.Length - 1)];
        uint revise = 0;
        ActivityPlusManager plus = MonoSingleton<ActivityPlusManager>.GetInstance();
        if (plus.GetShopFreshCostRevise((uint)shop.type, ref revise) && plus.base_revise_value != 0)
        {
            cost = (uint)((ulong)cost * revise / plus.base_revise_value);
        }
        return cost;
    }

    /// <summary>Asks for the goods of every shop.</summary>
    public void RequestData()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TRADE_SHOP_DATA_REQ);
        msg.stBody.stCSTradeShopDataReq.bShopType = 0;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnDataRes);
    }

    /// <summary>
    /// When the shop's renewal time has come since its goods were given, asks for its new goods and
    /// returns true (also while that answer is awaited); otherwise returns false.
    /// </summary>
    public bool RequestAutoRefresh(SHOP_TYPE_MACRO type)
    {
        TradeShop shop = GetTradeShop(type);
        if (shop == null)
        {
            return false;
        }
        ulong lastRefresh = Singleton<TradeShopDataManager>.GetInstance().GetLastRefreshTime(type);
        if (lastRefresh == 0 || shop.lastRefreshTime >= lastRefresh)
        {
            return false;
        }
        if (mAutoRefreshing.Contains(type))
        {
            return true;
        }
        mAutoRefreshing.Add(type);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TRADE_SHOP_DATA_REQ);
        msg.stBody.stCSTradeShopDataReq.bShopType = (byte)type;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            mAutoRefreshing.Remove(type);
            OnDataRes(result, res);
            TradeShop renewed = GetTradeShop(type);
            if (renewed != null && renewed.lastRefreshTime < lastRefresh)
            {
                // The renewal asked for is done, whatever time the server gave, so it is not asked again.
                renewed.lastRefreshTime = lastRefresh;
            }
        });
        return true;
    }

    private void OnDataRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CSCMD_TRADE_SHOP_DATA_RES
            || msg.stBody.stCSTradeShopDataRes == null)
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
            return;
        }
        CSTradeShopDataRes res = msg.stBody.stCSTradeShopDataRes;
        if (res.iResult != 0)
        {
            ShowError(res.iResult);
            return;
        }
        List<SHOP_TYPE_MACRO> synced = new List<SHOP_TYPE_MACRO>();
        for (int i = 0; i < res.astShop.Length; i++)
        {
            TradeShop shop = TakeShop(res.astShop[i]);
            if (shop != null)
            {
                synced.Add(shop.type);
            }
        }
        if (!isSync)
        {
            isSync = true;
            mSyncDay = HeartBeat.Instance.CurrentServerLocalSec / SecondsOfDay;
        }
        for (int i = 0; i < synced.Count; i++)
        {
            if (SyncCompleteEvent != null)
            {
                SyncCompleteEvent(synced[i]);
            }
        }
    }

    /// <summary>Keeps the shop the server gave (replacing the one known); null for an empty entry.</summary>
    private TradeShop TakeShop(CSTradeShopInfo info)
    {
        if (info == null)
        {
            return null;
        }
        TradeShop shop = new TradeShop();
        shop.type = (SHOP_TYPE_MACRO)info.bShopType;
        shop.data = Singleton<TradeShopDataManager>.GetInstance().GetTradeShopData(shop.type);
        shop.disappearTime = info.ullDisappearTime;
        shop.lastRefreshTime = info.ullLastRefreshTime;
        shop.manualRefreshCount = info.dwManualRefreshCount;
        for (int i = 0; info.astGoods != null && i < info.astGoods.Length; i++)
        {
            CSTradeShopGoods goods = info.astGoods[i];
            if (goods == null)
            {
                continue;
            }
            TradeShopItem item = new TradeShopItem();
            item.code = goods.ullCode;
            if (goods.bGoodsType == (byte)BaseGoods.GoodsType.EQUIPMENT)
            {
                item.baseShopGoods = new Equipment(goods.dwGoodsID, goods.dwNum);
            }
            else
            {
                item.baseShopGoods = new BaseItem(goods.dwGoodsID, goods.dwNum);
            }
            item.cost = goods.dwCost;
            item.currencyType = (MONEY_TYPE_MACRO)goods.bCurrencyType;
            item.isSell = goods.bIsSell != 0;
            item.discount = goods.dwDiscount > 0 && goods.dwDiscount < 100 ? goods.dwDiscount / 100f : 1f;
            shop.itemList.Add(item);
        }
        MonoSingleton<ActivityPlusManager>.GetInstance().SetShopFreshCostRevise(info.bShopType, info.dwRefreshCostRevise, info.ullReviseEndTime);
        mShops[shop.type] = shop;
        return shop;
    }

    /// <summary>Buys the offer code of the shop at the price and currency shown.</summary>
    public void RequestBuyBaseGoods(SHOP_TYPE_MACRO shopType, MONEY_TYPE_MACRO currencyType, uint cost, ulong code)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TRADE_SHOP_BUY_REQ);
        CSTradeShopBuyReq req = msg.stBody.stCSTradeShopBuyReq;
        req.bShopType = (byte)shopType;
        req.ullCode = code;
        req.bCurrencyType = (byte)currencyType;
        req.dwCost = cost;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            OnBuyRes(result, res, req);
        });
    }

    private void OnBuyRes(CSMsgResult result, CSPKG msg, CSTradeShopBuyReq req)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CSCMD_TRADE_SHOP_BUY_RES
            || msg.stBody.stCSTradeShopBuyRes == null)
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
            return;
        }
        CSTradeShopBuyRes res = msg.stBody.stCSTradeShopBuyRes;
        if (res.iResult != 0)
        {
            ShowError(res.iResult);
            return;
        }
        TradeShopItem bought = null;
        TradeShop shop = GetTradeShop((SHOP_TYPE_MACRO)req.bShopType);
        for (int i = 0; shop != null && i < shop.itemList.Count; i++)
        {
            if (shop.itemList[i].code == req.ullCode)
            {
                bought = shop.itemList[i];
                bought.isSell = true;
            }
        }
        SetCurrency((MONEY_TYPE_MACRO)req.bCurrencyType, res.dwCurrencyLeft);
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
        if (BuyCompleteEvent != null)
        {
            BuyCompleteEvent();
        }
    }

    /// <summary>Renews the goods of the shop by hand, paid with its refresh item or its currency.</summary>
    public void RequestRefresh(SHOP_TYPE_MACRO type, SHOP_REFRESH_TYPE_MACRO refreshType)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TRADE_SHOP_REFRESH_REQ);
        CSTradeShopRefreshReq req = msg.stBody.stCSTradeShopRefreshReq;
        req.bShopType = (byte)type;
        req.bRefreshType = (byte)refreshType;
        TradeShop shop = GetTradeShop(type);
        uint itemCost = GetManualRefreshItemCost(shop);
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            OnRefreshRes(result, res, req, shop, itemCost);
        });
    }

    private void OnRefreshRes(CSMsgResult result, CSPKG msg, CSTradeShopRefreshReq req, TradeShop oldShop, uint itemCost)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CSCMD_TRADE_SHOP_REFRESH_RES
            || msg.stBody.stCSTradeShopRefreshRes == null)
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
            return;
        }
        CSTradeShopRefreshRes res = msg.stBody.stCSTradeShopRefreshRes;
        if (res.iResult != 0)
        {
            ShowError(res.iResult);
            return;
        }
        if (req.bRefreshType == (byte)SHOP_REFRESH_TYPE_MACRO.SHOP_REFRESH_TYPE_ITEM)
        {
            if (oldShop != null && oldShop.data != null)
            {
                MonoSingleton<BackpackManager>.GetInstance().RemoveBaseItem(oldShop.data.wManualRefreshItemID, itemCost);
            }
        }
        else if (oldShop != null && oldShop.data != null)
        {
            SetCurrency((MONEY_TYPE_MACRO)oldShop.data.wManualRefreshCurrencyType, res.dwCurrencyLeft);
        }
        TradeShop shop = TakeShop(res.stShop);
        if (shop != null && SyncCompleteEvent != null)
        {
            SyncCompleteEvent(shop.type);
        }
    }

    /// <summary>Sets the leader's balance of the currency as the server gave it.</summary>
    private void SetCurrency(MONEY_TYPE_MACRO type, uint left)
    {
        LeaderCharacterManager leader = MonoSingleton<LeaderCharacterManager>.GetInstance();
        switch (type)
        {
            case MONEY_TYPE_MACRO.MONEY_TYPE_MONEY:
                leader.mMoney = (int)left;
                break;
            case MONEY_TYPE_MACRO.MONEY_TYPE_DIAMOND:
                leader.mDiamond = (int)left;
                break;
            case MONEY_TYPE_MACRO.MONEY_TYPE_RONGYU:
                leader.mReputation = left;
                break;
            case MONEY_TYPE_MACRO.MONEY_TYPE_KUNGFU:
                leader.mKungFuCoin = left;
                break;
        }
    }

    /// <summary>Tells the player a shop request was refused.</summary>
    private void ShowError(int code)
    {
        if (NetworkMsgHandler.CheckAccountBlocked(code))
        {
            return;
        }
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("TradeShopError", code));
    }

    /// <summary>Raised when a sale succeeded (the sold items have left the backpack).</summary>
    public event Action SellCompleteEvent;

    /// <summary>Raised with the server's error code when a sale failed.</summary>
    public event Action<int> SellErrorEvent;

    /// <summary>Sells the items (id and count each) with CSCMD_SELL_ITEM_REQ.</summary>
    public void RequestSellBaseItem(ListView<BaseItem> items)
    {
        if (items == null || items.Count == 0)
        {
            return;
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_SELL_ITEM_REQ);
        CSSellItemReq req = msg.stBody.stCSSellItemReq;
        req.dwNum = (uint)items.Count;
        req.astItemList = new Item[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            req.astItemList[i] = new Item();
            req.astItemList[i].dwId = items[i].id;
            req.astItemList[i].dwNum = items[i].num;
        }
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            OnSellBaseItemRes(result, res, req);
        });
    }

    private void OnSellBaseItemRes(CSMsgResult result, CSPKG msg, CSSellItemReq req)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSSellItemRes == null)
        {
            return;
        }
        int code = msg.stBody.stCSSellItemRes.iResult;
        if (code != 0)
        {
            if (SellErrorEvent != null)
            {
                SellErrorEvent(code);
            }
            return;
        }
        for (int i = 0; i < req.astItemList.Length; i++)
        {
            MonoSingleton<BackpackManager>.GetInstance().RemoveBaseItem(req.astItemList[i].dwId, req.astItemList[i].dwNum);
        }
        if (SellCompleteEvent != null)
        {
            SellCompleteEvent();
        }
    }
}
