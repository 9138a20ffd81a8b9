using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The friend rankings: the game-friend ranking, asked for from the server a page at a time and
/// kept by page. Listeners hear of a new page through onGameFriendRankChanged.
/// </summary>
public class RankMgr : Singleton<RankMgr>
{
    public delegate void RankChanged();

    public event RankChanged onGameFriendRankChanged;

    /// <summary>The pages of the game-friend ranking received so far, by page number.</summary>
    public DictionaryView<ushort, ListView<HallRankGameFriend>> _gameFriendRankList = new DictionaryView<ushort, ListView<HallRankGameFriend>>();

    private ushort mGameFriendRankPageNum;
    private int mGameFriendRankTotalNum;

    /// <summary>How many pages the game-friend ranking has (from the last reply).</summary>
    public ushort GameFriendRankPageNum
    {
        get { return mGameFriendRankPageNum; }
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
