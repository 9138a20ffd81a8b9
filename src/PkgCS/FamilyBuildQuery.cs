namespace PkgCS
{
    /// <summary>
    /// A guild building as the server keeps it: its FAMILY_BUILD_TYPE_INDEX, its level, when its
    /// upgrade started (0: none), the level the upgrade leads to, and the time sped up.
    /// </summary>
    public class FamilyBuildBase
    {
        public byte bType;
        public byte bLevel;
        public ulong tStartUpgradeTime;
        public byte bTmpLevel;
        public ulong tSpeedTime;
    }

    /// <summary>Upgrades a guild building, cancels or speeds up its upgrade (bOpType a FAMILY_BUILD_OP_TYPE), chOpTimes times.</summary>
    public class CSUpgradeFamilyBuildReq
    {
        public ulong ullFamilyGUID;
        public sbyte chBuildingType;
        public byte bOpType;
        public sbyte chOpTimes;
    }

    /// <summary>The reply to CSUpgradeFamilyBuildReq (0 is success).</summary>
    public class CSUpgradeFamilyBuildRes
    {
        public int iResult;
        public byte bOpType;
    }

    /// <summary>A guild building changed (e.g. its upgrade finished; CS_CMD_FAMILY_BUILD_BASE_NTF).</summary>
    public class CSFamilyBuildBaseNtf
    {
        public FamilyBuildBase stBase = new FamilyBuildBase();
    }

    /// <summary>Asks for the guild's buildings (CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ).</summary>
    public class CSGetFamilyBuildBaseInfoReq
    {
        public ulong ullFamilyGuid;
    }

    /// <summary>The reply to CSGetFamilyBuildBaseInfoReq (0 is success): bBuildNum buildings.</summary>
    public class CSGetFamilyBuildBaseInfoRes
    {
        public int dwResult;
        public byte bBuildNum;
        public FamilyBuildBase[] astBuildBase = new FamilyBuildBase[0];
    }

    /// <summary>The guild attributes the server tells changes of.</summary>
    public enum FAMILY_ATTRIBUTE_TYPE
    {
        FAMILY_ATTR_LEVEL = 1,
        FAMILY_ATTR_MONEY = 2,
        FAMILY_ATTR_CONSTRUCT_POWER = 3,
        FAMILY_ATTR_POPULARITY = 4,
    }

    /// <summary>An attribute (dwAttr, a FAMILY_ATTRIBUTE_TYPE) of a guild has a new value (CS_CMD_FAMILY_ATTR_NTF).</summary>
    public class CSFamilyAttrNtf
    {
        public ulong ullFamilyId;
        public uint dwAttr;
        public ulong ullValue;
    }
}
