/// <summary>A former member of my guild: who, how strong, what they gave, when and why they left.</summary>
public class FamilyHistoryMemberInfo
{
    public ulong roleId;
    public string roleName;
    public uint level;
    public uint fightPoint;
    public uint contribute;
    /// <summary>Seconds since 1970.</summary>
    public uint leaveTime;
    /// <summary>1: left on their own; 0: removed.</summary>
    public byte leaveStatus;
    /// <summary>A PkgCS.FamilyAppealStuts value.</summary>
    public byte isComplaint;
}
