namespace PkgCS
{
    /// <summary>CS_ITEM_CFG_REQ: the avatar items on sale now.</summary>
    public class CSItemCfgReq
    {
    }

    /// <summary>CS_ITEM_CFG_RES: 0 and the sale state of each avatar item, or an error code.</summary>
    public class CSItemCfgRes
    {
        public int iResult;
        public CSAvatarItemCfg[] astItem = new CSAvatarItemCfg[0];
    }

    public class CSAvatarItemCfg
    {
        public uint dwItemID;
        /// <summary>How the avatar shop offers it (an AvatarItemData.SellType).</summary>
        public byte bShowInShop;
    }

    /// <summary>CSCMD_DUNGEON_AREA_INFO_REQ: the role's progress in the dungeons.</summary>
    public class CSDungeonAreaInfoReq
    {
    }

    /// <summary>CSCMD_DUNGEON_AREA_INFO_RES: 0 and the stars won in each dungeon cleared, or an error code.</summary>
    public class CSDungeonAreaInfoRes
    {
        public int iResult;
        public CSDungeonStar[] astDungeon = new CSDungeonStar[0];
    }

    public class CSDungeonStar
    {
        public ushort wDungeonID;
        public byte bStar;
    }

    /// <summary>CSCMD_ACTIVITY_PIC_NOTICE_REQ: the picture notices to show after login.</summary>
    public class CSActivityPicNoticeReq
    {
    }

    /// <summary>CSCMD_ACTIVITY_PIC_NOTICE_RES: 0 and the notices, or an error code.</summary>
    public class CSActivityPicNoticeRes
    {
        public int iResult;
        public CSPicNotice[] astNotice = new CSPicNotice[0];
    }

    public class CSPicNotice
    {
        /// <summary>The picture's URL, UTF-8.</summary>
        public byte[] szPicUrl;
    }

    /// <summary>CSCMD_ACTIVITY_STORE_OPEN_CFG_REQ: whether the activity store is open.</summary>
    public class CSActivityStoreOpenCfgReq
    {
    }

    public class CSActivityStoreOpenCfgRes
    {
        public int iResult;
        /// <summary>1: open.</summary>
        public byte bOpen;
    }

    /// <summary>CSCMD_ACTIVITY_FUND_RED_FLAG_REQ: whether the growth fund has something to collect.</summary>
    public class CSActivityFundRedFlagReq
    {
    }

    public class CSActivityFundRedFlagRes
    {
        public int iResult;
        /// <summary>1: something to collect (the fund's button shows a red dot).</summary>
        public byte bRedFlag;
    }

    /// <summary>CSCMD_ACTIVITY_FUND_CONF_REQ: the growth funds on offer.</summary>
    public class CSActivityFundConfReq
    {
    }

    public class CSActivityFundConfRes
    {
        public int iResult;
        public CSActivityFund[] astFund = new CSActivityFund[0];
    }

    /// <summary>A growth fund: its price in diamonds.</summary>
    public class CSActivityFund
    {
        public uint dwFundID;
        public uint dwPrice;
    }
}
