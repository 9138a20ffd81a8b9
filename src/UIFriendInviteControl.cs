/*
 * The friend-invite tab. While enabled it listens for invite changes, redraws at once and requests
 * the invite mail. Each redraw first removes from the manager's invite dictionary any role ID
 * found in any game-friend rank list, then passes the dictionary to the list widget.
 */
using UnityEngine;

public class UIFriendInviteControl : UIBaseControl 
{
    public UIFriendInviteList inviteList;

    /// <summary>
    /// Records whether the handler is subscribed, so repeated enables never add it twice and a
    /// disable removes it only if it is present.
    /// </summary>
    private bool eventFlag = false;

    protected override void OnPreInitialize()
    {
    }

    protected override void OnDispose()
    {
    }

    void OnDestroy()
    {
    }

    protected override void OnControlEnable()
    {
        if (!eventFlag)
        {
            FriendManager.GetInstance().onFriendInviteChanged += RefreshContent;
            eventFlag = true;
        }
        // Redraws from the cached invites before the request, so the list shows the known invites
        // while it waits.
        RefreshContent();
        FriendManager.GetInstance().RequestFriendInviteMail();
    }

    protected override void OnControlDisable()
    {
        if (eventFlag)
        {
            FriendManager.GetInstance().onFriendInviteChanged -= RefreshContent;
            eventFlag = false;
        }
    }

    public void RefreshContent()
    {
        RefreshList();
    }

    public void RefreshList()
    {
        // Unity's null check stops a destroyed control from redrawing.
        if(gameObject == null)
        {
            return;
        }

        foreach (var listEntry in RankMgr.GetInstance()._gameFriendRankList)
        {
            ListView<HallRankGameFriend> gameFriendList = listEntry.Value;

            if (gameFriendList == null)
            {
                continue;
            }

            for (int i = 0; i < gameFriendList.Count; i++)
            {
                // This changes FriendManager's own invite data rather than a copy, so every reader
                // of it loses invites from players who are already game friends.
                if (FriendManager.GetInstance().FriendInviteDictContainsKey(gameFriendList[i].ullRolaId))
                {
                    FriendManager.GetInstance().FriendInviteDictRemove(gameFriendList[i].ullRolaId);
                }
            }
        }

        inviteList.RefreshContent(FriendManager.GetInstance().FriendInviteDict);
    }
}
