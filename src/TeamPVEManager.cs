using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The team map's play state: the map and boss chosen, the countdown and heartbeat, the members'
/// status, the crystals opened, and what the player and the team do there (fighting small
/// monsters, gathering crystals). It sends the player's requests and turns the server's answers
/// and notifications into events the map (TeamPveMapManager) and its screens follow.
/// </summary>
public class TeamPVEManager : Singleton<TeamPVEManager>
{
    public delegate void TeamPveEvent();
    public delegate void TeamPveRoleAtPosEvent(ulong roleID, byte posNum);
    public delegate void TeamPvePosEvent(byte posNum);
    public delegate void TeamPveMonsterResultEvent(ulong roleID, byte posNum, byte fightResult, byte objID, byte objType);
    public delegate void TeamPveRefreshPosEvent(uint num, TeamPvePlayerPos[] posInfo);

    /// <summary>The team map scene is loaded and the map may be filled.</summary>
    public event TeamPveEvent EnterTeamPveMapFinish;
    /// <summary>The player is entering the team map.</summary>
    public event TeamPveEvent EnterTeamPveMap;
    /// <summary>The player attacks (the map looks for a small monster in reach).</summary>
    public event TeamPveEvent OnPlayerAttack;
    /// <summary>The player gathers (the map looks for a crystal in reach).</summary>
    public event TeamPveEvent OnGather;
    /// <summary>The player's gathering has run its time.</summary>
    public event TeamPveEvent OnEndGather;
    /// <summary>The server let the player fight a small monster; the fight is being loaded.</summary>
    public event TeamPveEvent OnStartFightSmallMonster;
    public event TeamPveEvent onRealStartFight;
    /// <summary>The server let the player gather a crystal.</summary>
    public event TeamPveEvent onRealStartGather;
    /// <summary>The team map is over.</summary>
    public event TeamPveEvent onBattleEnd;
    /// <summary>The other members are to be made again (after a reconnect).</summary>
    public event TeamPveEvent OnCreateOtherPlayers;
    /// <summary>A member started fighting the small monster at a place.</summary>
    public event TeamPveRoleAtPosEvent OnSamllMonsterFighting;
    /// <summary>A member started gathering the crystal at a (client) place.</summary>
    public event TeamPveRoleAtPosEvent onShuiJingInGathering;
    /// <summary>A small monster was beaten; a crystal appears at its place.</summary>
    public event TeamPveMonsterResultEvent OnKOSmallMonster;
    /// <summary>A fight with the small monster at a place was lost; the monster is free again.</summary>
    public event TeamPvePosEvent OnFightFailedEvent;
    /// <summary>The crystal at a (client) place was opened and goes away.</summary>
    public event TeamPvePosEvent OnShuiJingOver;
    /// <summary>New positions of the members.</summary>
    public event TeamPveRefreshPosEvent onRefreshPosEvent;

    /// <summary>The team map (activity map index) and the boss (section) chosen.</summary>
    public int mTeamPveIndex;
    public int mSelectBossIndex;
    /// <summary>True for a normal entry (join), false when coming back after a reconnect.</summary>
    public bool isNormalEnterOrRelogin = true;
    /// <summary>True until the map has been entered once (coming back from a fight is not the first time).</summary>
    public bool m_firsTimeEnter = true;

    /// <summary>The members on the map, by role id (shared with TeamPveMapManager).</summary>
    public DictionaryView<ulong, TeamPveInMapMemberInfo> mPlayerDic;
    public ListView<TeamPveMemberStatus> m_TeamPveMemberStatus = new ListView<TeamPveMemberStatus>();

    /// <summary>Seconds between heartbeats (0: none) and since the last one.</summary>
    public float intervalHeartTime;
    public float currentHeartTime;
    /// <summary>Set while the player goes back to the game server; no heartbeat or position is sent then.</summary>
    public bool isGoBackToGameServering;
    /// <summary>Set when the map's time is up.</summary>
    public bool isTimeOut;
    /// <summary>The countdown runs while startCount is set; timeLeft is in seconds.</summary>
    public bool startCount;
    public float timeLeft;
    /// <summary>The boss comes when its preparation (m_boosPrepareTimeLeft seconds) is over.</summary>
    public bool m_boosPrepareStart;
    public float m_boosPrepareTimeLeft;
    /// <summary>The crystals opened: those that call the boss and those that buff the team.</summary>
    public ushort m_haveOpenCallShuiJing;
    public ushort m_haveOpenBuffShuiJing;
    /// <summary>The (client) places of the crystals the player is gathering.</summary>
    public List<byte> mHasGatherShuijingPos = new List<byte>();
    /// <summary>The small monster the player fights, and the crystal it gathers (server and client place, type).</summary>
    public byte mSelfCurFightingMonsterNum;
    public byte mSelfCurGatherShuiJingServerNum;
    public byte mSelfCurGatherShuiJingType;
    public byte mSelfCurGatherShuiJingClientNum;

