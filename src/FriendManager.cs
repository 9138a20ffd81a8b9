using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The role's friend requests: the requests others sent (asked for from the server, accepted or
/// refused here) and the requests this role sends. Listeners hear of changes through the events.
/// </summary>
public class FriendManager : Singleton<FriendManager>
{
    public delegate void FriendChanged();

    /// <summary>The list of waiting friend requests changed.</summary>
    public event FriendChanged onFriendInviteChanged;

    /// <summary>A friend was added or removed (a request accepted, a friendship ended, a block), so the friend list is out of date.</summary>
    public event FriendChanged onFriendListChanged;

    /// <summary>The shown recommendations changed (a new pick, or the search result).</summary>
    public event FriendChanged onRecommendFriendChanged;

    /// <summary>A fresh set of recommended players came from the server.</summary>
    public event FriendChanged onRecommendFriendFresh;

    /// <summary>The search result changed.</summary>
    public event FriendChanged onSearchedFriendChanged;

    /// <summary>The unread counts (new friends, new friend requests) changed.</summary>
    public event FriendChanged onFriendMsgChanged;

    /// <summary>How many friends the role may remove in one day (the server keeps the count).</summary>
    public const int MAX_REMOVE_NUM_PER_DAY = 10;

    /// <summary>Whether the role refuses friend requests (set on the friends screen and sent to the server).</summary>
    public bool seclectInvite;

    /// <summary>How many recommended players one pick shows at most.</summary>
    private const int RECOMMEND_NUM_FOR_INVITE = 10;

    private ListView<FriendInvite> mFriendInvites = new ListView<FriendInvite>();

    /// <summary>The players the server recommended, the pool each pick is drawn from.</summary>
    public ListView<RecommendFriend> _recommendFriendList = new ListView<RecommendFriend>();

    private ListView<Friend> mRecommendFriendListForInvite = new ListView<Friend>();
    private RecommendFriend mCurSearchFriend;
    private bool mRecommendRequesting;
    private System.Random mRandom = new System.Random();
    private uint mNewFriendMsgCnt;
    /// <summary>The role ids of the requests the player has seen (the request tab was opened).</summary>
    private ListView<ulong> mReadInviteIDs = new ListView<ulong>();

    public override void Init()
    {
        // Blocking a friend ends the friendship, so a change of the block list makes the friend
        // list out of date.
        Singleton<BlockManager>.GetInstance().onBlockdChanged += NotifyFriendListChanged;
    }

    /// <summary>Friends made since the friend list was last opened.</summary>
    public uint newFriendMsgCnt
    {
        get { return mNewFriendMsgCnt; }
    }

    /// <summary>Waiting friend requests the player has not seen yet.</summary>
    public uint friendInviteMsgCnt
    {
        get
        {
            uint count = 0;
            for (int i = 0; i < mFriendInvites.Count; i++)
            {
                if (null != mFriendInvites[i] && !mReadInviteIDs.Contains(mFriendInvites[i].code))
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>The friend list was opened: the new friends are seen.</summary>
    public void ReadNewFriendMsg()
    {
        mNewFriendMsgCnt = 0;
        NotifyFriendMsgChanged();
    }

    /// <summary>The request tab was opened: the waiting requests are seen.</summary>
    public void ReadFriendInviteMsg()
    {
        mReadInviteIDs.Clear();
        for (int i = 0; i < mFriendInvites.Count; i++)
        {
            if (null != mFriendInvites[i])
            {
                mReadInviteIDs.Add(mFriendInvites[i].code);
            }
        }
        NotifyFriendMsgChanged();
    }

    /// <summary>Ends the friendship with the player.</summary>
    public void RequestRemoveFriend(byte[] openID, ulong roleID)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_FRIEND_REMOVE_REQ);
        CSFriendRemoveReq req = msg.stBody.stCSFriendRemoveReq;
        StringHelper.strcpy(ref req.szOpenID, ref openID);
        req.ullRoleID = roleID;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnRemoveFriendRes);
    }

    /// <summary>Blocks the friend (through the block list).</summary>
    public void RequestBlockFriend(byte[] openID, ulong roleID)
    {
        Singleton<BlockManager>.GetInstance().RequestAddBlock(StringHelper.BytesToString(openID), roleID);
    }

