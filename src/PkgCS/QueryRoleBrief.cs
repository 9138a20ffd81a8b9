namespace PkgCS
{
    /// <summary>CS_QUERY_ROLE_BRIEF_BY_ID_REQ: look a role up by its id.</summary>
    public class CSQueryRoleBriefByIDReq
    {
        public ulong ullRoleID;
    }

    /// <summary>CS_QUERY_ROLE_BRIEF_BY_ID_RES: 0 and the role's brief, or an error code (not found).</summary>
    public class CSQueryRoleBriefByIDRes
    {
        public int iResult;
        public byte[] szOpenid;
        public ulong ullRoleID;
        public byte[] szNickName;
        public byte[] szRoleName;
        public byte[] szPortrait;
        public uint dwCharacterID;
        public uint dwFightValue;
        public uint dwFaceFrameID;
        public uint dwWorldID;
        public uint dwLevel;
    }
}
