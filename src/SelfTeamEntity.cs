using PkgCS;

/// <summary>The player's team: its id, leader and activity, as the server last gave them.</summary>
public class SelfTeamEntity
{
    public ulong teamID;
    public ulong leaderRoleID;
    public uint activityID;
    private bool mInitialized;

    /// <summary>Takes the team's data (before Initialize).</summary>
    public void SetData(CSTeamInfo info)
    {
        if (info == null)
        {
            return;
        }
        teamID = info.ullTeamID;
        leaderRoleID = info.ullLeaderRoleID;
        activityID = info.dwActivityID;
    }

    /// <summary>Marks the team ready for use once its data is set.</summary>
    public void Initialize()
    {
        mInitialized = true;
    }

    public bool initialized
    {
        get { return mInitialized; }
    }

    /// <summary>Takes newer data of the same team.</summary>
    public void ChangeData(CSTeamInfo info)
    {
        SetData(info);
    }
}
