namespace PkgCS
{
    /// <summary>CS_CMD_FAMILY_JOIN_REQ: apply to join a founded guild.</summary>
    public class CSFamilyJoinReq
    {
        public ulong ullFamilyGUID;
    }

    /// <summary>CS_CMD_FAMILY_JOIN_RES: 0 or an error code, and the guild's row as it now stands for the player.</summary>
    public class CSFamilyJoinRes
    {
        public int iResult;
        public ulong ullFamilyGUID;
        public byte bApplyState;
        public ulong ullOutTimeSec;
    }

    /// <summary>CS_CMD_FAMILY_SIGN_CREATING_REQ: sign up for a guild being founded.</summary>
    public class CSFamilySignCreatingReq
    {
        public ulong ullFamilyGUID;
    }

    /// <summary>CS_CMD_FAMILY_SIGN_CREATING_RES: 0 or an error code.</summary>
    public class CSFamilySignCreatingRes
    {
        public int iResult;
        public ulong ullFamilyGUID;
    }

    /// <summary>CS_CMD_FAMILY_DISMISS_REQ: disband my guild (leader).</summary>
    public class CSFamilyDismissReq
    {
    }

    /// <summary>CS_CMD_FAMILY_DISMISS_RES: 0 or an error code.</summary>
    public class CSFamilyDismissRes
    {
        public int iResult;
    }

    /// <summary>CS_CMD_FAMILY_ZIJIAN_OWNER_REQ: volunteer to become the guild leader.</summary>
    public class CSFamilyZijianOwnerReq
    {
    }

    /// <summary>CS_CMD_FAMILY_ZIJIAN_OWNER_RES: 0 or an error code.</summary>
    public class CSFamilyZijianOwnerRes
    {
        public int iResult;
    }

    /// <summary>CS_CMD_FAMILY_COMPLAINT_LIST_REQ: the reports against guilds.</summary>
    public class CSFamilyComplaintListReq
    {
    }

    /// <summary>CS_CMD_FAMILY_COMPLAINT_LIST_RES: 0 or an error code, and the reports.</summary>
    public class CSFamilyComplaintListRes
    {
        public int iResult;
        public CSFamilyComplaint[] astComplaint = new CSFamilyComplaint[0];
    }

    public class CSFamilyComplaint
    {
        public ulong ullFamilyGUID;
        public byte[] szFamilyName;
        public byte[] szOwnerName;
        public ulong ullRoleID;
        public byte[] szComplainterName;
        public uint dwContribute;
        public uint dwTime;
    }

    /// <summary>CS_CMD_FAMILY_COMPLAINT_DETAIL_REQ: one report, told by guild, reporter and time.</summary>
    public class CSFamilyComplaintDetailReq
    {
        public ulong ullFamilyGUID;
        public ulong ullRoleID;
        public uint dwTime;
    }

    /// <summary>CS_CMD_FAMILY_COMPLAINT_DETAIL_RES: 0 or an error code, and the report's text.</summary>
    public class CSFamilyComplaintDetailRes
    {
        public int iResult;
        public byte[] szContent;
    }
}
