/// <summary>
/// The guild the player belongs to, is founding, or was invited to or applied to (see
/// FamilyManager.status), and the player's member state in it (a PkgCS.family_member_state value).
/// </summary>
public class FamilyBelongInfo
{
    public ulong familyId;
    public string familyName;
    public ulong ownerRoleID;
    public string ownerRoleName;
    public byte memberState;
    /// <summary>When the founding runs out (seconds since 1970).</summary>
    public ulong limitTime;
    public uint signCount;
    public uint needSignCount;
    /// <summary>The player's guild contribution points (what guild buildings' services cost).</summary>
    public uint myContruibution;
}
