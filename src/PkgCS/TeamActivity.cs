namespace PkgCS
{
    /// <summary>Asks for the team activities' times (CSCMD_TEAM_ACTIVITY_LIST_REQ); it carries nothing.</summary>
    public class CSTeamActivityListReq
    {
        public byte bNone;
    }

    /// <summary>A team activity and when it is open (server seconds, UTC).</summary>
    public class TeamActivityInfo
    {
        public uint dwActivityID;
        public uint dwStartTime;
        public uint dwEndTime;
    }

    /// <summary>The reply to CSTeamActivityListReq (0 is success).</summary>
    public class CSTeamActivityListRes
    {
        public int iResult;
        public TeamActivityInfo[] astActivity = new TeamActivityInfo[0];
    }

    /// <summary>An invitation into a team (CSCMD_TEAM_INVITE_NTF).</summary>
    public class CSTeamInviteNtf
    {
        public ulong ullTeamID;
        public ulong ullInviterRoleID;
        public byte[] szInviterName = new byte[0];
        public uint dwActivityID;
    }
}
