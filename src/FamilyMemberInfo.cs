/// <summary>A member of my guild: who, rank, what they have given, and whether muted or online.</summary>
public class FamilyMemberInfo
{
    public ulong roleId;
    public string roleName;
    public uint level;
    /// <summary>A PkgCS.FAMILY_MEMBER_POSITION value.</summary>
    public byte position;
    /// <summary>The contribution the member holds now (historyTotalContribute: all ever given).</summary>
    public uint contribute;
    public uint historyTotalContribute;
    public uint historyTotalMoney;
    public uint historyTotalContructPower;
    /// <summary>1: muted in the guild chat; 0: not.</summary>
    public byte isShutup;
    /// <summary>1: online now; 0: offline since lastLoginTime.</summary>
    public byte isOnline;
    /// <summary>Seconds since 1970.</summary>
    public uint lastLoginTime;
    /// <summary>When the member joined (seconds since 1970).</summary>
    public uint joinTime;
    public string openId;
    /// <summary>Ten times the fight point shown.</summary>
    public uint fightPoint;
    public uint faceFrameId;
    public string iconUrl;
    public int profession;

    /// <summary>Whether the member may be given items from the guild store: only a member with a rank.</summary>
    public bool JudgeIsCanDisStoreItem()
    {
        return position != (byte)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_NOT_DEAL;
    }
}
