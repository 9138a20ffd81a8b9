namespace PkgCS
{
    /// <summary>
    /// The players offered to raid for a summon beast fragment (the reply to the raid list
    /// request); entries with role id 0 are empty.
    /// </summary>
    public class RobSummonBeastChipPlayerList
    {
        public RoleInfo4SummonChipRob[] astRoleInfoList = new RoleInfo4SummonChipRob[0];
    }

    /// <summary>
    /// A player that can be raided: who it is, its fight value (tenths), portrait and frame, its
    /// first wRoleNum characters, and chRobType, the odds class of the raid (3, 2 or 1).
    /// </summary>
    public class RoleInfo4SummonChipRob
    {
        public byte[] szOpenID = new byte[0];
        public ulong ullRoleID;
        public byte[] szRoleName = new byte[0];
        public byte[] szPortrait = new byte[0];
        public uint dwFaceFrameID;
        public uint dwFightValue;
        public sbyte chRobType;
        public ushort wRoleNum;
        public RoleListSimpleDetail[] astRoleList = new RoleListSimpleDetail[0];
    }

    /// <summary>
    /// A character of another player as a list shows it: bRoleType 1 a leader (quality from its
    /// table row), 0 a teammate (with its star); 0 as dwResID is an empty place.
    /// </summary>
    public class RoleListSimpleDetail
    {
        public byte bRoleType;
        public uint dwResID;
        public uint dwLevel;
        public uint dwStar;
        public uint dwAwakeLv;
    }

    /// <summary>Asks for the players that may be raided for a fragment (chNewBieFlag 1: the tutorial's).</summary>
    public class CSGetRobSummonBeastChipPlayerListReq
    {
        public uint dwSummonChipItemID;
        public sbyte chNewBieFlag;
    }

    /// <summary>The reply to CSGetRobSummonBeastChipPlayerListReq (0 is success).</summary>
    public class CSGetRobSummonBeastChipPlayerListRes
    {
        public int iResult;
        public sbyte chNewBieFlag;
        public RobSummonBeastChipPlayerList stPlayerList = new RobSummonBeastChipPlayerList();
    }
}
