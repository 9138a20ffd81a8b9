using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The pay shop: its offers (Resources/Config/ShopItem: the lottery boxes, gold and stamina for
/// diamonds), the diamond packs the server lists, and today's state of each offer (purchases made,
/// free and gifted draws left) as the server last told it.
/// </summary>
public class PayShopDataManager : Singleton<PayShopDataManager>
{
    public delegate void PayInfoResponseDelegate();
    public delegate void PayInfoResponseResDelegate(CSShopBuyCDTimeRes res);

    /// <summary>Raised after a pay info reply was taken in.</summary>
    public event PayInfoResponseDelegate PayInfoResponseEvent;

    /// <summary>Raised with the pay info reply itself, before PayInfoResponseEvent.</summary>
    public event PayInfoResponseResDelegate PayInfoResponseEventRes;

    private const string ShopItemPath = "Config/ShopItem";

    /// <summary>The diamond packs on offer, as the last pay info reply listed them.</summary>
    public ListView<DiamondPurchase> diamondShopItemList = new ListView<DiamondPurchase>();

    /// <summary>The gold offers (gold bought with diamonds), in table order.</summary>
    public ListView<ShopItem> moneyShopItemList = new ListView<ShopItem>();

    /// <summary>The stamina offer (null when the table has none).</summary>
    public ShopItem heartShopItem;

    private ListView<ShopItem> mShopItemList = new ListView<ShopItem>();

    /// <summary>Today's state of each offer, by offer id.</summary>
    private Dictionary<uint, ShopBuyInfo> mBuyInfo = new Dictionary<uint, ShopBuyInfo>();

    public override void Init()
    {
        mShopItemList.AddRange(ConfTable.Load<ShopItem>(ShopItemPath));
        for (int i = 0; i < mShopItemList.Count; i++)
        {
            ShopItem item = mShopItemList[i];
            if (item.iType == (int)DungeonAwardType.DUNGENO_AWARD_TYPE_MONEY)
            {
                moneyShopItemList.Add(item);
            }
            else if (item.iType == (int)DungeonAwardType.DUNGENO_AWARD_TYPE_HP && heartShopItem == null)
            {
                heartShopItem = item;
            }
        }
    }

    /// <summary>The offer of that id, or null.</summary>
    public ShopItem GetShopItem(uint id)
    {
        for (int i = 0; i < mShopItemList.Count; i++)
        {
            if (mShopItemList[i].dwID == id)
            {
                return mShopItemList[i];
            }
        }
        return null;
    }

    /// <summary>The first offer of that kind (e.g. the gold or the silver box), or null.</summary>
    public ShopItem GetShopItem(DungeonAwardType type)
    {
        for (int i = 0; i < mShopItemList.Count; i++)
        {
            if (mShopItemList[i].iType == (int)type)
            {
                return mShopItemList[i];
            }
        }
        return null;
    }

    /// <summary>The diamond pack of that id, or null.</summary>
    public DiamondPurchase GetDiamondItem(uint id)
    {
        for (int i = 0; i < diamondShopItemList.Count; i++)
        {
            if (diamondShopItemList[i] != null && diamondShopItemList[i].dwID == id)
            {
                return diamondShopItemList[i];
            }
        }
        return null;
    }

    /// <summary>Purchases of the offer allowed today: the server's figure when it gave one, else the table's.</summary>
    public uint GetShopItemBuyTimesLimit(ShopItem item)
    {
        if (item == null)
        {
            return 0;
        }
        ShopBuyInfo info = GetInfo(item.dwID);
        if (info != null && info.dwBuyTimesLimit != 0)
        {
            return info.dwBuyTimesLimit;
        }
        return item.iBuyTimesLimit > 0 ? (uint)item.iBuyTimesLimit : 0;
    }

    /// <summary>Purchases of the offer made today.</summary>
    public uint GetBuyUseTime(uint id)
    {
        ShopBuyInfo info = GetInfo(id);
        return info == null ? 0 : info.dwUseTimes;
    }

    /// <summary>Takes one purchase off what is left today (a purchase succeeded).</summary>
    public void SubBuyTime(uint id)
    {
        GetOrAddInfo(id).dwUseTimes++;
    }

    /// <summary>Gifted draws (tickets) of the box left.</summary>
    public uint GetGivenCount(uint id)
    {
        ShopBuyInfo info = GetInfo(id);
        return info == null ? 0 : info.dwGivenCount;
    }

    public void AddGivenCount(uint id, uint count)
    {
        GetOrAddInfo(id).dwGivenCount += count;
    }

    /// <summary>Takes one gifted draw off (a gifted draw was used); never below 0.</summary>
    public void SubGivenCount(uint id)
    {
        ShopBuyInfo info = GetInfo(id);
        if (info != null && info.dwGivenCount > 0)
        {
            info.dwGivenCount--;
        }
    }

    /// <summary>Takes one free draw off today's (a free draw was used); never below 0.</summary>
    public void SubFreeTime(uint id)
    {
        ShopBuyInfo info = GetInfo(id);
        if (info != null && info.dwFreeTimes > 0)
        {
            info.dwFreeTimes--;
        }
    }

    /// <summary>The price of ten draws of the box.</summary>
    public uint GetDuplicateCost(ShopItem item)
    {
        if (item == null)
        {
            return 0;
        }
        int cost = item.iDuplicateCostValue > 0 ? item.iDuplicateCostValue : item.iCostValue * 10;
        return cost > 0 ? (uint)cost : 0;
    }

    /// <summary>
    /// The price of ten draws; isDiscount tells whether it is below ten single draws, and
    /// discountTip then says by how much (e.g. 9 tenths of the price).
    /// </summary>
    public uint GetDuplicateCostEx(ShopItem item, ref bool isDiscount, ref string discountTip)
    {
        uint cost = GetDuplicateCost(item);
        isDiscount = false;
        if (item == null || item.iCostValue <= 0)
        {
            return cost;
        }
        uint full = (uint)item.iCostValue * 10;
        if (cost < full)
        {
            isDiscount = true;
            discountTip = Localization.instance.Get("LotteryDiscount", (10f * cost / full).ToString("0.#"));
        }
        return cost;
    }

    /// <summary>What a draw of the box costs: one draw, ten draws, or nothing with a gifted ticket.</summary>
    public uint GetLotteryCost(ShopItem item, BOX_PURCHASE_TYPE type)
    {
        if (item == null)
        {
            return 0;
        }
        switch (type)
        {
            case BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_SINGLE:
                return item.iCostValue > 0 ? (uint)item.iCostValue : 0;
            case BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_DUPLICATE:
                return GetDuplicateCost(item);
            default:
                return 0;
        }
    }

    /// <summary>Forgets today's state, so nothing stale is shown until the next reply.</summary>
    public void InvalidatePayInfo()
    {
        mBuyInfo.Clear();
    }

    /// <summary>Asks the server for today's state of the pay shop; the reply raises the events.</summary>
    public void RequsetPayInfo()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMDID_SHOP_BUY_CD_TIME_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponsePayInfo);
    }

    private void ResponsePayInfo(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CSCMDID_SHOP_BUY_CD_TIME_RES)
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
            return;
        }
        CSShopBuyCDTimeRes res = msg.stBody.stCSShopBuyCDTimeRes;
        if (res == null || res.iResult != 0)
        {
            ssLogger.LogError("pay info failed: " + (res == null ? "no body" : res.iResult.ToString()));
            return;
        }

        mBuyInfo.Clear();
        for (int i = 0; res.astShopInfo != null && i < res.astShopInfo.Length; i++)
        {
            if (res.astShopInfo[i] != null)
            {
                mBuyInfo[res.astShopInfo[i].dwID] = res.astShopInfo[i];
            }
        }
        diamondShopItemList.Clear();
        for (int i = 0; res.astDiamondPurchase != null && i < res.astDiamondPurchase.Length; i++)
        {
            diamondShopItemList.Add(res.astDiamondPurchase[i]);
        }

        if (PayInfoResponseEventRes != null)
        {
            PayInfoResponseEventRes(res);
        }
        if (PayInfoResponseEvent != null)
        {
            PayInfoResponseEvent();
        }
    }

    private ShopBuyInfo GetInfo(uint id)
    {
        ShopBuyInfo info;
        return mBuyInfo.TryGetValue(id, out info) ? info : null;
    }

    private ShopBuyInfo GetOrAddInfo(uint id)
    {
        ShopBuyInfo info = GetInfo(id);
        if (info == null)
        {
            info = new ShopBuyInfo();
            info.dwID = id;
            mBuyInfo[id] = info;
        }
        return info;
    }
}
