/// <summary>A report against a guild by a former member: who, when, and what they contributed.</summary>
public class FamilyComplaintInfo
{
    public ulong familyId;
    public string familyName;
    public string ownerName;
    public ulong roleId;
    public string complainterName;
    public uint contribute;
    /// <summary>When the report was made (seconds since 1970).</summary>
    public uint time;
}
