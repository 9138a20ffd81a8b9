namespace PkgCS
{
    /// <summary>Asks for the founded guilds (CS_CMD_FAMILY_CREATED_LIST_REQ); it carries nothing.</summary>
    public class CSFamilyCreatedListReq
    {
        public byte bNone;
    }

    /// <summary>A founded guild as the guild list shows it, with the player's application to it (state and when it runs out).</summary>
    public class CSCreatedFamilyInfo
    {
        public ulong ullFamilyGUID;
        public byte[] szFamilyName = new byte[0];
        public uint dwLevel;
        public uint dwFightPoint;
        public byte[] szOwnerRoleName = new byte[0];
        public uint dwCurMemberNum;
        public uint dwMaxMemberNum;
        public byte bApplyState;
        public ulong ullOutTimeSec;
    }

    /// <summary>The reply to CSFamilyCreatedListReq (0 is success).</summary>
    public class CSFamilyCreatedListRes
    {
        public int iResult;
        public CSCreatedFamilyInfo[] astFamilyList = new CSCreatedFamilyInfo[0];
    }

    /// <summary>Asks for the guilds being founded (CS_CMD_FAMILY_CREATING_LIST_REQ); it carries nothing.</summary>
    public class CSFamilyCreatingListReq
    {
        public byte bNone;
    }

    /// <summary>A guild being founded: its founder, until when it collects signatures, how many it has and needs, and the player's sign-up.</summary>
    public class CSCreatingFamilyInfo
    {
        public ulong ullFamilyGUID;
        public byte[] szFamilyName = new byte[0];
        public ulong ullOwnerRoleID;
        public byte[] szOwnerRoleName = new byte[0];
        public ulong ullLimitTime;
        public uint dwSignCount;
        public uint dwNeedSignCount;
        public byte bApplyStatus;
    }

    /// <summary>The reply to CSFamilyCreatingListReq (0 is success).</summary>
    public class CSFamilyCreatingListRes
    {
        public int iResult;
        public CSCreatingFamilyInfo[] astFamilyList = new CSCreatingFamilyInfo[0];
    }
}
