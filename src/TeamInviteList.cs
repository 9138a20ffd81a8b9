using PkgCS;

/// <summary>The invitations into teams the player has had and not answered.</summary>
public class TeamInviteList
{
    public delegate void InviteListEvent();

    /// <summary>Raised when an invitation comes or goes.</summary>
    public event InviteListEvent OnInviteListChanged;

    private ListView<CSTeamInviteNtf> mInviteDatas = new ListView<CSTeamInviteNtf>();

    public ListView<CSTeamInviteNtf> GetInviteDatas()
    {
        return mInviteDatas;
    }

    /// <summary>Keeps an invitation (a second one into the same team replaces the first).</summary>
    public void OnInviteNtf(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTeamInviteNtf == null)
        {
            return;
        }
        CSTeamInviteNtf invite = msg.stBody.stCSTeamInviteNtf;
        for (int i = mInviteDatas.Count - 1; i >= 0; i--)
        {
            if (mInviteDatas[i].ullTeamID == invite.ullTeamID)
            {
                mInviteDatas.RemoveAt(i);
            }
        }
        mInviteDatas.Add(invite);
        if (OnInviteListChanged != null)
        {
            OnInviteListChanged();
        }
    }
}
