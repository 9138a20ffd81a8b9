namespace PkgCS
{
    /// <summary>Goods in a server message: an item or an equipment by config id, and a count.</summary>
    public class Item
    {
        public uint dwId;
        public uint dwNum;
    }

    /// <summary>CSCMD_BACKPACK_SYNC_REQ: the role's whole backpack.</summary>
    public class CSBackpackSyncReq
    {
    }

    /// <summary>CSCMD_BACKPACK_SYNC_RES: 0 with the items and equipment owned, or an error code.</summary>
    public class CSBackpackSyncRes
    {
        public int iResult;
        public Item[] astItemList;
        public Item[] astEquipList;
    }
}

namespace PkgCS
{
    /// <summary>Common result codes of item replies (iResult).</summary>
    public enum COMMON_RESULT
    {
        COMMONRES_SUCCESS = 0,
        /// <summary>Not enough fragments / items.</summary>
        COMMONRES_ITEM_NOT_ENOUGH = -4,
        /// <summary>The equipment bag is full.</summary>
        COMMONRES_EQUIP_NUM_FULL = -6,
        /// <summary>Not allowed while in a dungeon.</summary>
        COMMONRES_ERR_CANT_OPT_FOR_DUNGEON = 10019,
        /// <summary>The feature is still locked.</summary>
        COMMONRES_EQUIP_COMPOSE_NEWCHILD_STRONGER_ERROR = 10900
    }

    /// <summary>Goods given by the server: money, an item or an equipment (the one that is set).</summary>
    public class CSGoodsInfo
    {
        public uint dwMoney;
        public Item stItem;
        public Item stEquip;
        public CSPetData stPetData;
    }

    /// <summary>A hero given by the server, by its resource id.</summary>
    public class CSPetData
    {
        public ushort wResID;
    }

    /// <summary>What a CommonRandomReward gives (its wType).</summary>
    public enum RandomRewardType
    {
        RANDOM_REWARD_TYPE_MONEY = 1,
        RANDOM_REWARD_TYPE_ITEM = 2,
        RANDOM_REWARD_TYPE_EQUIP = 3,
        RANDOM_REWARD_TYPE_PET = 4
    }

    /// <summary>One award of a chest, a draw or a task: its RandomRewardType and the goods.</summary>
    public class CommonRandomReward
    {
        public ushort wType;
        public CSGoodsInfo stGoodsInfo;
    }

    /// <summary>Reply to CSCMD_OPEN_TREASURE_CHEST_REQ: 0 with iAwardNum awards, or an error code.</summary>
    public class CSOpenTreasureChestRes
    {
        public int iResult;
        public int iAwardNum;
        public CommonRandomReward[] astAwardList;
    }

    /// <summary>CSCMD_COMPOSE_EQUIP_REQ / CS_CMD_EQUIP_COMPOSE: forge the equipment from its fragments.</summary>
    public class CSComposeEquipReq
    {
        /// <summary>Id of the equipment to forge.</summary>
        public uint dwItemID;
    }

    /// <summary>CSCMD_COMPOSE_EQUIP_RES / CS_CMD_EQUIP_COMPOSE_RES: 0 and the forged equipment, or a COMMON_RESULT code.</summary>
    public class CSComposeEquipRes
    {
        public int iResult;
        public Item stComposedEquipInfo;
    }

    /// <summary>One award of decomposing an equipment (wType 0: nothing).</summary>
    public class EquipDecomposeAwards
    {
        public ushort wType;
        public CSGoodsInfo stGoodsInfo;
    }

    /// <summary>CSCMD_DECOMPOSE_EQIUP_REQ: decompose an equipment.</summary>
    public class CSDecomposeEquipReq
    {
        public uint dwEquipID;
    }

    /// <summary>CSCMD_DECOMPOSE_EQIUP_RES: 0 and the awards, or an error code.</summary>
    public class CSDecomposeEquipRes
    {
        public int iResult;
        public EquipDecomposeAwards[] astEquipDecomposeAwards;
    }

    /// <summary>Reply 757: the equipment's new strengthen level, or an error code.</summary>
    public class CSUpgradeEquipRes
    {
        public int iResult;
        public uint dwLevel;
    }

    /// <summary>CSCMD_ITEM_USE_REQ: use iCount items, ids in ItemId.</summary>
    public class CSItemUseReq
    {
        public int iCount;
        public ushort[] ItemId = new ushort[1];
    }

    /// <summary>Reply to CSCMD_ITEM_USE_REQ: 0 or an error code.</summary>
    public class CSItemUseRes
    {
        public int iResult;
    }

    /// <summary>CSCMD_USE_ADDTIMES_ITEM_REQ: use dwCnt "add attempts" items; dwExtPara names the dungeon when needed.</summary>
    public class CSUseAddTimesItemReq
    {
        public uint dwItemId;
        public uint dwExtPara;
        public uint dwCnt;
    }

    /// <summary>Reply to CSCMD_USE_ADDTIMES_ITEM_REQ: 0 or an error code, and the request's dwExtPara.</summary>
    public class CSUseAddTimesItemRes
    {
        public int iResult;
        public uint dwExtPara;
    }

    /// <summary>CSCMD_OPEN_TREASURE_CHEST_REQ: open a chest item.</summary>
    public class CSOpenTreasureChestReq
    {
        public uint dwChestResID;
    }

    /// <summary>One entry of CS_CMD_ITEM_MELT: goods type (1 equipment, 0 item), id, count.</summary>
    public class MeltGoodsInfo
    {
        public byte bGoodsType;
        public uint dwGoodsID;
        public uint dwGoodsNum;
    }

    /// <summary>CS_CMD_ITEM_MELT: melt the listed goods into fusion points, or exchange for a target item.</summary>
    public class CSMeltGoodsReq
    {
        public uint dwTargetItemID;
        public uint dwTargetItemCount;
        public uint dwNum;
        public MeltGoodsInfo[] astGoodsList;
    }

    /// <summary>CS_CMD_ITEM_MELT_RES: the result, the target item got and the goods melted.</summary>
    public class CSMeltGoodsRes
    {
        public int iResult;
        public uint dwTargetItemID;
        public uint dwTargetItemCount;
        public uint dwNum;
        public MeltGoodsInfo[] astGoodsList;
    }
}

namespace PkgCS
{
    /// <summary>CSCMD_SELL_ITEM_REQ: sell the listed items (id and count each) for their sale price.</summary>
    public class CSSellItemReq
    {
        public uint dwNum;
        public Item[] astItemList;
    }

    /// <summary>CSCMD_SELL_ITEM_RES: 0 or an error code (CommErrCode_&lt;code&gt;).</summary>
    public class CSSellItemRes
    {
        public int iResult;
    }
}
