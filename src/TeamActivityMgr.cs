using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The team activities: when each is open (asked for through Network), the activity the player's
/// team is in and that team (SelfTeam), and the invitations into teams (TeamInvite).
/// </summary>
public class TeamActivityMgr : Singleton<TeamActivityMgr>
{
    public delegate void TeamActivityEvent();

    /// <summary>Raised when the activities' times come.</summary>
    public event TeamActivityEvent OnTeamActivityListChange;

    /// <summary>How long until a closed list is checked again when no activity is coming (seconds).</summary>
    private const float RECHECK_SECONDS = 60f;

    private TeamActivityNetwork mNetwork;
    private TeamInviteList mTeamInvite = new TeamInviteList();
    private TeamActivityInfo[] mActivities = new TeamActivityInfo[0];

    /// <summary>The player's team (null when it has none).</summary>
    public SelfTeamEntity SelfTeam;

    /// <summary>The activity the player's team is in (0: none).</summary>
    public uint CurTeamActivityID;

    public TeamActivityNetwork Network
    {
        get
        {
            if (mNetwork == null)
            {
                mNetwork = new TeamActivityNetwork(this);
            }
            return mNetwork;
        }
    }

    public TeamInviteList TeamInvite
    {
        get { return mTeamInvite; }
    }

    public override void Init()
    {
        MonoSingleton<SSNetwork>.GetInstance().RegisterServerNotification(CSCMDID.CSCMD_TEAM_INVITE_NTF, mTeamInvite.OnInviteNtf);
    }

    public void SetCurTeamActivity(uint activityID)
    {
        CurTeamActivityID = activityID;
    }

    /// <summary>Keeps the activities' times from the server and tells the screens.</summary>
    public void SetTeamActivityList(TeamActivityInfo[] activities)
    {
        mActivities = activities ?? new TeamActivityInfo[0];
        if (OnTeamActivityListChange != null)
        {
            OnTeamActivityListChange();
        }
    }

    /// <summary>
    /// Whether an activity is open now. When none is, delayTime is how long until the next one
    /// opens (RECHECK_SECONDS when none is coming).
    /// </summary>
    public bool HasRedFlag(out float delayTime)
    {
        ulong now = UITools.Now();
        ulong next = 0;
        for (int i = 0; i < mActivities.Length; i++)
        {
            TeamActivityInfo info = mActivities[i];
            if (info == null)
            {
                continue;
            }
            if (info.dwStartTime <= now && now < info.dwEndTime)
            {
                delayTime = 0f;
                return true;
            }
            if (info.dwStartTime > now && (next == 0 || info.dwStartTime < next))
            {
                next = info.dwStartTime;
            }
        }
        delayTime = next == 0 ? RECHECK_SECONDS : (float)(next - now);
        return false;
    }
}
