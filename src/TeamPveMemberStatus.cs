/// <summary>A team member on the team map as its status list shows it.</summary>
public class TeamPveMemberStatus
{
    public ulong RoleID;
    public string name;
    public bool isOffline;
    public bool isLeader;
    /// <summary>What the member is doing (its status group's name).</summary>
    public string statusName;

    public TeamPveMemberStatus(ulong roleID, string name, bool isOffline, bool isLeader, string statusName)
    {
        RoleID = roleID;
        this.name = name;
        this.isOffline = isOffline;
        this.isLeader = isLeader;
        this.statusName = statusName;
    }
}
