/// <summary>A guild still being founded, in the guild list: sign-ups so far and needed, deadline, apply state.</summary>
public class CreatingFamilyInfo
{
    public ulong familyId;
    public string familyName;
    public ulong ownerRoleID;
    public string ownerRoleName;
    /// <summary>When the founding runs out (seconds since 1970).</summary>
    public ulong limitTime;
    public uint signCount;
    public uint needSignCount;
    /// <summary>A PkgCS.FAMILY_CAN_APPLY_STATE value.</summary>
    public int aplyStatus;
}
