namespace PkgCS
{
    /// <summary>Asks for the player's friends who have no guild, to invite when founding one (CS_CMD_FAMILY_FRIEND_LIST_REQ).</summary>
    public class CSFamilyFriendListReq
    {
        public byte bNone;
    }

    /// <summary>A friend without a guild: bFriendType is a FamilyFriendType (game or social friend).</summary>
    public class CSFamilyFriendInfo
    {
        public byte bFriendType;
        public ulong ullRoleID;
        public byte[] szRoleName = new byte[0];
        public byte[] szSocialName = new byte[0];
        public byte[] szIconUrl = new byte[0];
        public uint dwFaceFrameID;
        public uint dwLevel;
        public uint dwFightPoint;
        public uint dwProfession;
    }

    /// <summary>The reply to CSFamilyFriendListReq (0 is success).</summary>
    public class CSFamilyFriendListRes
    {
        public int iResult;
        public CSFamilyFriendInfo[] astFriendList = new CSFamilyFriendInfo[0];
    }

    /// <summary>Founds a guild: its name, who may sign (a FAMILY_SIGN_WAY) and the friends invited to sign (CS_CMD_FAMILY_CREATE_REQ).</summary>
    public class CSFamilyCreateReq
    {
        public byte[] szFamilyName = new byte[0];
        public byte bSignWay;
        public ulong[] aullInviteRoleID = new ulong[0];
    }

    /// <summary>The reply to CSFamilyCreateReq (0 is success).</summary>
    public class CSFamilyCreateRes
    {
        public int iResult;
        public ulong ullFamilyGUID;
    }
}