    private void OnRemoveFriendRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSFriendRemoveRes)
        {
            ssLogger.LogError(string.Format("Friend removal failed: {0}", result));
            return;
        }
        if (msg.stBody.stCSFriendRemoveRes.iResult != 0)
        {
            ssLogger.LogError(string.Format("Friend removal failed, code:{0}", msg.stBody.stCSFriendRemoveRes.iResult));
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("RemoveFriendFail"));
            return;
        }
        NotifyFriendListChanged();
    }

    private void NotifyFriendListChanged()
    {
        if (null != onFriendListChanged)
        {
            onFriendListChanged();
        }
    }

    private void NotifyFriendMsgChanged()
    {
        if (null != onFriendMsgChanged)
        {
            onFriendMsgChanged();
        }
    }

    /// <summary>The recommended players picked to be shown now.</summary>
    public ListView<Friend> RecommendFriendListForInvite
    {
        get { return mRecommendFriendListForInvite; }
    }

    /// <summary>The player last searched for, shown first among the recommendations (null: none).</summary>
    public RecommendFriend CurSearchFriend
    {
        get { return mCurSearchFriend; }
    }

    public void ClearSearchFriend()
    {
        mCurSearchFriend = null;
        if (null != onSearchedFriendChanged)
        {
            onSearchedFriendChanged();
        }
    }

    /// <summary>
    /// Whether there are recommended players to pick from. When there are none, a fresh set is
    /// asked for; onRecommendFriendFresh tells when it has come.
    /// </summary>
    public bool CheckRecommendFriendValidForInvite()
    {
        if (_recommendFriendList.Count > 0)
        {
            return true;
        }
        RequestRecommendFriend();
        return false;
    }

    /// <summary>
    /// Picks up to RECOMMEND_NUM_FOR_INVITE players at random from the recommended ones and tells
    /// onRecommendFriendChanged; with none to pick from, a fresh set is asked for first.
    /// </summary>
    public void RandomRecommendFriendListForInvite()
    {
        if (_recommendFriendList.Count == 0)
        {
            RequestRecommendFriend();
            return;
        }
        ListView<RecommendFriend> pool = new ListView<RecommendFriend>(_recommendFriendList);
        mRecommendFriendListForInvite.Clear();
        while (pool.Count > 0 && mRecommendFriendListForInvite.Count < RECOMMEND_NUM_FOR_INVITE)
        {
            int index = mRandom.Next(pool.Count);
            mRecommendFriendListForInvite.Add(pool[index]);
            pool.RemoveAt(index);
        }
        if (null != onRecommendFriendChanged)
        {
            onRecommendFriendChanged();
        }
    }

    private void RequestRecommendFriend()
    {
        if (mRecommendRequesting)
        {
            return;
        }
        mRecommendRequesting = true;
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_FRIEND_RECOMMEND_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnRecommendFriendRes);
    }

    private void OnRecommendFriendRes(CSMsgResult result, CSPKG msg)
    {
        mRecommendRequesting = false;
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSFriendRecommendRes)
        {
            ssLogger.LogError(string.Format("Friend recommendation failed: {0}", result));
            return;
        }
        CSFriendRecommendRes res = msg.stBody.stCSFriendRecommendRes;
        if (res.iResult != 0)
        {
            ssLogger.LogError(string.Format("Friend recommendation failed, code:{0}", res.iResult));
            return;
        }
        _recommendFriendList.Clear();
        if (null != res.astFriend)
        {
            for (int i = 0; i < res.astFriend.Length; i++)
            {
                if (null == res.astFriend[i])
                {
                    continue;
                }
                RecommendFriend friend = new RecommendFriend();
                FillFriend(friend, res.astFriend[i]);
                friend.worldID = res.astFriend[i].dwWorldID;
                _recommendFriendList.Add(friend);
            }
        }
        // An empty set is not announced as fresh, so a listener that picks again on it does not
        // ask for another set at once.
        if (_recommendFriendList.Count > 0 && null != onRecommendFriendFresh)
        {
            onRecommendFriendFresh();
        }
    }

    /// <summary>The friend requests waiting for an answer, oldest first.</summary>
    public ListView<FriendInvite> FriendInviteDict
    {
        get { return mFriendInvites; }
    }

    public bool FriendInviteDictContainsKey(ulong roleID)
    {
        return FindInvite(roleID) >= 0;
    }

    public void FriendInviteDictRemove(ulong roleID)
    {
        int index = FindInvite(roleID);
        while (index >= 0)
        {
            mFriendInvites.RemoveAt(index);
            index = FindInvite(roleID);
        }
    }

    /// <summary>Asks the server for the waiting friend requests.</summary>
    public void RequestFriendInviteMail()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_FRIEND_INVITE_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnFriendInviteListRes);
    }

    /// <summary>Accepts (agree) or refuses the request.</summary>
    public void RequestReplyFriendInvite(FriendInvite invite, bool agree)
    {
        if (null == invite)
        {
            return;
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_FRIEND_REPLY_INVITE_REQ);
        CSFriendReplyInviteReq req = msg.stBody.stCSFriendReplyInviteReq;
        StringHelper.strcpy(ref req.szOpenID, ref invite.openID);
        req.ullRoleID = invite.code;
        req.bAgree = agree ? (byte)1 : (byte)0;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            OnReplyFriendInviteRes(result, res, invite, agree);
        });
    }

    public void RequestAddFriend(RecommendFriend friend)
    {
        if (null == friend)
        {
            return;
        }
        RequestAddFriend(friend.openID, friend.code);
    }

    /// <summary>Sends a friend request to the player.</summary>
    public void RequestAddFriend(byte[] openID, ulong roleID)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_FRIEND_ADD_REQ);
        CSFriendAddReq req = msg.stBody.stCSFriendAddReq;
        StringHelper.strcpy(ref req.szOpenID, ref openID);
        req.ullRoleID = roleID;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnAddFriendRes);
    }

    private void OnFriendInviteListRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSFriendInviteListRes)
        {
            ssLogger.LogError(string.Format("Friend request list failed: {0}", result));
            return;
        }
        CSFriendInviteListRes res = msg.stBody.stCSFriendInviteListRes;
        if (res.iResult != 0)
        {
            ssLogger.LogError(string.Format("Friend request list failed, code:{0}", res.iResult));
            return;
        }
        mFriendInvites.Clear();
        if (null != res.astInvite)
        {
            for (int i = 0; i < res.astInvite.Length; i++)
            {
                if (null == res.astInvite[i])
                {
                    continue;
                }
                FriendInvite invite = new FriendInvite();
                FillFriend(invite, res.astInvite[i]);
                mFriendInvites.Add(invite);
            }
        }
        NotifyInviteChanged();
        NotifyFriendMsgChanged();
    }

    /// <summary>On success the request answered leaves the list; accepted, it makes a new friend.</summary>
    private void OnReplyFriendInviteRes(CSMsgResult result, CSPKG msg, FriendInvite invite, bool agree)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSFriendReplyInviteRes)
        {
            ssLogger.LogError(string.Format("Friend request answer failed: {0}", result));
            return;
        }
        CSFriendReplyInviteRes res = msg.stBody.stCSFriendReplyInviteRes;
        if (res.iResult != 0)
        {
            ssLogger.LogError(string.Format("Friend request answer failed, code:{0}", res.iResult));
            return;
        }
        FriendInviteDictRemove(invite.code);
        NotifyInviteChanged();
        if (agree)
        {
            mNewFriendMsgCnt++;
            NotifyFriendListChanged();
        }
        NotifyFriendMsgChanged();
    }

    private void OnAddFriendRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSFriendAddRes)
        {
            ssLogger.LogError(string.Format("Friend request failed: {0}", result));
            return;
        }
        CSFriendAddRes res = msg.stBody.stCSFriendAddRes;
        if (res.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AddFriendFail"));
            return;
        }
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AddFriendSent"));
    }

    private int FindInvite(ulong roleID)
    {
        for (int i = 0; i < mFriendInvites.Count; i++)
        {
            if (null != mFriendInvites[i] && mFriendInvites[i].code == roleID)
            {
                return i;
            }
        }
        return -1;
    }

    private void NotifyInviteChanged()
    {
        if (null != onFriendInviteChanged)
        {
            onFriendInviteChanged();
        }
    }

    private static void FillFriend(Friend friend, CSFriendInfo info)
    {
        StringHelper.strcpy(ref friend.openID, ref info.szOpenID);
        friend.code = info.ullRoleID;
        friend.name = StringHelper.BytesToString(info.szNickName);
        friend.roleName = StringHelper.BytesToString(info.szRoleName);
        friend.iconUrl = StringHelper.BytesToString(info.szPortrait);
        friend.battlePower = info.dwFightValue;
        friend.faceFrameID = info.dwFaceFrameID;
        friend.profession = (PkgData.CharacterProfessionType)info.dwProfession;
        friend.level = info.dwLevel;
    }

    /// <summary>
    /// Invites the player's platform friends to the game with desc as the message (a share to a
    /// friend; nothing is sent for an account that cannot share).
    /// </summary>
    public bool InviteSocialFriend(string desc)
    {
        return Singleton<ShareMgr>.GetInstance().DoShare(ShareLogicType.SHARE_LOGIC_INVITE_FRIEND, null, desc, WgShareMgr.ShareScene.Friend,
            ShareTag.Invite, ShareAct.Invite, ShareExt.None, null);
    }
}
