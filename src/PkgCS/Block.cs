namespace PkgCS
{
    /// <summary>One blocked player as the server keeps it.</summary>
    public class CSBlockInfo
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
        public byte[] szRoleName;
        public byte[] szPortrait;
        public uint dwFightValue;
        public uint dwFaceFrameID;
        public uint dwProfession;
        public uint dwLevel;
    }

    /// <summary>CSCMD_BLOCK_LIST_REQ: the role's block list.</summary>
    public class CSBlockListReq
    {
    }

    /// <summary>CSCMD_BLOCK_LIST_RES: 0 and the list, or an error code.</summary>
    public class CSBlockListRes
    {
        public int iResult;
        public CSBlockInfo[] astBlockList;
    }

    /// <summary>CSCMD_BLOCK_ADD_REQ: block the player.</summary>
    public class CSBlockAddReq
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
    }

    /// <summary>CSCMD_BLOCK_ADD_RES: 0 and the blocked player, or an error code.</summary>
    public class CSBlockAddRes
    {
        public int iResult;
        public CSBlockInfo stBlock;
    }

    /// <summary>CSCMD_BLOCK_REMOVE_REQ: take the player off the block list.</summary>
    public class CSBlockRemoveReq
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
    }

    /// <summary>CSCMD_BLOCK_REMOVE_RES: 0, or an error code.</summary>
    public class CSBlockRemoveRes
    {
        public int iResult;
    }
}
