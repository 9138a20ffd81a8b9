namespace PkgCS
{
    /// <summary>What a guild wing material is bought with.</summary>
    public enum BuyWingsItemMoneyType
    {
        WBIMT_DIAMOND = 1,
        WBIMT_FAMILY_CONTRIBUTION = 2,
    }

    /// <summary>How a wing level is paid: gold and materials, or diamonds.</summary>
    public enum WingsUpType
    {
        WINGS_UPTYPE_MONEY = 1,
        WINGS_UPTYPE_DIAMOND = 2,
    }

    /// <summary>Failure codes of the wing replies (0 is success, 1 a level-up that failed and gave materials back).</summary>
    public enum WingsMsgErrorCodeDef
    {
        WINGS_MSG_MONEY_NOT_ENOUGH = 2,
        WINGS_MSG_DIAMOND_NOT_ENOUGH = 3,
        WINGS_MSG_BAG_NOT_ENOUGH = 4,
    }

    /// <summary>One material to buy: bType 0 item, 1 diamond, 2 currency.</summary>
    public class StWingsRankupItem
    {
        public byte bType;
        public uint dwID;
        public uint dwCount;
    }

    /// <summary>The role's wing: level, experience toward the next level, quality, whether it is shown.</summary>
    public class CSWingsInfo
    {
        public ushort wWingsLvl;
        public uint dwWingsExp;
        public ushort wWingsRank;
        public byte bDisp;
        /// <summary>Diamonds the next diamond level-up costs.</summary>
        public uint dwNowCost;
        /// <summary>Diamonds still allowed for wings (VIP right).</summary>
        public uint dwCanUseBalance;
    }

    // CS_CMD_WINGS_BASE_INFO_REQ / _RES (FamilyWingMgr.QueryBaseInfo)
    public class CSWingsBaseInfoReq
    {
    }

    public class CSWingsBaseInfoRsp
    {
        public int nRetCode;
        public CSWingsInfo stInfo = new CSWingsInfo();
    }

    // CS_CMD_WINGS_INIT_REQ / _RES (FamilyWingMgr.RequestInitWing: the first wing)
    public class CSWingsInitReq
    {
    }

    public class CSWingsInitRsp
    {
        public int nRetCode;
        public CSWingsInfo stInfo = new CSWingsInfo();
    }

    // CS_CMD_WINGS_UPGRADE_REQ / _RES (level up)
    public class CSUpgradeWingsReq
    {
        /// <summary>A WingsUpType.</summary>
        public uint dwType;
    }

    public class CSUpgradeWingsRsp
    {
        public int nRetCode;
        /// <summary>The WingsUpType of the request.</summary>
        public uint dwType;
        public ushort wWingsLvl;
        public uint dwWingsExp;
        public ushort wWingsRank;
        public uint dwNowCost;
        public uint dwCanUseBalance;
        /// <summary>On a failed level-up (nRetCode 1): what came back.</summary>
        public uint dwFailedBackNum;
        public CommonRandomReward[] astAwardList = new CommonRandomReward[0];
    }

    // CS_CMD_WINGS_UPRANK_REQ / _RES (quality up)
    public class CSUpRankWingsReq
    {
    }

    public class CSUpRankWingsRsp
    {
        public int nRetCode;
        public ushort wWingsLvl;
        public uint dwWingsExp;
        public ushort wWingsRank;
    }

    // CS_CMD_WINGS_BUY_ITEM_REQ / _RES (buy missing materials)
    public class CSWingsBuyItemReq
    {
        /// <summary>A BuyWingsItemMoneyType.</summary>
        public byte bMoneyType;
        public byte bItemNum;
        public StWingsRankupItem[] astItem = new StWingsRankupItem[0];
    }

    public class CSWingsBuyItemRsp
    {
        public int nRetCode;
        public byte bMoneyType;
        public StWingsRankupItem[] astItem = new StWingsRankupItem[0];
        /// <summary>Diamonds still allowed for wings after the purchase.</summary>
        public uint dwCanUseBalance;
        /// <summary>The role's contribution points after the purchase.</summary>
        public uint dwContribution;
    }

    // CS_CMD_WINGS_DISP_REQ / _RES (show or hide the wing)
    public class CSWingsDispReq
    {
        public byte bDisp;
    }

    public class CSWingsDispRsp
    {
        public int nRetCode;
        public byte bDisp;
    }

    /// <summary>The two item fusions of the wing hall (FamilyWingItemFusionMgr).</summary>
    public enum FWING_ITEM_FUSION_TYPE
    {
        FWING_FUSION_BASE = 1,
        FWING_FUSION_ADVANCED = 2,
    }

    // CS_CMD_FAMILY_GET_WING_FUSION_INFO / _RSP: the fusions left today
    public class CSFusionWingsInfoReq
    {
    }

    public class CSFusionWingsInfoRsp
    {
        public int nRetCode;
        /// <summary>Base fusions left today.</summary>
        public ushort wALeftTimes;
        /// <summary>Advanced fusions left today.</summary>
        public ushort wBLeftTimes;
    }

    // CS_CMD_FAMILY_FUSION_ITEM / _RSP: fuse bFusionTimes times with one formula
    public class CSFusionWingsItemReq
    {
        /// <summary>A FWING_ITEM_FUSION_TYPE.</summary>
        public byte bFusionType;
        public byte bFusionTimes;
    }

    /// <summary>One thing a fusion gave: its GoodsType and the goods.</summary>
    public class CSFusionWingsGoods
    {
        public ushort wType;
        public CSGoodsInfo stGoodsInfo = new CSGoodsInfo();
    }

    public class CSFusionWingsItemRsp
    {
        public int nRetCode;
        public byte bFusionType;
        public byte bFusionTimes;
        /// <summary>Fusions of this type left today.</summary>
        public ushort wLeftTimes;
        public uint dwItemCount;
        public CSFusionWingsGoods[] astItemList = new CSFusionWingsGoods[0];
    }
}

