/// <summary>A volunteer to take over as guild leader: who, the current leader, and when the term runs out.</summary>
public class FamilyZijianInfo
{
    public string zijianName;
    public string ownerName;
    /// <summary>When the volunteer becomes leader unless rejected (seconds since 1970).</summary>
    public ulong time;
}