    /// <summary>The player's own status name, and whether the team leader paid diamonds for more rewards.</summary>
    public string selfStatusName = string.Empty;
    public bool isLeaderPaid;

    public override void Init()
    {
        SSNetwork network = MonoSingleton<SSNetwork>.GetInstance();
        network.RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_MONSTER_FIGHTING_NTF, OnMonsterFightingNtf);
        network.RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_MONSTER_RESULT_NTF, OnMonsterResultNtf);
        network.RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_OBJ_GATHERING_NTF, OnObjGatheringNtf);
        network.RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_OBJ_OPENED_NTF, OnObjOpenedNtf);
        network.RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_PLAYER_POS_NTF, OnPlayerPosNtf);
        network.RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_BOSS_PREPARE_NTF, OnBossPrepareNtf);
        network.RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_END_NTF, OnEndNtf);
    }

    /// <summary>
    /// Enters a team map (activity map index) to fight a boss (section) from the start: a normal
    /// entry, for the first time, with nothing opened yet. TeamPveMapLoadingState loads the map.
    /// </summary>
    public void EnterTeamPveMapOf(int teamPveIndex, int bossIndex)
    {
        mTeamPveIndex = teamPveIndex;
        mSelectBossIndex = bossIndex;
        isNormalEnterOrRelogin = true;
        m_firsTimeEnter = true;
        isTimeOut = false;
        m_haveOpenCallShuiJing = 0;
        m_haveOpenBuffShuiJing = 0;
        mHasGatherShuijingPos.Clear();
        // A map left without its end (e.g. after its time ran out) is taken down, so the new one joins afresh.
        if (TeamPveMapManager.HasInstance())
        {
            TeamPveMapManager.GetInstance().DestroySelf();
        }
        HallState hall = MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() as HallState;
        if (hall != null)
        {
            hall.forbidUnloadAtlas = true;
        }
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("TeamPveMapLoadingState");
    }

    /// <summary>Raises EnterTeamPveMap, then EnterTeamPveMapFinish: the state that loads the team map calls it once the scene is up.</summary>
    public void FinishEnterTeamPveMap()
    {
        if (EnterTeamPveMap != null)
        {
            EnterTeamPveMap();
        }
        if (EnterTeamPveMapFinish != null)
        {
            EnterTeamPveMapFinish();
        }
    }

    /// <summary>The player's attack button.</summary>
    public void PlayerAttack()
    {
        if (OnPlayerAttack != null)
        {
            OnPlayerAttack();
        }
    }

    /// <summary>The player's gather button.</summary>
    public void PlayerGather()
    {
        if (OnGather != null)
        {
            OnGather();
        }
    }

    /// <summary>Sets the countdown to the server's seconds left and starts it.</summary>
    public void SetTimeLeft(ushort seconds)
    {
        timeLeft = seconds;
        startCount = true;
    }

    /// <summary>The shown name of a status group (Localization key Team_PVE_Status_&lt;id&gt;).</summary>
    public string GetStatusNameByID(int statusGroupID)
    {
        return Localization.instance.Get("Team_PVE_Status_" + statusGroupID);
    }

    /// <summary>Keeps the player's own status name (from its entry in the team list).</summary>
    public void SetSelfStatusName(TeamPvePlayerInfo info)
    {
        if (info == null)
        {
            return;
        }
        selfStatusName = GetStatusNameByID((int)info.dwStatusGroupID);
        RefreshMemberStatu();
    }

    /// <summary>Whether the member is in the status list.</summary>
    public bool IsContainRole(ulong roleID)
    {
        for (int i = 0; i < m_TeamPveMemberStatus.Count; i++)
        {
            if (m_TeamPveMemberStatus[i].RoleID == roleID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Shows the members' status on the map screen.</summary>
    public void RefreshMemberStatu()
    {
        UITeamPveMapMainControl main = MonoSingleton<UITeamPveManager>.GetInstance().teamPveMapMainControl;
        if (main != null)
        {
            main.RefreshMemberStatus(m_TeamPveMemberStatus, selfStatusName);
        }
    }

    /// <summary>The team leader paid diamonds for more rewards.</summary>
    public void OnIsHavePay()
    {
        isLeaderPaid = true;
    }

    /// <summary>Shows how many crystals of a type are opened on the map screen.</summary>
    public void RefreshShowShuiJing(ushort openedCount, byte objType)
    {
        UITeamPveMapMainControl main = MonoSingleton<UITeamPveManager>.GetInstance().teamPveMapMainControl;
        if (main != null)
        {
            main.RefreshShuiJing(openedCount, objType);
        }
    }

    /// <summary>The boss's preparation is over: the countdown stops and the team is told the boss may be fought.</summary>
    public void bossPrepareOver()
    {
        m_boosPrepareStart = false;
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("Team_PVE_Boss_Ready"), null);
    }

    #region small monsters
    /// <summary>Asks to fight the small monster at a place; onRealStartFight follows when the server agrees.</summary>
    public void RequestFightSmallMonster(byte posNum)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TEAM_PVE_FIGHT_SMALL_MONSTER_REQ);
        msg.stBody.stCSTeamPveFightSmallMonsterReq.bPosNum = posNum;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnFightSmallMonsterRes);
    }

    private void OnFightSmallMonsterRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTeamPveFightSmallMonsterRes == null)
        {
            return;
        }
        if (msg.stBody.stCSTeamPveFightSmallMonsterRes.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("Team_PVE_Cannot_Fight"), null);
            return;
        }
        if (OnStartFightSmallMonster != null)
        {
            OnStartFightSmallMonster();
        }
        if (onRealStartFight != null)
        {
            onRealStartFight();
        }
    }

    /// <summary>Tells the server the player is back on the map after a small monster fight.</summary>
    public void RequestExitSmallDungeon()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TEAM_PVE_EXIT_SMALL_DUNGEON_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg);
    }

    private void OnMonsterFightingNtf(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTeamPveMonsterFightingNtf == null)
        {
            return;
        }
        CSTeamPveMonsterFightingNtf ntf = msg.stBody.stCSTeamPveMonsterFightingNtf;
        if (OnSamllMonsterFighting != null)
        {
            OnSamllMonsterFighting(ntf.ullRoleID, ntf.bPosNum);
        }
    }

    private void OnMonsterResultNtf(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTeamPveMonsterResultNtf == null)
        {
            return;
        }
        CSTeamPveMonsterResultNtf ntf = msg.stBody.stCSTeamPveMonsterResultNtf;
        if (ntf.bFightResult == 0)
        {
            if (OnFightFailedEvent != null)
            {
                OnFightFailedEvent(ntf.bPosNum);
            }
            return;
        }
        if (OnKOSmallMonster != null)
        {
            OnKOSmallMonster(ntf.ullRoleID, ntf.bPosNum, ntf.bFightResult, ntf.bObjID, ntf.bObjType);
        }
    }
    #endregion

    #region crystals
    /// <summary>Asks to start gathering the crystal at a (server) place; onRealStartGather follows when the server agrees.</summary>
    public void RequestStartOpenObj(short posNum, byte objType)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TEAM_PVE_START_OPEN_OBJ_REQ);
        msg.stBody.stCSTeamPveStartOpenObjReq.nPosNum = posNum;
        msg.stBody.stCSTeamPveStartOpenObjReq.bObjType = objType;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnStartOpenObjRes);
    }

    private void OnStartOpenObjRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTeamPveStartOpenObjRes == null)
        {
            return;
        }
        if (msg.stBody.stCSTeamPveStartOpenObjRes.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("Team_PVE_Cannot_Gather"), null);
            return;
        }
        if (onRealStartGather != null)
        {
            onRealStartGather();
        }
    }

    /// <summary>
    /// Starts gathering the crystal chosen (mSelfCurGatherShuiJing*): the map screen shows the
    /// gathering, and OnEndGather is raised when it has run its time.
    /// </summary>
    public void StartGather()
    {
        if (!mHasGatherShuijingPos.Contains(mSelfCurGatherShuiJingClientNum))
        {
            mHasGatherShuijingPos.Add(mSelfCurGatherShuiJingClientNum);
        }
        UITeamPveMapMainControl main = MonoSingleton<UITeamPveManager>.GetInstance().teamPveMapMainControl;
        if (main != null)
        {
            main.StartGatherProgress(EndGather);
        }
        else
        {
            EndGather();
        }
    }

    /// <summary>The gathering has run its time.</summary>
    public void EndGather()
    {
        if (OnEndGather != null)
        {
            OnEndGather();
        }
    }

    /// <summary>Opens the crystal gathered (server place, type, client place).</summary>
    public void RequestOpenObj(short posNum, byte objType, short clientPosNum)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TEAM_PVE_OPEN_OBJ_REQ);
        msg.stBody.stCSTeamPveOpenObjReq.nPosNum = posNum;
        msg.stBody.stCSTeamPveOpenObjReq.bObjType = objType;
        msg.stBody.stCSTeamPveOpenObjReq.nClientPosNum = clientPosNum;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnOpenObjRes);
    }

    private void OnOpenObjRes(CSMsgResult result, CSPKG msg)
    {
        // The player no longer gathers, whatever the answer; the crystal's going comes with CSTeamPveObjOpenedNtf.
        mHasGatherShuijingPos.Remove(mSelfCurGatherShuiJingClientNum);
        if (result == CSMsgResult.Success && msg != null && msg.stBody.stCSTeamPveOpenObjRes != null && msg.stBody.stCSTeamPveOpenObjRes.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("Team_PVE_Cannot_Gather"), null);
        }
    }

    private void OnObjGatheringNtf(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTeamPveObjGatheringNtf == null)
        {
            return;
        }
        CSTeamPveObjGatheringNtf ntf = msg.stBody.stCSTeamPveObjGatheringNtf;
        if (onShuiJingInGathering != null)
        {
            onShuiJingInGathering(ntf.ullRoleID, ntf.bClientPos);
        }
    }

    /// <summary>A crystal was opened: counts it (call or buff), shows the counts, and takes it off the map.</summary>
    private void OnObjOpenedNtf(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTeamPveObjOpenedNtf == null)
        {
            return;
        }
        CSTeamPveObjOpenedNtf ntf = msg.stBody.stCSTeamPveObjOpenedNtf;
        mHasGatherShuijingPos.Remove(ntf.bClientPos);
        if (ntf.bObjType == (byte)TeamPveObjType.KOBJTYPE_CALL)
        {
            m_haveOpenCallShuiJing += 1;
            RefreshShowShuiJing(m_haveOpenCallShuiJing, ntf.bObjType);
        }
        else
        {
            m_haveOpenBuffShuiJing += 1;
            RefreshShowShuiJing(m_haveOpenBuffShuiJing, ntf.bObjType);
        }
        if (OnShuiJingOver != null)
        {
            OnShuiJingOver(ntf.bClientPos);
        }
    }
    #endregion

    private void OnPlayerPosNtf(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTeamPvePlayerPosNtf == null)
        {
            return;
        }
        CSTeamPvePlayerPosNtf ntf = msg.stBody.stCSTeamPvePlayerPosNtf;
        uint playerCount = ntf.dwNum;
        if (playerCount > ntf.astPlayerPos.Length)
        {
            playerCount = (uint)ntf.astPlayerPos.Length;
        }
        if (onRefreshPosEvent != null)
        {
            onRefreshPosEvent(playerCount, ntf.astPlayerPos);
        }
    }

    private void OnBossPrepareNtf(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTeamPveBossPrepareNtf == null)
        {
            return;
        }
        m_boosPrepareTimeLeft = msg.stBody.stCSTeamPveBossPrepareNtf.wPrepareSec;
        m_boosPrepareStart = true;
    }

    /// <summary>The team map is over: the countdown and heartbeat stop and the map is left.</summary>
    private void OnEndNtf(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null)
        {
            return;
        }
        startCount = false;
        intervalHeartTime = 0;
        m_boosPrepareStart = false;
        if (onBattleEnd != null)
        {
            onBattleEnd();
        }
    }
}
