namespace PkgCS
{
    /// <summary>CS_CMD_FAMILY_SHOP_BUY_REQ: buys dwNum of the guild shop slot ullCode with contribution points.</summary>
    public class CSFamilyShopBuyReq
    {
        public ulong ullCode;
        public uint dwNum;
    }

    /// <summary>CS_CMD_FAMILY_SHOP_BUY_RES: 0 or an error code, the points left and the goods bought.</summary>
    public class CSFamilyShopBuyRes
    {
        public int iResult;
        public ulong ullCode;
        public uint dwHelpGong;
        public Item stItem;
    }

    /// <summary>CS_CMD_FAMILY_SHOP_REFRESH_REQ: restocks the guild shop by hand (a FAMILY_SHOP_REFRESH_TYPE_MACRO).</summary>
    public class CSFamilyShopRefreshReq
    {
        public byte bRefreshType;
    }

    /// <summary>CS_CMD_FAMILY_SHOP_REFRESH_RES: 0 or an error code, and the restocked shop (with the points left).</summary>
    public class CSFamilyShopRefreshRes
    {
        public int iResult;
        public CSFamilyShopDataRes stShop;
    }

    /// <summary>CS_CMD_FAMILY_BACKPAT_DATA_REQ: the guild auction's lots.</summary>
    public class CSFamilyBackpatDataReq
    {
    }

    /// <summary>
    /// CS_CMD_FAMILY_BACKPAT_DATA_RES: 0 or an error code; whether the guild's auction is open, its
    /// stage (Constants.FAMILY_BACKPAT_STATE), when bidding opens and when it is settled (seconds
    /// since 1970), the player's contribution points and the lots.
    /// </summary>
    public class CSFamilyBackpatDataRes
    {
        public int iResult;
        public byte bIsOpen;
        public byte bState;
        public ulong ullEndTime;
        public ulong ullAccountTime;
        public uint dwHelpGong;
        public CSFamilyBackpatItem[] astItem = new CSFamilyBackpatItem[0];
    }

    /// <summary>
    /// An auction lot: goods (a GoodsType, id, count), current and base price, the currency
    /// (Constants.CURRENCY_TYPE), bid count, price coefficient (1/10000) and its count, the player's
    /// bid (bIsBackpat, dwMyPrice), sold or not.
    /// </summary>
    public class CSFamilyBackpatItem
    {
        public ulong ullCode;
        public uint dwGoodsType;
        public uint dwGoodsID;
        public uint dwGoodsNum;
        public uint dwCost;
        public uint dwBasePrice;
        public byte bGivePriceType;
        public uint dwPatNums;
        public uint dwPriceCoe;
        public uint dwPriceNum;
        public byte bIsBackpat;
        public uint dwMyPrice;
        public byte bIsSell;
    }

    /// <summary>CS_CMD_FAMILY_BACKPAT_REQ: bids dwPrice for dwNum of the lot ullCode.</summary>
    public class CSFamilyBackpatReq
    {
        public ulong ullCode;
        public uint dwNum;
        public uint dwPrice;
    }

    /// <summary>CS_CMD_FAMILY_BACKPAT_RES: 0 or an error code, the lot, and what is left of the currency bid.</summary>
    public class CSFamilyBackpatRes
    {
        public int iResult;
        public ulong ullCode;
        public uint dwPrice;
        public uint dwCurrencyLeft;
    }

    /// <summary>CS_CMD_FAMILY_TASK_OBJ_EXCHANGE_REQ: hands in dwNum of the item dwItemID for the guild's tasks.</summary>
    public class CSFamilyTaskObjExchangeReq
    {
        public uint dwItemID;
        public uint dwNum;
    }

    /// <summary>
    /// CS_CMD_FAMILY_TASK_OBJ_EXCHANGE_RES: 0 or an error code, the player's contribution points
    /// after the hand-in, and how many of the item the player has handed in today.
    /// </summary>
    public class CSFamilyTaskObjExchangeRes
    {
        public int iResult;
        public uint dwHelpGong;
        public uint dwPutOnNum;
    }
}
