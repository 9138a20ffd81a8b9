namespace PkgCS
{
    /// <summary>The player's standing towards a guild in the guild lists.</summary>
    public enum FAMILY_CAN_APPLY_STATE
    {
        FAMILY_CAN_APPLY_STATE_INVALID = 0,
        FAMILY_CAN_APPLY_STATE_APPLY = 1,
        FAMILY_CAN_APPLY_STATE_REJECT = 2,
        FAMILY_CAN_APPLY_STATE_UPPER_LIMIT = 3,
        BE_INVITED = 4,
    }

    /// <summary>
    /// The player's guild status: none, invited to or applied to a guild being founded, in a founded
    /// guild, or a member of a guild still being founded.
    /// </summary>
    public enum FAMILY_STATUS_TYPE
    {
        FAMILY_STATUS_REVOCABLE = 0,
        FAMILY_STATUS_PENDING = 1,
        FAMILY_STATUS_FULFILLED = 2,
        FAMILY_TEMPORARY_MEMBER = 3,
    }

    /// <summary>How the player stands in the guild they belong to (FamilyBelongInfo.memberState).</summary>
    public enum family_member_state
    {
        FAMILY_MEMBER_STATE_INVITE = 1,
        FAMILY_MEMBER_STATE_APPLICANT = 2,
        FAMILY_MEMBER_STATE_MEMBER = 3,
    }

    /// <summary>Who may sign up for a guild being founded: invited friends only, or anyone without applying.</summary>
    public enum FAMILY_SIGN_WAY
    {
        FAMILY_SIGN_WAY_FRIEND = 0,
        FAMILY_SIGN_WAY_NOAPPLY = 1,
    }

    /// <summary>CS_CMD_FAMILY_BELONG_INFO_REQ: the player's guild status.</summary>
    public class CSFamilyBelongInfoReq
    {
    }

    /// <summary>
    /// CS_CMD_FAMILY_BELONG_INFO_RES: iResult 0 or an error code; bStatus a FAMILY_STATUS_TYPE and the
    /// guild it is about (the one the player belongs to, founds, or was invited to or applied to).
    /// </summary>
    public class CSFamilyBelongInfoRes
    {
        public int iResult;
        public byte bStatus;
        public ulong ullFamilyGUID;
        public byte[] szFamilyName;
        public ulong ullOwnerRoleID;
        public byte[] szOwnerRoleName;
        /// <summary>A family_member_state value.</summary>
        public byte bMemberState;
        /// <summary>When the founding runs out (seconds since 1970).</summary>
        public ulong ullLimitTime;
        public uint dwSignCount;
        public uint dwNeedSignCount;
        /// <summary>The player's guild contribution points.</summary>
        public uint dwContribution;
    }

    /// <summary>CS_CMD_FAMILY_CANCEL_CREATING_REQ: the founder gives up a guild being founded.</summary>
    public class CSFamilyCancelCreatingReq
    {
        public ulong ullFamilyGUID;
    }

    /// <summary>CS_CMD_FAMILY_CANCEL_CREATING_RES: iResult 0 or an error code; bStatus the player's FAMILY_STATUS_TYPE after it.</summary>
    public class CSFamilyCancelCreatingRes
    {
        public int iResult;
        public byte bStatus;
    }
}
