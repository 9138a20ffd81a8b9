namespace PkgCS
{
    /// <summary>The currency a trade shop item is paid with (the shop's currency icons start at MONEY_TYPE_MONEY).</summary>
    public enum MONEY_TYPE_MACRO
    {
        MONEY_TYPE_MONEY = 1,
        MONEY_TYPE_DIAMOND = 2,
        /// <summary>Reputation (prestige).</summary>
        MONEY_TYPE_RONGYU = 3,
        /// <summary>Kung-fu coins.</summary>
        MONEY_TYPE_KUNGFU = 4,
    }

    /// <summary>The trade shops; tab i of the trade shop screen is type i + 1.</summary>
    public enum SHOP_TYPE_MACRO
    {
        SHOP_TYPE_NORMAL = 1,
        /// <summary>The time-limited activity shop (black market).</summary>
        SHOP_TYPE_ACTIVITY = 2,
        /// <summary>Unlocked by a dungeon.</summary>
        SHOP_TYPE_SECRET = 3,
    }

    /// <summary>How a manual refresh of a trade shop is paid: with the shop's refresh item or its currency.</summary>
    public enum SHOP_REFRESH_TYPE_MACRO
    {
        SHOP_REFRESH_TYPE_ITEM = 1,
        SHOP_REFRESH_TYPE_MONEY = 2,
    }

    /// <summary>One offer of a trade shop as the server gives it.</summary>
    public class CSTradeShopGoods
    {
        /// <summary>The offer's id, sent back to buy it.</summary>
        public ulong ullCode;
        /// <summary>A GoodsType: item or equipment.</summary>
        public byte bGoodsType;
        public uint dwGoodsID;
        public uint dwNum;
        public uint dwCost;
        /// <summary>A MONEY_TYPE_MACRO.</summary>
        public byte bCurrencyType;
        /// <summary>1: already bought.</summary>
        public byte bIsSell;
        /// <summary>Price factor in percent (80: 20% off; 0 or 100: no sale).</summary>
        public uint dwDiscount;
    }

    /// <summary>One trade shop's goods and today's state.</summary>
    public class CSTradeShopInfo
    {
        /// <summary>A SHOP_TYPE_MACRO.</summary>
        public byte bShopType;
        /// <summary>Server time (seconds) at which the shop closes (the activity shop); 0: never.</summary>
        public ulong ullDisappearTime;
        /// <summary>Server local time (seconds) of the last refresh of the goods.</summary>
        public ulong ullLastRefreshTime;
        /// <summary>Manual refreshes done today.</summary>
        public uint dwManualRefreshCount;
        /// <summary>An activity's change of the manual refresh price (of 100; 0: none) and its end (server seconds).</summary>
        public uint dwRefreshCostRevise;
        public ulong ullReviseEndTime;
        public CSTradeShopGoods[] astGoods = new CSTradeShopGoods[0];
    }

    /// <summary>Asks for the goods of one trade shop, or of all (bShopType 0) (CSCMD_TRADE_SHOP_DATA_REQ).</summary>
    public class CSTradeShopDataReq
    {
        public byte bShopType;
    }

    public class CSTradeShopDataRes
    {
        public int iResult;
        public CSTradeShopInfo[] astShop = new CSTradeShopInfo[0];
    }

    /// <summary>Buys one offer (CSCMD_TRADE_SHOP_BUY_REQ).</summary>
    public class CSTradeShopBuyReq
    {
        public byte bShopType;
        public ulong ullCode;
        /// <summary>The price and currency the player saw.</summary>
        public byte bCurrencyType;
        public uint dwCost;
    }

    public class CSTradeShopBuyRes
    {
        public int iResult;
        public ulong ullCode;
        /// <summary>The balance of the currency paid, after the purchase.</summary>
        public uint dwCurrencyLeft;
        /// <summary>The goods bought.</summary>
        public Item stItem;
    }

    /// <summary>Refreshes the goods of a trade shop by hand (CSCMD_TRADE_SHOP_REFRESH_REQ).</summary>
    public class CSTradeShopRefreshReq
    {
        public byte bShopType;
        /// <summary>A SHOP_REFRESH_TYPE_MACRO.</summary>
        public byte bRefreshType;
    }

    public class CSTradeShopRefreshRes
    {
        public int iResult;
        /// <summary>The shop with its new goods.</summary>
        public CSTradeShopInfo stShop;
        /// <summary>For a refresh paid with currency: the balance left.</summary>
        public uint dwCurrencyLeft;
    }
}
