using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// One arena on the client: the players the role may challenge, as the server last gave them.
/// </summary>
public class ArenaMgrBase
{
    public delegate void ArenaDelegate();

    /// <summary>Raised when a new list of players to challenge has arrived.</summary>
    public event ArenaDelegate onChallengeArenaPlayerChanged;

    /// <summary>The next refresh is skipped once, so the players shown now stay.</summary>
    public bool isIgnoreNextRefresh;

    /// <summary>The players to challenge are shown without their 3D models.</summary>
    public bool hideArenaPlayerMesh;

    /// <summary>The role's own standing in this arena.</summary>
    public ArenaSelfPlayer selfArenaPlayer = new ArenaSelfPlayer();

    private ArenaType mArenaType;
    private List<CSArenaPlayerInfo> mChallengePlayers = new List<CSArenaPlayerInfo>();

    public ArenaMgrBase(ArenaType type)
    {
        mArenaType = type;
    }

    public ArenaType arenaType
    {
        get { return mArenaType; }
    }

    /// <summary>The players to challenge, in the server's order.</summary>
    public List<CSArenaPlayerInfo> challengePlayers
    {
        get { return mChallengePlayers; }
    }

    public bool IsHideArenaPlayerMesh()
    {
        return hideArenaPlayerMesh;
    }

    /// <summary>The player to challenge chosen last (its info is shown), or null.</summary>
    public CSArenaPlayerInfo challengeTarget;

    /// <summary>
    /// Asks the server to challenge the chosen player; when it agrees, the challenge is fought in
    /// the dungeon it names and one challenge is used. lockScreen locks the screen until the answer;
    /// checkRemainCount refuses ([ArenaNoChallengeCount]) when no challenge is left.
    /// </summary>
    public void RequsetEnterArenaBattle(bool lockScreen, bool checkRemainCount)
    {
        if (challengeTarget == null)
        {
            return;
        }
        if (checkRemainCount && selfArenaPlayer.remainChallengeCnt == 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("ArenaNoChallengeCount"), null);
            return;
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_ARENA_START_CHALLENGE_REQ);
        msg.stBody.stCSArenaStartChallengeReq.bArenaType = (byte)mArenaType;
        msg.stBody.stCSArenaStartChallengeReq.ullRoleID = challengeTarget.ullRoleID;
        msg.stBody.stCSArenaStartChallengeReq.dwRank = challengeTarget.dwRank;
        if (lockScreen)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnEnterArenaBattleResLocked);
        }
        else
        {
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnEnterArenaBattleRes);
        }
    }

    private void OnEnterArenaBattleResLocked(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        OnEnterArenaBattleRes(result, msg);
    }

    private void OnEnterArenaBattleRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSArenaStartChallengeRes == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"), null);
            return;
        }
        CSArenaStartChallengeRes res = msg.stBody.stCSArenaStartChallengeRes;
        if (res.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("CommErrCode_" + res.iResult), null);
            return;
        }
        if (selfArenaPlayer.remainChallengeCnt > 0)
        {
            selfArenaPlayer.remainChallengeCnt--;
        }
        MonoSingleton<DungeonMgr>.GetInstance().EnterDungeon(res.wDungeonID, DungeonEnterType.NORMAL);
    }

    /// <summary>
    /// Asks the server for the players to challenge; refresh asks for a new set instead of the
    /// current one, and is skipped once while isIgnoreNextRefresh is set. lockScreen locks the
    /// screen until the answer.
    /// </summary>
    /// <summary>The role a friendly duel is asked for, as the duel shows it.</summary>
    public SocialPlayerInfo qieCuoTarget;

    /// <summary>
    /// Asks the server for a friendly duel with another role; when it agrees, the duel is fought in
    /// the dungeon it names.
    /// </summary>
    public void StartQieCuo(string openID, ulong roleID, string name, ushort resID, string iconUrl, uint faceFrameID, uint level)
    {
        qieCuoTarget = new SocialPlayerInfo();
        qieCuoTarget.gameName = name;
        qieCuoTarget.portrait = iconUrl;
        qieCuoTarget.frameIconID = faceFrameID;
        qieCuoTarget.resId = resID;
        qieCuoTarget.roleLevel = level;
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_ARENA_QIECUO_REQ);
        msg.stBody.stCSArenaQieCuoReq.szOpenID = StringHelper.StringToUTF8Bytes(openID);
        msg.stBody.stCSArenaQieCuoReq.ullRoleID = roleID;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnQieCuoRes);
    }

    private void OnQieCuoRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSArenaQieCuoRes == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"), null);
            return;
        }
        CSArenaQieCuoRes res = msg.stBody.stCSArenaQieCuoRes;
        if (res.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("CommErrCode_" + res.iResult), null);
            return;
        }
        MonoSingleton<DungeonMgr>.GetInstance().EnterDungeon(res.wDungeonID, DungeonEnterType.NORMAL);
    }

    public void RequestChallengeArenaPlayerInfo(bool refresh, bool lockScreen)
    {
        if (refresh && isIgnoreNextRefresh)
        {
            isIgnoreNextRefresh = false;
            return;
        }

        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_ARENA_CHALLENGE_PLAYER_INFO_REQ);
        msg.stBody.stCSArenaChallengePlayerInfoReq.bArenaType = (byte)mArenaType;
        msg.stBody.stCSArenaChallengePlayerInfoReq.bRefresh = (byte)(refresh ? 1 : 0);
        if (lockScreen)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnChallengeArenaPlayerInfoResLocked);
        }
        else
        {
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnChallengeArenaPlayerInfoRes);
        }
    }

    private void OnChallengeArenaPlayerInfoResLocked(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        OnChallengeArenaPlayerInfoRes(result, msg);
    }

    private void OnChallengeArenaPlayerInfoRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSArenaChallengePlayerInfoRes == null)
        {
            ssLogger.LogError(string.Format("Arena challenge players failed: {0}", result));
            return;
        }
        CSArenaChallengePlayerInfoRes res = msg.stBody.stCSArenaChallengePlayerInfoRes;
        if (res.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("CommErrCode_" + res.iResult), null);
            return;
        }
        mChallengePlayers.Clear();
        if (res.astPlayer != null)
        {
            mChallengePlayers.AddRange(res.astPlayer);
        }
        if (onChallengeArenaPlayerChanged != null)
        {
            onChallengeArenaPlayerChanged();
        }
    }
}
