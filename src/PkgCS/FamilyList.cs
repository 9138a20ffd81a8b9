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
}
