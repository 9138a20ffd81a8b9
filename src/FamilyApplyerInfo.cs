/// <summary>A player asking to join my guild: who, who recommended them, and the rank asked for.</summary>
public class FamilyApplyerInfo
{
    public ulong roleId;
    public string roleName;
    public uint level;
    public uint profession;
    public string recommerRoleName;
    /// <summary>A PkgCS.FAMILY_MEMBER_POSITION value.</summary>
    public byte applyPosition;
}
