using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The friend rankings: the game-friend ranking, asked for from the server a page at a time and
/// kept by page, and the hearts sent to the friends on it. Listeners hear of a new page through
/// onGameFriendRankChanged and of new waits before the next heart through onSendHeartCDChanged.
/// </summary>
public class RankMgr : Singleton<RankMgr>
{
    public delegate void RankChanged();

    public event RankChanged onGameFriendRankChanged;

    /// <summary>A new page of the platform-friend ranking came.</summary>
    public event RankChanged onSocialFriendRankChanged;

    /// <summary>Hearts went out: the wait before the next heart changed for some friends.</summary>
    public event RankChanged onSendHeartCDChanged;

    /// <summary>The pages of the game-friend ranking received so far, by page number.</summary>
    public DictionaryView<ushort, ListView<HallRankGameFriend>> _gameFriendRankList = new DictionaryView<ushort, ListView<HallRankGameFriend>>();

    private ushort mGameFriendRankPageNum;
    private int mGameFriendRankTotalNum;
    private ushort mSocialFriendRankPageNum;

    /// <summary>How many pages the game-friend ranking has (from the last reply).</summary>
    public ushort GameFriendRankPageNum
    {
        get { return mGameFriendRankPageNum; }
    }

    /// <summary>
    /// How many pages the platform-friend ranking has; no page of it has been asked for in this
    /// client, so it stays 0 until one is received.
    /// </summary>
    public ushort SocialFrienRankPageNum
    {
        get { return mSocialFriendRankPageNum; }
    }

    /// <summary>How many game friends the role has (from the last reply).</summary>
    public int GameFriendRankTotalNum
    {
        get { return mGameFriendRankTotalNum; }
    }

    /// <summary>The page as received, or null when it has not been received.</summary>
    public ListView<HallRankGameFriend> GetGameFriendRankList(ushort page)
    {
        ListView<HallRankGameFriend> list;
        _gameFriendRankList.TryGetValue(page, out list);
        return list;
    }

