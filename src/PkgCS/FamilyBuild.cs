namespace PkgCS
{
    /// <summary>The guild buildings (0: none, the building is not open).</summary>
    public enum FAMILY_BUILD_TYPE_INDEX
    {
        FAMILY_LIBRARY = 1,
        FAMILY_BUILD_HOUSE = 2,
        FAMILY_BUILD_STORE = 3,
        FAMILY_BUILD_INDEX_WINGS_HALL = 4,
        PROCESSING_FACTORY = 5,
        TRAINING_HALL = 6,
        TOTEM = 7,
    }

    /// <summary>What a guild building or library skill request does: upgrade, cancel the upgrade, speed it up.</summary>
    public enum FAMILY_BUILD_OP_TYPE
    {
        UPGRADE = 1,
        CANCELUPGRADE = 2,
        SPEEDUP = 3,
    }

    /// <summary>The guild constants of the FamilyConst table.</summary>
    public enum FAMILY_CONST_TYPE
    {
        FAMILY_BASE = 1,
        FAMILY_CONST_COIN_BOX = 2,
        FAMILY_CONST_WANT_BE_LEADER_COST = 3,
        BUILD_SPEED_UP_NEED_LEVEL = 4,
        FAMILY_SEND_INTERVAL_N = 5,
        FAMILY_SEND_INTERVAL_TIME = 6,
        FAMILY_SEND_INTERVAL_TIME_N = 7,
        FAMILY_SHOW_NUM_BEST_HIGH = 8,
        FAMILY_SHOW_NUM_BEST_MEDIUM = 9,
        FAMILY_SHOW_NUM_LOW = 10,
        FAMILY_SHOW_NUM_LOWEST = 11,
    }
}

namespace PkgData
{
    /// <summary>A guild constant: its FAMILY_CONST_TYPE key and value.</summary>
    public class FamilyConstData
    {
        public PkgCS.FAMILY_CONST_TYPE eKey;
        public uint dwValue;
    }

    /// <summary>
    /// One level of a guild building (a FAMILY_BUILD_TYPE_INDEX value): the guild level it needs,
    /// what reaching it costs and takes (seconds), its daily upkeep, and the speed-up price.
    /// </summary>
    public class FamilyBuildUpgradeData
    {
        public uint dwBuildType;
        public uint dwLevel;
        public uint dwUpNeedFamilyLevel;
        public uint dwUpNeedBP;
        public uint dwUpNeedMoney;
        public uint dwUpNeedTime;
        public uint dwMaintainMoney;
        public uint dwSpeedCostDiamond;
        public uint dwSpeedReturnContribution;
    }

    /// <summary>One level of the guild rest room (house): how many members it adds room for.</summary>
    public class FamilyHouseUpgradeData
    {
        public uint dwLevel;
        public uint dwAddPopulation;
    }

    /// <summary>One level of the guild store: how many item slots it has.</summary>
    public class FamilyStoreBaseData
    {
        public uint dwLevel;
        public uint dwStoreSlotNum;
    }
}
