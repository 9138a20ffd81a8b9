/*
 * Asks the server for the team activities' times and passes a successful answer's list to the
 * TeamActivityMgr given at construction.
 */
using Assets.Scripts.Common;
using PkgCS;

/// <summary>The team activities' requests to the server.</summary>
public class TeamActivityNetwork
{
    private TeamActivityMgr mMgr;

    public TeamActivityNetwork(TeamActivityMgr mgr)
    {
        mMgr = mgr;
    }

    /// <summary>Asks for the activities' times; the answer raises TeamActivityMgr.OnTeamActivityListChange.</summary>
    public void RequestTeamActivityList()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TEAM_ACTIVITY_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnTeamActivityListRes);
    }

    private void OnTeamActivityListRes(CSMsgResult result, CSPKG msg)
    {
        // A failed send, a missing body or a nonzero iResult leaves the manager's current list as
        // it is.
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTeamActivityListRes == null)
        {
            return;
        }
        CSTeamActivityListRes res = msg.stBody.stCSTeamActivityListRes;
        if (res.iResult != 0)
        {
            ssLogger.LogWarning("Team activity list refused: " + res.iResult);
            return;
        }
        // SetTeamActivityList turns a null list into an empty one, so HasRedFlag then finds
        // nothing open.
        mMgr.SetTeamActivityList(res.astActivity);
    }
}
