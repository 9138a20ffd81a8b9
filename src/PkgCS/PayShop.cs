namespace PkgCS
{
    /// <summary>How a lottery box is drawn: once, ten times, or once with a gifted ticket.</summary>
    public enum BOX_PURCHASE_TYPE
    {
        BOX_PURCHASE_TYPE_SINGLE = 0,
        BOX_PURCHASE_TYPE_DUPLICATE = 1,
        BOX_PURCHASE_TYPE_TICKET = 2,
    }

    /// <summary>A diamond pack on offer (real money), as the pay info reply lists it.</summary>
    public class DiamondPurchase
    {
        public uint dwID;
        /// <summary>UTF-8.</summary>
        public byte[] szName;
        /// <summary>Diamonds in the pack.</summary>
        public int iNum;
        /// <summary>Price in the platform's currency.</summary>
        public int iPrice;
    }

    /// <summary>Today's state of one pay shop offer (a lottery box, a gold offer, the stamina offer).</summary>
    public class ShopBuyInfo
    {
        public uint dwID;
        /// <summary>Purchases made today.</summary>
        public uint dwUseTimes;
        /// <summary>Purchases allowed today (0: the table's iBuyTimesLimit).</summary>
        public uint dwBuyTimesLimit;
        /// <summary>Free draws left today.</summary>
        public uint dwFreeTimes;
        /// <summary>Server time (seconds) of the next free draw.</summary>
        public ulong ullNextFreeTime;
        /// <summary>Gifted draws (tickets) left.</summary>
        public uint dwGivenCount;
    }

    /// <summary>Asks for today's pay shop state (CSCMDID_SHOP_BUY_CD_TIME_REQ).</summary>
    public class CSShopBuyCDTimeReq
    {
    }

    public class CSShopBuyCDTimeRes
    {
        public int iResult;
        public ShopBuyInfo[] astShopInfo = new ShopBuyInfo[0];
        /// <summary>The diamond packs on offer (may be empty right after an account switch).</summary>
        public DiamondPurchase[] astDiamondPurchase = new DiamondPurchase[0];
    }

    /// <summary>Buys a diamond pack on the server (CS_CMD_BUY_DIAMOND_REQ).</summary>
    public class CSBuyDiamondReq
    {
        public uint dwBuyID;
    }

    public class CSBuyDiamondRes
    {
        public int iResult;
        /// <summary>The diamonds after the purchase.</summary>
        public int iDiamond;
    }

    /// <summary>Buys gold (dwBuyType 2) or stamina (1) with diamonds (CS_CMD_BUY_ITEM_BY_DIAMOND_REQ).</summary>
    public class CSBuyItemByDiamondReq
    {
        public uint dwBuyID;
        public uint dwBuyType;
    }

    public class CSBuyItemByDiamondRes
    {
        public int iResult;
        /// <summary>The diamonds after the purchase.</summary>
        public int iDiamond;
    }

    /// <summary>Draws a lottery box (CSCMDID_SHOPBUYREQ).</summary>
    public class CSBoxPurchaseReq
    {
        public uint dwBoxPurchaseID;
        /// <summary>A LotteryCostType value: paid, free or gifted.</summary>
        public sbyte chBounsAndFreeFlag;
    }

    public class CSBoxPurchaseRes
    {
        public int iResult;
        public CommonRandomReward[] astAwardList = new CommonRandomReward[0];
    }
}
