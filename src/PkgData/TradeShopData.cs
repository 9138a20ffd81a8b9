namespace PkgData
{
    /// <summary>One row of the trade shop table (Resources/Config/TradeShopData.txt): one shop, by its type.</summary>
    public class TradeShopData
    {
        /// <summary>A PkgCS.SHOP_TYPE_MACRO; the rows go in this order, one tab each.</summary>
        public byte bShopType;
        /// <summary>UTF-8.</summary>
        public byte[] szName;
        /// <summary>The VIP level that opens the shop (0: open to all).</summary>
        public uint dwOpenVipLvl;
        /// <summary>The item a manual refresh may be paid with (0: none) and how many it takes.</summary>
        public ushort wManualRefreshItemID;
        public ushort wManualRefreshItemNum;
        /// <summary>The currency (a PkgCS.MONEY_TYPE_MACRO) a manual refresh is paid with otherwise.</summary>
        public ushort wManualRefreshCurrencyType;
        /// <summary>Its price by the number of manual refreshes done today; the last price holds after.</summary>
        public uint[] adwManualRefreshCurrencyCost = new uint[0];
        /// <summary>Manual refreshes allowed a day (0: the shop has no refresh button).</summary>
        public ushort wManualRefreshCountLimit;
        /// <summary>The times of day (seconds after midnight) at which the goods are renewed, in order.</summary>
        public uint[] adwRefreshTime = new uint[0];
    }
}