    /// <summary>
    /// Asks for the page; a page already received is not asked for again unless forced, and its
    /// listeners are told at once.
    /// </summary>
    public void RequestGameFriendRank(ushort page, bool forced)
    {
        if (!forced && _gameFriendRankList.ContainsKey(page))
        {
            NotifyGameFriendRankChanged();
            return;
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_GAME_FRIEND_RANK_REQ);
        msg.stBody.stCSGameFriendRankReq.wPage = page;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnGameFriendRankRes);
    }

    /// <summary>Whether the player is on a received page of the game-friend ranking.</summary>
    public bool IsGameFriend(string openID, ulong code)
    {
        foreach (var entry in _gameFriendRankList)
        {
            ListView<HallRankGameFriend> list = entry.Value;
            if (null == list)
            {
                continue;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].ullRolaId == code && StringHelper.BytesToString(list[i].openID) == openID)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>Whether a heart can go to some friend of the ranking (on a received page, not waiting).</summary>
    public bool CheckBatchSendHeart(RANKERTYPE type)
    {
        return GetHeartReadyFriends(type).Count > 0;
    }

    /// <summary>Sends a heart to every friend of the ranking that can take one now.</summary>
    public void RequestBatchSendHeart(RANKERTYPE type)
    {
        ListView<HallRankFriend> friends = GetHeartReadyFriends(type);
        if (friends.Count == 0)
        {
            return;
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_BATCH_SEND_HEART_REQ);
        CSBatchSendHeartReq req = msg.stBody.stCSBatchSendHeartReq;
        req.astFriend = new CSSendHeartReq[friends.Count];
        for (int i = 0; i < friends.Count; i++)
        {
            req.astFriend[i] = new CSSendHeartReq();
            StringHelper.strcpy(ref req.astFriend[i].szOpenID, ref friends[i].openID);
            req.astFriend[i].ullRoleID = friends[i].ullRolaId;
        }
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnBatchSendHeartRes);
    }

    /// <summary>Sends a heart to the friend.</summary>
    public void RequestSendHeart(HallRankFriend friend)
    {
        if (null == friend)
        {
            return;
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_SEND_HEART_REQ);
        CSSendHeartReq req = msg.stBody.stCSSendHeartReq;
        StringHelper.strcpy(ref req.szOpenID, ref friend.openID);
        req.ullRoleID = friend.ullRolaId;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnSendHeartRes);
    }

    /// <summary>The friends on the received pages that can take a heart now (the player left out).</summary>
    private ListView<HallRankFriend> GetHeartReadyFriends(RANKERTYPE type)
    {
        ListView<HallRankFriend> ready = new ListView<HallRankFriend>();
        string selfOpenID = Singleton<AuthManager>.GetInstance().OpenID;
        foreach (var entry in _gameFriendRankList)
        {
            ListView<HallRankGameFriend> list = entry.Value;
            for (int i = 0; null != list && i < list.Count; i++)
            {
                if (list[i] != null && list[i].rankType == type && !list[i].sendTicketCooling
                    && StringHelper.BytesToString(list[i].openID) != selfOpenID)
                {
                    ready.Add(list[i]);
                }
            }
        }
        return ready;
    }

    private void OnSendHeartRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSSendHeartRes)
        {
            ssLogger.LogError(string.Format("Sending a heart failed: {0}", result));
            return;
        }
        CSSendHeartRes res = msg.stBody.stCSSendHeartRes;
        if (res.iResult != 0)
        {
            ssLogger.LogError(string.Format("Sending a heart failed, code:{0}", res.iResult));
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SendHeartFail"));
            return;
        }
        SetHeartCD(res.stResult);
        NotifySendHeartCDChanged();
    }

    private void OnBatchSendHeartRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSBatchSendHeartRes)
        {
            ssLogger.LogError(string.Format("Sending hearts failed: {0}", result));
            return;
        }
        CSBatchSendHeartRes res = msg.stBody.stCSBatchSendHeartRes;
        if (res.iResult != 0)
        {
            ssLogger.LogError(string.Format("Sending hearts failed, code:{0}", res.iResult));
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SendHeartFail"));
            return;
        }
        for (int i = 0; null != res.astResult && i < res.astResult.Length; i++)
        {
            SetHeartCD(res.astResult[i]);
        }
        NotifySendHeartCDChanged();
    }

    /// <summary>Keeps the friend's new wait before the next heart on every received page.</summary>
    private void SetHeartCD(CSSendHeartResult heart)
    {
        if (null == heart)
        {
            return;
        }
        foreach (var entry in _gameFriendRankList)
        {
            ListView<HallRankGameFriend> list = entry.Value;
            for (int i = 0; null != list && i < list.Count; i++)
            {
                if (list[i] != null && list[i].ullRolaId == heart.ullRoleID)
                {
                    list[i].sendTicketCDTime = heart.dwSendTicketCDTime;
                    list[i].sendTicketCooling = heart.dwSendTicketCDTime > 0;
                }
            }
        }
    }

    private void NotifySendHeartCDChanged()
    {
        if (null != onSendHeartCDChanged)
        {
            onSendHeartCDChanged();
        }
    }

    private void OnGameFriendRankRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSGameFriendRankRes)
        {
            ssLogger.LogError(string.Format("Game friend ranking failed: {0}", result));
            return;
        }
        CSGameFriendRankRes res = msg.stBody.stCSGameFriendRankRes;
        if (res.iResult != 0)
        {
            ssLogger.LogError(string.Format("Game friend ranking failed, code:{0}", res.iResult));
            return;
        }
        mGameFriendRankPageNum = res.wPageNum;
        mGameFriendRankTotalNum = (int)res.dwTotalNum;
        ListView<HallRankGameFriend> list = new ListView<HallRankGameFriend>();
        if (null != res.astFriend)
        {
            for (int i = 0; i < res.astFriend.Length; i++)
            {
                CSRankFriendInfo info = res.astFriend[i];
                if (null == info)
                {
                    continue;
                }
                HallRankGameFriend friend = new HallRankGameFriend();
                friend.rankType = RANKERTYPE.RANKERTYPE_GAME_FRIEND;
                StringHelper.strcpy(ref friend.openID, ref info.szOpenID);
                friend.ullRolaId = info.ullRoleID;
                friend.gameName = StringHelper.BytesToString(info.szRoleName);
                friend.socialName = StringHelper.BytesToString(info.szNickName);
                friend.iconUrl = StringHelper.BytesToString(info.szPortrait);
                friend.fightValue = info.dwFightValue;
                friend.faceFrameID = info.dwFaceFrameID;
                friend.profession = info.dwProfession;
                friend.resID = info.dwResID;
                friend.level = info.dwLevel;
                friend.lastLoginTime = info.ullLastLoginTime;
                friend.sendTicketCDTime = info.dwSendTicketCDTime;
                friend.sendTicketCooling = info.dwSendTicketCDTime > 0;
                list.Add(friend);
            }
        }
        _gameFriendRankList[res.wPage] = list;
        NotifyGameFriendRankChanged();
    }

    private void NotifyGameFriendRankChanged()
    {
        if (null != onGameFriendRankChanged)
        {
            onGameFriendRankChanged();
        }
    }
}
