/// <summary>A member of my guild: who, rank, what they have given, and whether muted or online.</summary>
public class FamilyMemberInfo
{
    public ulong roleId;
    public string roleName;
    public uint level;
    /// <summary>A PkgCS.FAMILY_MEMBER_POSITION value.</summary>
    public byte position;
    public uint historyTotalContribute;
    public uint historyTotalMoney;
    public uint historyTotalContructPower;
    /// <summary>1: muted in the guild chat; 0: not.</summary>
    public byte isShutup;
    /// <summary>1: online now; 0: offline since lastLoginTime.</summary>
    public byte isOnline;
    /// <summary>Seconds since 1970.</summary>
    public uint lastLoginTime;
}
