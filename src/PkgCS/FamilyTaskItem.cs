namespace PkgCS
{
    /// <summary>CS_CMD_FAMILY_TASK_ITEM_INFO_REQ: the items the guild takes in for its tasks today.</summary>
    public class CSFamilyTaskItemInfoReq
    {
    }

    /// <summary>
    /// One item the guild takes in: how many a hand-in takes at least and at most, and what each
    /// piece gives (contribution points, guild money, build power).
    /// </summary>
    public class CSFamilyTaskItemInfo
    {
        public uint dwItemID;
        public uint dwExchangLowLimit;
        public uint dwExchangUpLimit;
        public uint dwHelpGong;
        public uint dwFamilyMoney;
        public uint dwBuildPower;
    }

    /// <summary>CS_CMD_FAMILY_TASK_ITEM_INFO_RES: 0 with the items, or an error code.</summary>
    public class CSFamilyTaskItemInfoRes
    {
        public int iResult;
        public CSFamilyTaskItemInfo[] astItem = new CSFamilyTaskItemInfo[0];
    }
}
