/*
 * Runs the client side of the team PvE map. Init subscribes to TeamPVEManager events and server
 * notifications, then sends either a join request or a reconnect request. EnterMapCrou prepares
 * asset bundles and creates the local player, then takes the first-entry,
 * return-from-small-dungeon or relogin path, chosen by the isNormalEnterOrRelogin and
 * m_firsTimeEnter flags on TeamPVEManager. Teammate records flow from server notifications through
 * InitCharacter into mInMapPlayerDic and mCreateList, and CreateOtherPlayer turns them into
 * OtherPlayerMovement avatars. Monsters and crystals share the npcPoints slots by position number,
 * and a killed monster is replaced by a crystal in its slot. Update ticks the countdowns and the
 * heartbeat, whose values live on TeamPVEManager.
 */
using PkgCS;
using UnityEngine;
using Assets.Scripts.Common;
using System.Collections.Generic;
using System.Collections;
using PkgData;
using System.Linq;
using System;

/// <summary>
/// Scene singleton. Its public Transform and GameObject fields are scene references that the
/// spawning code reads. Its private lists hold the per-session state for players, monsters and
/// crystals.
/// </summary>
public class TeamPveMapManager : MonoSingleton<TeamPveMapManager>
{
    #region Feild
    /// <summary>
    /// Spawn position for the first entry. RefreshPlayerMove also treats a ScenePos whose raw
    /// components equal these three values as a position to ignore.
    /// </summary>
    private const int Team_PVE_INIT_POS_X =  40;
    private const int Team_PVE_INIT_POS_Y = 0;
    private const int Team_PVE_INIT_POS_Z = 0;
    //站位点
    public Transform standPoint;

    /// <summary>
    /// Parent transform under which InitOnePlayer creates teammate avatar meshes.
    /// </summary>
    public Transform playerPoint;
    public Transform startPoint;
    public Transform midPoint;
    public Transform endPoint;
    /// <summary>
    /// Indexed by monster position number. CreateEnemy and CreateShuijing parent their instances
    /// here, then read child index 2 of the slot for the head point and mesh.
    /// </summary>
    public Transform[] npcPoints;
    /// <summary>
    /// Ground particles indexed by the same position number. CreateShuiJingAfterDestroy activates
    /// one when a crystal appears in that slot.
    /// </summary>
    public GameObject[] particleShuiJing;
    /// <summary>
    /// Effect activated together with bossGo once enough call crystals have been opened.
    /// </summary>
    public GameObject bossParticel;
    /// <summary>
    /// Boss object that StartOpenBoss shows or hides. OnGatherShuiJing tries the boss crystal only
    /// while it is active.
    /// </summary>
    public GameObject bossGo;
    // 固定镜头脚本
    public FixedFamilyMapCamera fixCamera;

    //玩家坐标系Y值
    private float CONST_Y = 0f;
    /// <summary>
    /// CreatePlayer returns immediately while this is true.
    /// </summary>
    public bool masterCreated = false;

    /// <summary>
    /// Reused move data that CreatePlayer fills before it initialises the local PlayerMovement.
    /// </summary>
    private FamilyMapMove playerInitMove = new FamilyMapMove();
    //Actor主体对象
    private GameObject m_actorGameObject = null;
    /// <summary>
    /// Holds the crystal instance most recently produced by CreateShuijing, which also returns it.
    /// </summary>
    private GameObject m_shuijingGameObject = null;
    //小怪
    public int m_SmallMonsterIndex = 0;
    //玩家数据键值对，key:RoleID,value
    private DictionaryView<ulong, TeamPveInMapMemberInfo> mInMapPlayerDic = new DictionaryView<ulong, TeamPveInMapMemberInfo>();
    /// <summary>
    /// Roster of teammate records, in arrival order. CreateOtherPlayer walks the whole list, and
    /// InitOnePlayer skips roles that already have an avatar, so entries stay here after they are
    /// spawned.
    /// </summary>
    private ListView<TeamPveInMapMemberInfo> mCreateList = new ListView<TeamPveInMapMemberInfo>();
    /// <summary>
    /// Movement components of teammate avatars that have been spawned, matched by _roleId. Clearing
    /// this list makes the next CreateOtherPlayer spawn every teammate again.
    /// </summary>
    private ListView<OtherPlayerMovement> mPlayerMovementList = new ListView<OtherPlayerMovement>();
    /// <summary>
    /// Monsters currently on the map. Code locates them by posNum, which is also their npcPoints
    /// index.
    /// </summary>
    private ListView<MonsterMapInfo> mMonsterMapInfoList = new ListView<MonsterMapInfo>();
    /// <summary>
    /// Crystals on the map. clientPosNum is their slot in npcPoints and is used for destroy and
    /// gathering-state lookups; posNum is the number sent back in server requests.
    /// </summary>
    private ListView<ShuiJinMapInfo> mShuijinMapInfoList = new ListView<ShuiJinMapInfo>();
    private ListView<RolePosInfo> mRolePosInfo = new ListView<RolePosInfo>();
    /// <summary>
    /// Full paths of the bundles loaded by PrepareAssetBundle, kept so that UnloadAssetBundle can
    /// release exactly those.
    /// </summary>
    private List<string> mBundleList = null;

    public int m_curFightSmallMonsterIndex = 0;//当前加载的小怪下标
    public int m_curGatherShuiJingIndex = 0;//当前采集的水晶下标
    /// <summary>
    /// Update shows the timeout failure UI only while this is true, and resets it so the UI is
    /// shown once.
    /// </summary>
    private bool isEnterFinish = false;//是否进入过副本
    /// <summary>
    /// Set at the end of PrepareAssetBundle. InitAllEnemyInMapWhenRelogin waits for it and then
    /// clears it. firstEnter and normal secondEnter also clear it, so the next map entry loads the
    /// bundles again.
    /// </summary>
    private bool hasPrepareAssetBundle = false;
    /// <summary>
    /// Local player pose captured just before a small-monster fight is requested; CreatePlayer
    /// restores it on later entries.
    /// </summary>
    private Vector3 curPos = new Vector3(0, 0, 0);
    private Vector3 curAngel = new Vector3(0, 0, 0);
    private Vector3 fixCameraCurPos = new Vector3(0, 0, 0);
    private Vector3 fixCameraCurAngel = new Vector3(0, 0, 0);
    /// <summary>
    /// Camera local position and local euler angles captured with the player pose; InitFixCamera
    /// puts them back when the map is not being entered for the first time.
    /// </summary>
    private Vector3 recordCameraTrans = new Vector3(0, 0, 0);
    #endregion
    /// <summary>
    /// Exposes m_actorGameObject. CreateEnemy overwrites it with each monster instance, so after
    /// spawning it refers to the last monster created.
    /// </summary>
    public GameObject actorGameObject
    {
        get
        {
            return m_actorGameObject;
        }
        set
        {
            m_actorGameObject = value;
        }
    }
    /// <summary>
    /// All handlers are registered before the join or reconnect request is sent, so any reply or
    /// notification that follows the send finds its handler.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        TeamPVEManager.GetInstance().EnterTeamPveMapFinish += OnEnterTeamPveMapFinish;
        TeamPVEManager.GetInstance().EnterTeamPveMap += OnEnterPveMap;
        TeamPVEManager.GetInstance().OnPlayerAttack += OnAttackState;
        TeamPVEManager.GetInstance().OnGather += OnGatherShuiJing;
        TeamPVEManager.GetInstance().OnSamllMonsterFighting += OnSamllMonsterInFight;
        TeamPVEManager.GetInstance().OnKOSmallMonster += OnSmallMonsterKo;
        TeamPVEManager.GetInstance().OnEndGather += OnGatherEnd;
        TeamPVEManager.GetInstance().OnShuiJingOver += OnGatherOver;
        TeamPVEManager.GetInstance().OnStartFightSmallMonster += OnStartFightSmall;
        TeamPVEManager.GetInstance().OnFightFailedEvent += OnFightFailed;
        TeamPVEManager.GetInstance().onShuiJingInGathering += OnShuiJingInGathering;
        TeamPVEManager.GetInstance().onBattleEnd += OnBattleEnd;
        TeamPVEManager.GetInstance().onRealStartFight += OnRealStartFightSmallMonster;
        TeamPVEManager.GetInstance().onRealStartGather += OnRealStartGatherShuiJing;
        TeamPVEManager.GetInstance().onRefreshPosEvent += OnRefreshPosEvent;
        TeamPVEManager.GetInstance().OnCreateOtherPlayers += OnCreateOtherPlayer;
        //增加玩家信息到达监听
        MonoSingleton<SSNetwork>.GetInstance().RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_PLAYER_INFO_NTF, OnPlayerInfoToOtherNTF);
        //增加其他玩家信息到达监听
        MonoSingleton<SSNetwork>.GetInstance().RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_OTHER_PLAYER_INFO_NTF, OnOtherInfoToPlayer);
        //销毁玩家接收通知
        MonoSingleton<SSNetwork>.GetInstance().RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_ERASE_PLAYER_NTF, OnErasePlayer);
        //更新玩家坐标
        MonoSingleton<SSNetwork>.GetInstance().RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_UPDATE_POS_NTF, OnUpdatePosNTF);
        //断线重连发送信息
        MonoSingleton<SSNetwork>.GetInstance().RegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_RELOGIN_NTF, OnReLoginOtherInfoToPlayer);

        // Hands TeamPVEManager the same dictionary instance, so entries added or removed here are
        // seen there without copying.
        TeamPVEManager.GetInstance().mPlayerDic = mInMapPlayerDic;

        // True sends an apply-join request; false sends the reconnect request, whose replies
        // arrive through OnReLoginOtherInfoToPlayer.
        if (TeamPVEManager.GetInstance().isNormalEnterOrRelogin)
        {
            ReqJoin();
        }
        else
        {
            ReqReloginReq();
        }
    }
    //销毁场景信息，取消通知
    public override void DestroySelf()
    {
        // Event unsubscription mirrors Init but is skipped when no TeamPVEManager instance exists;
        // the network notifications are unregistered in every case.
        if (TeamPVEManager.HasInstance())
        {
            TeamPVEManager.GetInstance().EnterTeamPveMapFinish -= OnEnterTeamPveMapFinish;
            TeamPVEManager.GetInstance().EnterTeamPveMap -= OnEnterPveMap;
            TeamPVEManager.GetInstance().OnPlayerAttack -= OnAttackState;
            TeamPVEManager.GetInstance().OnGather -= OnGatherShuiJing;
            TeamPVEManager.GetInstance().OnSamllMonsterFighting -= OnSamllMonsterInFight;
            TeamPVEManager.GetInstance().OnKOSmallMonster -= OnSmallMonsterKo;
            TeamPVEManager.GetInstance().OnEndGather -= OnGatherEnd;
            TeamPVEManager.GetInstance().OnShuiJingOver -= OnGatherOver;
            TeamPVEManager.GetInstance().OnStartFightSmallMonster -= OnStartFightSmall;
            TeamPVEManager.GetInstance().OnFightFailedEvent -= OnFightFailed;
            TeamPVEManager.GetInstance().onShuiJingInGathering -= OnShuiJingInGathering;
            TeamPVEManager.GetInstance().onBattleEnd -= OnBattleEnd;
            TeamPVEManager.GetInstance().onRealStartFight -= OnRealStartFightSmallMonster;
            TeamPVEManager.GetInstance().onRealStartGather -= OnRealStartGatherShuiJing;
            TeamPVEManager.GetInstance().onRefreshPosEvent -= OnRefreshPosEvent;
            TeamPVEManager.GetInstance().OnCreateOtherPlayers -= OnCreateOtherPlayer;
        }
        
        //销毁玩家信息到达监听
        MonoSingleton<SSNetwork>.GetInstance().UnRegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_PLAYER_INFO_NTF, OnPlayerInfoToOtherNTF);
        //销毁其他玩家信息到达监听
        MonoSingleton<SSNetwork>.GetInstance().UnRegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_OTHER_PLAYER_INFO_NTF, OnOtherInfoToPlayer);
        //销毁玩家
        MonoSingleton<SSNetwork>.GetInstance().UnRegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_ERASE_PLAYER_NTF, OnErasePlayer);
        //更新玩家坐标
        MonoSingleton<SSNetwork>.GetInstance().UnRegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_UPDATE_POS_NTF, OnUpdatePosNTF);
        //断线重连
        MonoSingleton<SSNetwork>.GetInstance().UnRegisterServerNotification(CSCMDID.CSCMD_TEAM_PVE_RELOGIN_NTF, OnReLoginOtherInfoToPlayer);
        //卸载资源
        UnloadAssetBundle();

        base.DestroySelf();
    }
    //初始化摄像头
    private void InitFixCamera(Transform master)
    {
        FixedFamilyMapCamera cam = MonoSingleton<TeamPveMapManager>.GetInstance().fixCamera;
        if (cam == null)
        {
          // Falls back to the component on the main camera when the inspector reference is empty.
          cam = Camera.main.GetComponent<FixedFamilyMapCamera>();
        }
        if (cam != null)
        {
            cam.InitCamera();
            cam.center = master;
            if (!TeamPVEManager.GetInstance().m_firsTimeEnter)
            {
              cam.transform.localPosition = recordCameraTrans;
                cam.transform.localEulerAngles = fixCameraCurAngel;
            }
        }
    }
    //生成自己的玩家模型
    public void CreatePlayer()
    {
        if (masterCreated)
        {
            return;
        }
        GameObject characterLeader = MonoSingleton<LeaderCharacterManager>.GetInstance().GetLeaderActorGO();
        if (this.standPoint != null && characterLeader != null)
        {
            CharacterManager.FormartActorGO(characterLeader, standPoint, "Idle", 3);
        }
        GameObject meshGO = null;
        Transform meshTransform = characterLeader.transform.Find("Mesh");
        if (null != meshTransform)
        {
            meshGO = meshTransform.gameObject;
        }
        if (meshGO != null)
        {
            //客户端给角色挂载动画切片库
            CharacterMeshTools.AttachAnimationClips(meshGO.transform, EActorAnimClassifyByScene.Dungeon);
        }
        if (this.standPoint != null)
        {
            // A new PlayerMovement is added on every call that passes the masterCreated guard;
            // OnAttackState later fetches one with GetComponent.
            PlayerMovement movement = standPoint.gameObject.AddComponent<PlayerMovement>();
            if (TeamPVEManager.GetInstance().m_firsTimeEnter)
            {
             
                playerInitMove.pos.x = Team_PVE_INIT_POS_X;
                playerInitMove.pos.y = Team_PVE_INIT_POS_Y;
                playerInitMove.pos.z = Team_PVE_INIT_POS_Z;
            }
            else
            {
               
                playerInitMove.pos.x = curPos.x;
                playerInitMove.pos.y = curPos.y;
                playerInitMove.pos.z = curPos.z;
                playerInitMove.angle.x = curAngel.x;
                playerInitMove.angle.y = curAngel.y;
                playerInitMove.angle.z = curAngel.z;
            }
            //初始化移动组件 初始化位置 角度
            if (movement != null)
            {
                movement.Init(playerInitMove);
            }
            //初始化摄像机位置
            InitFixCamera(standPoint);
        }

    }
    //创建队友玩家
    public void CreateOtherPlayer()
    {

        for (int i = 0; i < mCreateList.Count; i++)
        {
              InitOnePlayer(mCreateList[i]);
        }
    }
    private void OnEnterTeamPveMapFinish()
    {
        // Runs the entry sequence as a coroutine on this component.
        StartCoroutine(EnterMapCrou());
    }
    /// <summary>
    /// Branches after the player is created: normal entry on the first visit runs firstEnter;
    /// normal entry on later visits runs secondEnter; relogin on a later visit runs secondEnter;
    /// relogin on the first visit only clears m_firsTimeEnter, because
    /// InitAllEnemyInMapWhenRelogin, started from the relogin notification, builds the monsters in
    /// that case.
    /// </summary>
    public IEnumerator EnterMapCrou()
    {
        if (!hasPrepareAssetBundle)
        {
            // Bundles must be loaded before CreatePlayer and the enemy spawning below instantiate
            // prefabs from them.
            yield return Boot.StartGlobalCoroutine(PrepareAssetBundle());
        }
        CreatePlayer();
        if (TeamPVEManager.GetInstance().isNormalEnterOrRelogin)
        {
            if (TeamPVEManager.GetInstance().m_firsTimeEnter)
            {
                firstEnter();
            }
            else
            {
                secondEnter();
            }
        }
        if (!TeamPVEManager.GetInstance().isNormalEnterOrRelogin)
        {

            if (!TeamPVEManager.GetInstance().m_firsTimeEnter)
            {
                secondEnter();
            }
            else
            {
                TeamPVEManager.GetInstance().m_firsTimeEnter = false;
            }
        }
        isEnterFinish = true;
        //等待主角模型加载完成
        while (true)
        {
            if (this.standPoint.transform.childCount == 0)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }

        MonoSingleton<Boot>.GetInstance().LateDestroyGameObject("UILoadingRoot", 0.2f);
        MonoSingleton<Boot>.GetInstance().LateDestroyGameObject("UILoadingRoot", 0.2f);
        yield break;
    }
    //第一次进入PVE
    public void firstEnter()
    {
        // Cleared so the next call to EnterMapCrou loads the bundles again.
        hasPrepareAssetBundle = false;
        CreateOtherPlayer();
        int mTeamPveIndex = TeamPVEManager.GetInstance().mTeamPveIndex;
        int mSelectBossIndex = TeamPVEManager.GetInstance().mSelectBossIndex;
        int calID = TeamPveDataManager.GetInstance().GetCallIDByIndex(mTeamPveIndex, mSelectBossIndex);
        InitAllEnemyInMap((uint)calID);
        TeamPVEManager.GetInstance().m_firsTimeEnter = false;
        isEnterFinish = true;
    }
    //进入小怪副本后再次进入PVE地图时候调用
    public void secondEnter()
    {
       
        // On the relogin path the flag is left alone, because InitAllEnemyInMapWhenRelogin waits
        // for it and clears it itself.
        if (TeamPVEManager.GetInstance().isNormalEnterOrRelogin)
        {
            hasPrepareAssetBundle = false;
        }
        InitEnemyAndShuijing();
        TeamPVEManager.GetInstance().RequestExitSmallDungeon();
        isEnterFinish = true;

    }
    //断线重连后发送调用
    public void OnCreateOtherPlayer()
    {
        CreateOtherPlayer();
    }
    //收到其他玩家的坐标信息，增加玩家到玩家列表
    public void OnPlayerInfoToOtherNTF(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (int)CSCMDID.CSCMD_TEAM_PVE_PLAYER_INFO_NTF)
        {
            CSTeamPveMyPlayerInfoToOtherNtf synPos = msg.stBody.stCSTeamPveMyPlayerInfoToOtherNtf;
            if (synPos != null)
            {
                PlayerBriefInfo playerInfo = synPos.stPlayerBriefInfo.stBriefInfo;
                // A byte value of 1 marks the team leader.
                bool isLeader = synPos.stPlayerBriefInfo.bIsLeader == 1;
                if (playerInfo != null)
                {
                    TeamPveInMapMemberInfo newPlayer = InitCharacter(synPos.stPlayerBriefInfo.stBriefInfo, ConvertMove(playerInfo.stBaseRoleInfo.ullCurRoleID,playerInfo.stScenePos, playerInfo.iEulerAngles), playerInfo.stScenePos,isLeader);
                }
            }
        }
        CreateOtherPlayer();
    }
    /// <summary>
    /// Restores the whole map after a reconnect. Clearing the movement list makes the later
    /// CreateOtherPlayer respawn every teammate. Each listed player is handled: the local player's
    /// entry only updates its own status name, and the others go through InitCharacter with their
    /// status name. Then the indices, heartbeat interval, remaining time and team data are
    /// restored, and a coroutine rebuilds monsters and crystals once the bundles are ready.
    /// </summary>
    public void OnReLoginOtherInfoToPlayer(CSMsgResult result, CSPKG msg)
    {
        //断线重连开始倒计时
        mPlayerMovementList.Clear();
        TeamPVEManager.GetInstance().startCount = true;
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (int)CSCMDID.CSCMD_TEAM_PVE_RELOGIN_NTF)
        {
            CSTeamPveReloginNtf selfInfo = msg.stBody.stCSTeamPveReloginNtf;
            if (selfInfo != null)
            {
                //自身信息
                for (int i = 0; i < selfInfo.bNum; i++)
                {
                    PlayerBriefInfo playerInfo = selfInfo.astOtherPlayerList[i].stBriefInfo;
                    TeamPvePlayerInfo teamPlayer = selfInfo.astOtherPlayerList[i];
                    // The local player's own entry is recognised by comparing against the leader
                    // character's code.
                    if (playerInfo.stBaseRoleInfo.ullCurRoleID == MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code)
                    {
                        TeamPVEManager.GetInstance().SetSelfStatusName(teamPlayer);
                        continue;
                    }
                    string statusName = TeamPVEManager.GetInstance().GetStatusNameByID((int)teamPlayer.dwStatusGroupID);
                    bool isLeader = teamPlayer.bIsLeader == 1;
                    if (playerInfo != null)
                    {
                        TeamPveInMapMemberInfo newPlayer = InitCharacter(playerInfo, ConvertMove(playerInfo.stBaseRoleInfo.ullCurRoleID,playerInfo.stScenePos, playerInfo.iEulerAngles), playerInfo.stScenePos, isLeader, statusName);
                    }
                }
                //地图信息
                //策划表数据
                TeamPVEManager.GetInstance().mTeamPveIndex = (int)selfInfo.dwIndexID;
                TeamPVEManager.GetInstance().mSelectBossIndex = (int)selfInfo.dwSectionID;
                TeamPVEManager.GetInstance().intervalHeartTime = selfInfo.wHeartBeaTick;
                int calID = TeamPveDataManager.GetInstance().GetCallIDByIndex(TeamPVEManager.GetInstance().mTeamPveIndex, TeamPVEManager.GetInstance().mSelectBossIndex);
                bool hasAddDiamond = selfInfo.bHasLeaderDiamondAdd == 1 ? true : false;
                // A flag value of 1 triggers TeamPVEManager.OnIsHavePay.
                if (hasAddDiamond)
                {
                    TeamPVEManager.GetInstance().OnIsHavePay();
                }
                TeamPVEManager.GetInstance().SetTimeLeft(selfInfo.wLeftSec);
                // With no team present, a SelfTeamEntity is built from the message and registered;
                // otherwise the existing team is updated in place with ChangeData.
                if (TeamActivityMgr.GetInstance().SelfTeam == null)
                {
                    SelfTeamEntity teamInformation = new SelfTeamEntity();
                    teamInformation.SetData(selfInfo.stTeam);
                    teamInformation.Initialize();
                    
                    TeamActivityMgr.GetInstance().SetCurTeamActivity(selfInfo.stTeam.dwActivityID);
                    TeamActivityMgr.GetInstance().SelfTeam = teamInformation;
                }
                else
                {
                    SelfTeamEntity teamInformation = TeamActivityMgr.GetInstance().SelfTeam;
                    teamInformation.ChangeData(selfInfo.stTeam);
                }
              
                // The coroutine waits for the bundles from EnterMapCrou, then spawns monsters,
                // removes those whose slots already hold crystals, and spawns teammates.
                StartCoroutine(InitAllEnemyInMapWhenRelogin((uint)calID, selfInfo.bShuijingNum, selfInfo.astPveShuijingList));
            }
        }
    }
    //重连后收到的所有玩家的坐标信息
    public void OnOtherInfoToPlayer(CSMsgResult result, CSPKG msg)
    {
        TeamPVEManager.GetInstance().startCount = true;
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (int)CSCMDID.CSCMD_TEAM_PVE_OTHER_PLAYER_INFO_NTF)
        {
            CSTeamPveOtherPlayerInfoToMeNtf synPos = msg.stBody.stCSTeamPveOtherPlayerInfoToMeNtf;
            if (synPos != null)
            {
                TeamPVEManager.GetInstance().timeLeft = synPos.wLeftSeconds;
                for (int i = 0; i < synPos.bNum; i++)
                {
                    PlayerBriefInfo playerinfo = synPos.astOtherPlayerList[i].stBriefInfo;
                    TeamPvePlayerInfo teamPlayer = synPos.astOtherPlayerList[i];
                    bool isLeader = teamPlayer.bIsLeader == 1;
                    if (playerinfo != null)
                    {
                        TeamPveInMapMemberInfo newPlayer = InitCharacter(playerinfo, ConvertMove(playerinfo.stBaseRoleInfo.ullCurRoleID, playerinfo.stScenePos, playerinfo.iEulerAngles), playerinfo.stScenePos,isLeader);
                    }
                  
                }
            }
        }
        CreateOtherPlayer();
    }
    //玩家断开连接 清掉这个玩家
    public void OnErasePlayer(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (int)CSCMDID.CSCMD_TEAM_PVE_ERASE_PLAYER_NTF)
        {
            CSTeamPveBattleErasePlayerNtf eraseNtf = msg.stBody.stCSTeamPveBattleErasePlayerNtf;
            TeamPveInMapMemberInfo info = null;
            if (TeamPVEManager.GetInstance().mPlayerDic != null)
            {
                if (TeamPVEManager.GetInstance().mPlayerDic.ContainsKey(eraseNtf.ullRoleID))
                {
                    TeamPVEManager.GetInstance().mPlayerDic.TryGetValue(eraseNtf.ullRoleID, out info);
                }

            }
            // The member keeps its entry in the status list and is only flagged offline, so
            // InitCharacter can flag it online again if the player returns.
            for (int i = 0; i < TeamPVEManager.GetInstance().m_TeamPveMemberStatus.Count; i++)
            {
                if(TeamPVEManager.GetInstance().m_TeamPveMemberStatus[i].RoleID == eraseNtf.ullRoleID)
                {
                    TeamPVEManager.GetInstance().m_TeamPveMemberStatus[i].isOffline = true;
                    TeamPVEManager.GetInstance().RefreshMemberStatu();
                }
            }
            if (info != null)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("Team_PVE_SomeoneOffLine", info.character.name), null);
            }
            DestoryOnePlayer(eraseNtf.ullRoleID);
        }
    }
    //销毁成员
    private void DestoryOnePlayer(ulong roleId)
    {
        if (mInMapPlayerDic.ContainsKey(roleId))
        {
            mInMapPlayerDic.Remove(roleId);
        }
        for (int i = 0; i < mCreateList.Count; i++)
        {
            if (mCreateList[i].character.code == roleId)
            {
                mCreateList.Remove(mCreateList[i]);
                break;
            }
        }
        for (int i = 0; i < mPlayerMovementList.Count; i++)
        {
            OtherPlayerMovement opm = mPlayerMovementList[i];
            if (opm == null)
                continue;
            if (opm._roleId == roleId)
            {
                GameObject RoleMesh = opm.gameObject;
                if (null != RoleMesh)
                {
                    mPlayerMovementList.Remove(opm);
                    GameObject.Destroy(RoleMesh);
                }
                break;
            }
        }
        MonoSingleton<UITeamPveManager>.GetInstance().teamPveFollowTargetControl.DeleteRole(roleId); 
    }
    /// <summary>
    /// Server coordinates are in thousandths: x = 12500 becomes 12.5f, and y is forced to CONST_Y.
    /// The angle is divided as an integer before it becomes a float, so 90500 gives 90 and the
    /// fraction is dropped.
    /// </summary>
    private FamilyMapMove ConvertMove(ulong roleID,ScenePos stPos, int angle)
    {
        result.roleId = roleID;
        result.pos.x = stPos.x / 1000f;
        result.pos.y = CONST_Y;
        result.pos.z = stPos.z / 1000f;
        result.angle.x = 0f;
        result.angle.y = angle / 1000;
        result.angle.z = 0f;
        return result;
    }
    /// <summary>
    /// Shared instance that every ConvertMove call fills and returns.
    /// </summary>
    private FamilyMapMove result = new FamilyMapMove();

    //生成玩家
    private void InitOnePlayer(TeamPveInMapMemberInfo otherPlayerInfo)
    {
        Character chara = otherPlayerInfo.character;
        if (IsPlayerExist(chara.code))
        {
            return;
        }
        FamilyMapMove move = otherPlayerInfo.initPos;
        // The position comes from scenePos, which OnRefreshPosEvent may have updated since the
        // record was created.
        move.pos.x = otherPlayerInfo.scenePos.x;
        move.pos.y = otherPlayerInfo.scenePos.y;
        move.pos.z = otherPlayerInfo.scenePos.z;
        // No avatar is built when the character data id is 0 or playerPoint is missing.
        // RefreshPlayerMove then finds no movement component and does nothing.
        if (chara.data.wID > 0 && null != playerPoint)
        {
            Transform trans = CharacterMeshTools.CreateAvaterMesh(playerPoint, chara, 3, "Idle", false, true);
            // On mesh failure the method returns before any movement component is added, so a
            // later CreateOtherPlayer tries this role again.
            if (trans == null)
            {
                ssLogger.LogError("FamilyMapMananger CharacterMeshTools.CreateAvaterMesh null ");
                return;
            }
            Animation anim = trans.GetComponent<Animation>();
            if ((bool)anim)
                anim.cullingType = AnimationCullingType.BasedOnRenderers;

            // Avatar objects are named "player" followed by the role code.
            trans.name = "player" + chara.code;
            trans.gameObject.SetActive(true);
            OtherPlayerMovement movement = trans.gameObject.AddComponent<OtherPlayerMovement>();
            //初始化移动组件 初始化位置 角度
            if (movement != null)
            {
                movement.Init(move);
                mPlayerMovementList.Add(movement);
            }
            MonoSingleton<UITeamPveManager>.GetInstance().teamPveFollowTargetControl.InitPlayer(chara, trans);
        }
        RefreshPlayerMove(otherPlayerInfo.character.code, otherPlayerInfo.scenePos);
    }
    //判断是否该玩家已经存在
    private bool IsPlayerExist(ulong roleID)
    {
        for (int i = 0; i < mPlayerMovementList.Count; i++)
        {
            if (mPlayerMovementList[i]._roleId == roleID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Builds a Character from the first pile entry and stores it in the dictionary and the roster,
    /// then updates the shared member-status list. It returns null when the pile id is 0, the
    /// character is the local leader, or the role is already in the dictionary. Example: a teammate
    /// erased by OnErasePlayer is gone from the dictionary but still in the status list, so on
    /// return it is re-added here and its isOffline flag is set back to false.
    /// </summary>
    TeamPveInMapMemberInfo InitCharacter(PlayerBriefInfo info, FamilyMapMove moveInfo, ScenePos scenePos, bool isTeamLeader , string statusName = "")
    {
        RoleBriefPile roleBriefPile = info.stBaseRoleInfo.stBriefAttrInfo.astInfo[0];
        if (roleBriefPile != null)
        {

            if (roleBriefPile.ullPileID != 0)
            {
                string nickname = StringHelper.BytesToString(info.stBaseRoleInfo.szRoleName);
                Character chara = FormartTargetLeader(roleBriefPile, info.stBaseRoleInfo.ullCurRoleID, nickname);

                if (chara != null && chara.code != MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code && !mInMapPlayerDic.ContainsKey(chara.code))
                {
                    chara.JuexingLevel = (uint)info.stBaseRoleInfo.stBriefJuexingInfo.wJuexingLevel;

                    uint wingsRank = info.stBaseRoleInfo.stBriefWingsInfo.wWingsRank;
                    byte wingsBShow = info.stBaseRoleInfo.stBriefWingsInfo.bShow;
                    // 显示翅膀
                    if (wingsRank > 0 && wingsBShow > 0)
                    {
                        AddAvatarConfWing(chara, wingsRank);
                    }

                    //保存PvE玩家信息
                    TeamPveInMapMemberInfo newPlayer = new TeamPveInMapMemberInfo(chara, moveInfo, scenePos);
                    mInMapPlayerDic.Add(chara.code, newPlayer);
                    mCreateList.Add(newPlayer);
                    TeamPveMemberStatus status = new TeamPveMemberStatus(chara.code,chara.name,false,isTeamLeader,statusName);
                    // A new role gets a status entry; a known role has every matching entry marked
                    // online. The status UI is refreshed after either path.
                    if (!TeamPVEManager.GetInstance().IsContainRole(chara.code))
                    {
                        TeamPVEManager.GetInstance().m_TeamPveMemberStatus.Add(status);
                    }
                    else
                    {
                        for(int i = 0; i < TeamPVEManager.GetInstance().m_TeamPveMemberStatus.Count; i++)
                        {
                            if(TeamPVEManager.GetInstance().m_TeamPveMemberStatus[i].RoleID == chara.code)
                            {
                                TeamPVEManager.GetInstance().m_TeamPveMemberStatus[i].isOffline = false;
                            }
                        }
                    }
                    TeamPVEManager.GetInstance().RefreshMemberStatu();
                    return newPlayer;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Creates a leader-style Character from the role's pile equipment, passed by ref, then
    /// refreshes its equipment, magic weapon and leader info with the given flags.
    /// </summary>
    public Character FormartTargetLeader(RoleBriefPile pile, ulong roleId, string name)
    {
        Character leader = MonoSingleton<CharacterManager>.GetInstance().CreateLeaderCharacter(roleId, name, pile.dwNum, ref pile.astInfo, true);
        MonoSingleton<CharacterManager>.GetInstance().RefreshEquipmentAndMagicWeapon(leader, leader.EquipmentList, ref pile.astInfo, true);
        MonoSingleton<LeaderCharacterManager>.GetInstance().RefreshLeaderInfo(leader, pile,false);
        return leader;
    }

    //上报坐标信息
    public void RepotPos(Vector3 pos, Vector3 angle)
    {
        if (TeamPVEManager.GetInstance().isGoBackToGameServering)
        {
            return;
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TEAM_PVE_SYN_SCEN_POSITION_REQ);
        CSTeamPveSynScenePositionReq synPos = msg.stBody.stCSTeamPveSynScenePositionReq;
        synPos.stScenePos.x = Mathf.RoundToInt(pos.x * 1000);
        synPos.stScenePos.z = Mathf.RoundToInt(pos.z * 1000);
        synPos.iEulerAngles = Mathf.RoundToInt(angle.y * 1000);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg);
    }
    /// <summary>
    /// Moves the matching teammate avatar. Updates for roles with no avatar, such as ones not yet
    /// spawned or cleared before a fight, are dropped.
    /// </summary>
    public void OnUpdatePosNTF(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (int)CSCMDID.CSCMD_TEAM_PVE_UPDATE_POS_NTF)
        {
            CSTeamPveSynScenePositionNtf synPos = msg.stBody.stCSTeamPveSynScenePositionNtf;
            //获取角色ID
            ulong roleID = synPos.ullRoleID;
            //转换坐标
            FamilyMapMove moveInfo = ConvertMove(synPos.ullRoleID,synPos.stScenePos, synPos.iEulerAngles);
            for (int j = 0; j < mPlayerMovementList.Count; j++)
            {
                OtherPlayerMovement opm = mPlayerMovementList[j];
                if (opm._roleId == roleID)
                {
                    opm.OnPlayerMove(moveInfo);
                    break;
                }
            }
        }
    }
    //刷新一个玩家的坐标
    public void RefreshPlayerMove(ulong roleId,ScenePos scenePos)
    {
        if(scenePos.x == Team_PVE_INIT_POS_X && scenePos.y == Team_PVE_INIT_POS_Y && scenePos.z == Team_PVE_INIT_POS_Z)
        {
            return;
        }
        FamilyMapMove moveInfo = ConvertMove(roleId,scenePos, 0);
        for (int j = 0; j < mPlayerMovementList.Count; j++)
        {
            OtherPlayerMovement opm = mPlayerMovementList[j];
            if (opm._roleId == roleId)
            {
                opm.OnPlayerMove(moveInfo);
                break;
            }
        }
    }
    //进入PVE地图 申请入队
    private void ReqJoin()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TEAM_PVE_APPLY_JOIN_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, RspJoin);
    }
    //入队响应
    public void RspJoin(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (int)CSCMDID.CSCMD_TEAM_PVE_APPLY_JOIN_RES)
        {
            CSApplyJoinMultiPveRes resMsg = msg.stBody.stCSApplyJoinMultiPveRes;
            if (resMsg.bResult == (byte)0)
            {
                TeamPVEManager.GetInstance().intervalHeartTime = (float)resMsg.dwHeartBeaTick;
            }
        }
    }

    //断线重连，重进PVE
    private void ReqReloginReq()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TEAM_PVE_RECONNECT_REQ);
        CSTeamPveReloginReq ReloginReqInfo = msg.stBody.stCSTeamPveReloginReq;
        ReloginReqInfo.bNone = 0;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, RspRelogin);
    }
    //断线重连响应
    public void RspRelogin(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (int)CSCMDID.CSCMD_TEAM_PVE_RELOGIN_RES)
        {
            CSTeamPveReloginRes resMsg  = msg.stBody.stCSTeamPveReloginRes;
            if(resMsg.bResult == (byte)TeamPvePveTimeOutResult.TeamPveNoEnoughTime)
            {
                TeamPVEManager.GetInstance().isTimeOut = true;
            }
        }
    }
    #region PveInMap
    //创建PVE地图成功
    public void OnEnterPveMap()
    {
    }

    //point1 攻击  状态
    public void OnAttackState()
    {
        PlayerMovement pm = standPoint.gameObject.GetComponent<PlayerMovement>();
        pm.SetAttackState();
        CheckStartFightCondition();
    }


    //出现宝石可以 start 采集
    public void OnGatherShuiJing()
    {
        CheckStartGatherCondition();
        if (bossGo.activeSelf)
        {
            CheckStartOpenBigShuiJing();
        }
    }
    //小怪处于战斗状态
    public void OnSamllMonsterInFight(ulong roleID, byte posNum)
    {
        for (int i = 0; i < mMonsterMapInfoList.Count; i++)
        {
            if (mMonsterMapInfoList[i].posNum == posNum)
            {
                mMonsterMapInfoList[i].isInFighting = true;
            }
        }
    }
    /// <summary>
    /// Matches by slot (clientPosNum), not by server number.
    /// </summary>
    public void OnShuiJingInGathering(ulong roleID, byte posNum)
    {
        for (int i = 0; i < mShuijinMapInfoList.Count; i++)
        {
            if (mShuijinMapInfoList[i].clientPosNum == posNum)
            {
                mShuijinMapInfoList[i].isInGathering = true;
            }
        }
    }
    #region boss攻击
    //Point1攻击的时候判定点击击中了小怪 开始战斗逻辑
    public void CheckStartFightCondition()
    {
        Vector2D vPoint = new Vector2D((int)standPoint.position.x, (int)standPoint.position.z);

        for (int i = 0; i < mMonsterMapInfoList.Count; i++)
        {
            Vector2D monsterPoint = new Vector2D((int)mMonsterMapInfoList[i].pos.position.x, (int)mMonsterMapInfoList[i].pos.position.z);
            ulong dist = vPoint.Dist(monsterPoint);
            if (dist <= 4)
            {

                //记录角色信息
                curPos.x = standPoint.position.x;
                curPos.y = standPoint.position.y;
                curPos.z = standPoint.position.z;
                curAngel.x = standPoint.eulerAngles.x;
                curAngel.y = standPoint.eulerAngles.y;
                curAngel.z = standPoint.eulerAngles.z;
                //记录摄像机信息
                fixCameraCurPos.x = fixCamera.transform.position.x;
                fixCameraCurPos.y = fixCamera.transform.position.y;
                fixCameraCurPos.z = fixCamera.transform.position.z;
                recordCameraTrans = fixCamera.transform.localPosition;
                fixCameraCurAngel = fixCamera.transform.localEulerAngles;
                m_curFightSmallMonsterIndex = i;
                // Clearing the list makes teammates respawn when the map is loaded again; until
                // then their position updates are dropped.
                mPlayerMovementList.Clear();

                TeamPVEManager.GetInstance().RequestFightSmallMonster(mMonsterMapInfoList[i].posNum);
                TeamPVEManager.GetInstance().mSelfCurFightingMonsterNum = mMonsterMapInfoList[i].posNum;
            }
        }


    }
    /// <summary>
    /// Relies on m_curFightSmallMonsterIndex having been set by CheckStartFightCondition. Clearing
    /// isEnterFinish keeps the timeout UI in Update from showing while the dungeon loads.
    /// </summary>
    public void OnRealStartFightSmallMonster()
    {

        StartFight(mMonsterMapInfoList[m_curFightSmallMonsterIndex].monsterpro.iLevelId);
        isEnterFinish = false;
    }
    /// <summary>
    /// Forwards the server's go-ahead to TeamPVEManager to begin gathering.
    /// </summary>
    public void OnRealStartGatherShuiJing()
    {
        TeamPVEManager.GetInstance().StartGather();
    }
    public void OnStartFightSmall()
    {

    }
    //战斗结束
    public void OnFightFailed(byte pos)
    {
        for (int i = 0; i < mMonsterMapInfoList.Count; i++)
        {
            if (mMonsterMapInfoList[i].posNum == pos)
            {
                mMonsterMapInfoList[i].isInFighting = false;
            }
        }
    }
    #endregion

    #region 水晶
    //Point1采集的时候判定是否采集到水晶
    public void CheckStartGatherCondition()
    {
        Vector2D vPoint = new Vector2D((int)standPoint.position.x, (int)standPoint.position.z);

        for (int i = 0; i < mShuijinMapInfoList.Count; i++)
        {
            Vector2D shuijinPoint = new Vector2D((int)mShuijinMapInfoList[i].pos.position.x, (int)mShuijinMapInfoList[i].pos.position.z);
            ulong dist = vPoint.Dist(shuijinPoint);
            if (dist <= 4)
            {

                TeamPVEManager.GetInstance().mSelfCurGatherShuiJingServerNum = mShuijinMapInfoList[i].posNum;
                TeamPVEManager.GetInstance().mSelfCurGatherShuiJingType = mShuijinMapInfoList[i].type;
                TeamPVEManager.GetInstance().mSelfCurGatherShuiJingClientNum = mShuijinMapInfoList[i].clientPosNum;
                TeamPVEManager.GetInstance().RequestStartOpenObj((short)mShuijinMapInfoList[i].posNum, mShuijinMapInfoList[i].type);
            }
        }
    }
    //采集bossbuff水晶球
    public void CheckStartOpenBigShuiJing()
    {
        Vector2D vPoint = new Vector2D((int)standPoint.position.x, (int)standPoint.position.z);
        Vector2D shuijinPoint = new Vector2D((int)bossGo.transform.position.x, (int)bossGo.transform.position.z);
        ulong dist = vPoint.Dist(shuijinPoint);
        if (dist <= 5)
        {
            ReqStartMatirx();
        }
    }
    //水晶采集结束
    public void OnGatherEnd()
    {
        TeamPVEManager.GetInstance().RequestOpenObj((short)TeamPVEManager.GetInstance().mSelfCurGatherShuiJingServerNum, TeamPVEManager.GetInstance().mSelfCurGatherShuiJingType, (short)TeamPVEManager.GetInstance().mSelfCurGatherShuiJingClientNum);
    }
    #endregion

    #endregion

    #region Other
    //打怪
    public void StartFight(int levelID)
    {
        DungeonInfo info = null;
        //验证副本是否合法
        info = Singleton<DungeonDataManager>.GetInstance().GetDungeonInfo((ushort)levelID);
        MonoSingleton<DungeonMgr>.GetInstance().CreateDungeon(info, DungeonEnterType.NORMAL);
        MonoSingleton<DungeonMgr>.GetInstance().CurDungeon.enterType = DungeonEnterType.TEAMPVE;

        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("LoadingState");
    }
    //初始化所有敌人
    public void InitAllEnemyInMap(uint callMapID)
    {
        mMonsterMapInfoList.Clear();

        for (uint i = 0; i < TeamPveDataManager.GetInstance().GetMonsterCount(callMapID); i++)
        {

            MonsterPro monsterpro = TeamPveDataManager.GetInstance().GetMonsterByPos(callMapID, i);
            if (monsterpro != null)
            {
                int monsterid = monsterpro.iId;
                GameObject enemy_name;
                GameObject enemyObj = CreateEnemy(monsterid, i, out enemy_name);
                MonsterMapInfo newMonster = new MonsterMapInfo(npcPoints[i], monsterpro, (byte)i, false, enemyObj);
                newMonster.enemyName = enemy_name;
                mMonsterMapInfoList.Add(newMonster);
            }
        }
    }
    //断线重连，初始化小怪地图信息
    public IEnumerator InitAllEnemyInMapWhenRelogin(uint callMapID, ushort num, TeamPveShuijingInfo[] teamPveShuiJingList)
    {
        // Waits each frame until PrepareAssetBundle, started from EnterMapCrou, has finished, so
        // the prefabs below can be loaded.
        while (!hasPrepareAssetBundle)
        {
            yield return null;
        }
        mMonsterMapInfoList.Clear();
        for (uint i = 0; i < TeamPveDataManager.GetInstance().GetMonsterCount(callMapID); i++)
        {

            MonsterPro monsterpro = TeamPveDataManager.GetInstance().GetMonsterByPos(callMapID, i);
            if (monsterpro != null)
            {
                int monsterid = monsterpro.iId;
                GameObject enemy_name;
                GameObject enemyObj = CreateEnemy(monsterid, i, out enemy_name);
                MonsterMapInfo newMonster = new MonsterMapInfo(npcPoints[i], monsterpro, (byte)i, false, enemyObj);
                newMonster.enemyName = enemy_name;
                mMonsterMapInfoList.Add(newMonster);
            }
        }
        //关闭小怪
        InitEnemyAndShuijingWhenRelogin(num, teamPveShuiJingList);
        //请求副本时把伙伴加载上
        CreateOtherPlayer();
        // Cleared so the next map entry loads the bundles again.
        hasPrepareAssetBundle = false;
        yield break;

    }
    //加载小怪打完再进副本
    public void InitEnemyAndShuijing()
    {
        for (int i = 0; i < mMonsterMapInfoList.Count; i++)
        {
            GameObject enemy_name;
            m_actorGameObject = CreateEnemy(mMonsterMapInfoList[i].monsterpro.iId, mMonsterMapInfoList[i].posNum,out enemy_name);
            mMonsterMapInfoList[i].enemyObj = m_actorGameObject;
            mMonsterMapInfoList[i].pos = npcPoints[mMonsterMapInfoList[i].posNum] as Transform;
            mMonsterMapInfoList[i].enemyName = enemy_name;
        }
        for (int i = 0; i < mShuijinMapInfoList.Count; i++)
        {


                if (mShuijinMapInfoList[i].ShuiJingObj == null)
                {
                    GameObject obj_name;
                    m_shuijingGameObject = CreateShuijing(mShuijinMapInfoList[i].clientPosNum, out obj_name, mShuijinMapInfoList[i].posNum, mShuijinMapInfoList[i].type);
                mShuijinMapInfoList[i].ShuiJingName = obj_name;
                    mShuijinMapInfoList[i].ShuiJingObj = m_shuijingGameObject;
                    mShuijinMapInfoList[i].pos = npcPoints[mShuijinMapInfoList[i].clientPosNum] as Transform;

                }

        }
        OpenBoss();
    }
    //断线重连，小怪打完再进副本
    public void InitEnemyAndShuijingWhenRelogin(ushort num, TeamPveShuijingInfo[] teamPveShuiJingList)
    {
        for (int j = 0; j < num; j++)
        {
            for (int i = 0; i < mMonsterMapInfoList.Count; i++)
            {
                if (mMonsterMapInfoList[i].posNum == teamPveShuiJingList[j].bClientPos)
                {
                    DestroyEnemy(mMonsterMapInfoList[i].posNum);
                    break;
                }
            }
        }
        for (int j = 0; j < num; j++)
        {
            //objStatus 0是新挖出来没有被打过的整体。1是被打过但是没有收获结果的
            if (teamPveShuiJingList[j].bObjStatus == 0 || teamPveShuiJingList[j].bObjStatus == 1)
            {
                // Passes role 0 and fight result 1, and uses bObjID minus one as the config index,
                // so bObjID 1 reads entry 0.
                StartCoroutine(CreateShuiJingAfterDestroy(0, teamPveShuiJingList[j].bClientPos, 1, (byte)(teamPveShuiJingList[j].bObjID - 1), teamPveShuiJingList[j].bObjType));
                continue;
            }
            if (teamPveShuiJingList[j].bObjType == 0)
            {
                TeamPVEManager.GetInstance().m_haveOpenCallShuiJing += 1;
                TeamPVEManager.GetInstance().RefreshShowShuiJing(TeamPVEManager.GetInstance().m_haveOpenCallShuiJing, teamPveShuiJingList[j].bObjType);
            }
            else
            {
                TeamPVEManager.GetInstance().m_haveOpenBuffShuiJing += 1;
                TeamPVEManager.GetInstance().RefreshShowShuiJing(TeamPVEManager.GetInstance().m_haveOpenBuffShuiJing, teamPveShuiJingList[j].bObjType);
            }
        }
        OpenBoss();
    }
    /// <summary>
    /// Tries LOD prefabs first. With CharacterLOD 2 it tries "&lt;name&gt;_lod2" and then the plain
    /// name. At the VeryHigh level it also tries "_lod1" before the plain name. The instance is
    /// parented to the slot with its local transform reset, and it is given a name label and
    /// animation clips.
    /// </summary>
    public GameObject CreateEnemy(int monsterid, uint pos, out GameObject enemy_name)
    {
        enemy_name = null;
        Character chara = Assets.Scripts.Common.MonoSingleton<CharacterManager>.GetInstance().CreateCharacter((uint)monsterid);
        string sPath = chara.PrefabPath;
        UnityEngine.Object prefab = null;
        if (QualityMgr.CharacterLOD > 0)
        {
            prefab = Assets.Scripts.Common.MonoSingleton<BundleMgr>.GetInstance().LoadObject(String.Format("{0}_lod{1}", chara.BundlePrefabName, QualityMgr.CharacterLOD), EBundleType.Prefab, StringHelper.BytesToString(chara.data.szAssetBundle));
        }
        if (null == prefab && QualityMgr.CharacterLOD == (int)EActorLodPrefabType.VeryHigh)
        {
            prefab = Assets.Scripts.Common.MonoSingleton<BundleMgr>.GetInstance().LoadObject(String.Format("{0}_lod1", chara.BundlePrefabName), EBundleType.Prefab, StringHelper.BytesToString(chara.data.szAssetBundle));
        }

        if (null == prefab)
        {
            prefab = Assets.Scripts.Common.MonoSingleton<BundleMgr>.GetInstance().LoadObject(chara.BundlePrefabName, EBundleType.Prefab, StringHelper.BytesToString(chara.data.szAssetBundle));
        }

        if (null != prefab)
        {
            m_actorGameObject = Instantiate(prefab) as GameObject;
        }
        if (m_actorGameObject != null)
        {
            Transform trans = npcPoints[pos];
            m_actorGameObject.transform.parent = trans;
            m_actorGameObject.transform.localPosition = Vector3.zero;
            m_actorGameObject.transform.localScale = new Vector3(1, 1, 1);
            m_actorGameObject.transform.localRotation = Quaternion.identity;
            //绑定头顶信息
            Transform point = npcPoints[pos].GetChild(2);
            if (point != null)
            {
                Transform child_point = point.Find("HeadPoint");
                if (child_point != null)
                {
                    enemy_name = MonoSingleton<UITeamPveManager>.GetInstance().teamPveFollowTargetControl.InitObjName(chara.name, child_point);
                }
            }

            Transform meshTransform = point != null ? point.Find("Mesh") : null;
            GameObject meshGO = null;
            if (null != meshTransform)
            {
                meshGO = meshTransform.gameObject;
            }
            if (meshGO != null)
            {
                CharacterMeshTools.AttachAnimationClips(meshGO.transform, EActorAnimClassifyByScene.Dungeon,false);
            }

            // The mesh and weapon are grayed with the stone texture. Idle is then played at speed
            // 0 from time 0, so the model stays on its first frame.
            if (null != meshTransform)
            {
                //变灰
                string grayTexturePath = "StoneCharacter/Bluestone";
                MonoSingleton<CharacterManager>.GetInstance().GrayMesh(meshTransform, grayTexturePath);
                MonoSingleton<CharacterManager>.GetInstance().GrayWeaponMesh(meshTransform, grayTexturePath);
                Animation anim = meshTransform.GetComponent<Animation>();
                if (null != anim)
                {
                    string animName = "Idle";
                    if (null != anim.GetClip(animName))
                    {
                        anim[animName].speed = 0f;
                        anim[animName].time = 0f;
                        anim.Play(animName);
                       
                    }
                }
            }

        }
        return m_actorGameObject;
    }
    //杀死敌人
    public void DestroyEnemy(byte posNum)
    {
        for (int i = 0; i < mMonsterMapInfoList.Count; i++)
        {
            if (mMonsterMapInfoList[i].posNum == posNum)
            {
                if(mMonsterMapInfoList[i].enemyObj != null)
                {
                    GameObject.Destroy(mMonsterMapInfoList[i].enemyObj);
                }
                if(mMonsterMapInfoList[i].enemyName != null)
                {
                    GameObject.Destroy(mMonsterMapInfoList[i].enemyName);
                }
                mMonsterMapInfoList.Remove(mMonsterMapInfoList[i]);
            }
        }
    }
    /// <summary>
    /// Same as DestroyEnemy but for crystals, keyed by slot. OpenBoss then re-evaluates the boss.
    /// </summary>
    public void DestroyShuijing(byte posNum)
    {
        for (int i = 0; i < mShuijinMapInfoList.Count; i++)
        {
            if (mShuijinMapInfoList[i].clientPosNum == posNum)
            {
                if(mShuijinMapInfoList[i].ShuiJingObj != null)
                {
                    GameObject.Destroy(mShuijinMapInfoList[i].ShuiJingObj);

                }
                if(mShuijinMapInfoList[i].ShuiJingName != null)
                {
                    GameObject.Destroy(mShuijinMapInfoList[i].ShuiJingName);
                }
                mShuijinMapInfoList.Remove(mShuijinMapInfoList[i]);
            }
        }
        OpenBoss();
    }
    /// <summary>
    /// Returns null when the slot is missing. Call-type crystals use the first prefab and their
    /// name comes from the call-crystal config; any other type uses the second prefab and the
    /// boss-buff config. The name stays null when objID is beyond the config count. The prefab is
    /// loaded with Resources.Load, not from bundles.
    /// </summary>
    public GameObject CreateShuijing(uint pos, out GameObject obj_name,byte objID,byte objType)
    {
        obj_name = null;
        if (npcPoints[pos] == null)
        {
            return null;
        }
        string sPath;
        string name = null;
        if (objType == (byte) TeamPveObjType.KOBJTYPE_CALL)
        {
            sPath = "Prefabs/MiningActivity/pvp_pve_01_shuijing01";
            int mTeamPveIndex = TeamPVEManager.GetInstance().mTeamPveIndex;
            int mSelectBossIndex = TeamPVEManager.GetInstance().mSelectBossIndex;
            int calID = TeamPveDataManager.GetInstance().GetCallIDByIndex(mTeamPveIndex, mSelectBossIndex);
            ShuiJingPro[] callPro = TeamPveDataManager.GetInstance().GetCallShuiJing(calID);
            if(objID < TeamPveDataManager.GetInstance().GetCallShuiJingNum(calID))
            {
                name = StringHelper.BytesToString(callPro[objID].szName);
            }
        }
        else
        {

            sPath = "Prefabs/MiningActivity/pvp_pve_01_shuijing02";
            int mTeamPveIndex = TeamPVEManager.GetInstance().mTeamPveIndex;
            int mSelectBossIndex = TeamPVEManager.GetInstance().mSelectBossIndex;
            int calID = TeamPveDataManager.GetInstance().GetCallIDByIndex(mTeamPveIndex, mSelectBossIndex);
            NormalShuiJingPro[] buffPro = TeamPveDataManager.GetInstance().GetCallBossBuffShuiJing(calID);
            if (objID < TeamPveDataManager.GetInstance().GetCallBossBuffShuiJingNum(calID))
            {
                name = StringHelper.BytesToString(buffPro[objID].szName);
            }
        }
        UnityEngine.Object shuijingObj = null;
        shuijingObj = Resources.Load(sPath);

        if (null != shuijingObj)
        {
            m_shuijingGameObject = Instantiate(shuijingObj) as GameObject;
        }
        if (m_shuijingGameObject != null)
        {
            Transform trans = npcPoints[pos];
            m_shuijingGameObject.transform.parent = trans;
            m_shuijingGameObject.transform.localPosition = Vector3.zero;
            Transform point = npcPoints[pos].GetChild(2);
            if (point != null)
            {
                Transform child_point = point.Find("HeadPoint");
                if (child_point != null)
                {
                    obj_name = MonoSingleton<UITeamPveManager>.GetInstance().teamPveFollowTargetControl.InitObjName(name, child_point);
                }
            }
        }
        return m_shuijingGameObject;
    }
    //怪物被打死
    public void OnSmallMonsterKo(ulong ullRoleID, byte monsterPosNum, byte bFightResult, byte bObjID, byte bObjType)
    {
        //先杀死怪物
        DestroyEnemy(monsterPosNum);
        //再创建水晶球
        StartCoroutine(CreateShuiJingAfterDestroy(ullRoleID, monsterPosNum, bFightResult, bObjID, bObjType));

    }

    /// <summary>
    /// Object.Destroy takes effect at the end of the frame, so this polls until the slot has fewer
    /// than three children before spawning. It stops without spawning when TeamPVEManager lists the
    /// slot in mHasGatherShuijingPos. A list entry is added even when no crystal object was
    /// created, so the slot is still tracked.
    /// </summary>
    public IEnumerator CreateShuiJingAfterDestroy(ulong ullRoleID, byte monsterPosNum, byte bFightResult, byte bObjID, byte bObjType)
    {
        while (true)
        {
            if (npcPoints != null && npcPoints[monsterPosNum] != null)
            {
                if (npcPoints[monsterPosNum].childCount >= 3)
                {
                    yield return null;
                }
                else
                {
                    break;
                }
            }
            yield return null;
        }
        //判断主角是否在采集水晶球
        if (TeamPVEManager.GetInstance().mHasGatherShuijingPos.Contains(monsterPosNum))
        {
            yield break;
        }
        //释放地面水晶采集粒子
        if (particleShuiJing != null)
        {
            if (particleShuiJing[monsterPosNum] != null)
            {
                particleShuiJing[monsterPosNum].SetActive(true);
            }
        }
        GameObject obj_name;
        GameObject shuijinObj = CreateShuijing(monsterPosNum, out obj_name, bObjID, bObjType);
        if (shuijinObj != null)
        {
            ShuiJinMapInfo shuijinInfo = new ShuiJinMapInfo(npcPoints[monsterPosNum],bObjType, false, shuijinObj,bObjID,monsterPosNum);
            shuijinInfo.ShuiJingName = obj_name;
            mShuijinMapInfoList.Add(shuijinInfo);
        }
        else
        {
            ShuiJinMapInfo shuijinInfo = new ShuiJinMapInfo(npcPoints[monsterPosNum], bObjType, false, null,bObjID, monsterPosNum);
            mShuijinMapInfoList.Add(shuijinInfo);
            shuijinInfo.ShuiJingName = obj_name;
        }
        yield break;
    }

    /// <summary>
    /// Removes the crystal in the given slot, which also re-evaluates the boss.
    /// </summary>
    public void OnGatherOver(byte posNum)
    {
        DestroyShuijing(posNum);

    }
    public void OpenBoss()
    {
        StartCoroutine(StartOpenBoss());
    }
    /// <summary>
    /// Waits each frame until bossGo exists, then compares the opened call crystals with the
    /// configured count. Example: with 3 configured, 2 opened keeps the boss hidden, and 3 shows it
    /// with its particle and a 2-second camera shake.
    /// </summary>
    public IEnumerator StartOpenBoss()
    {
        while (true)
        {
            if (bossGo == null)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }
        int index = TeamPVEManager.GetInstance().mTeamPveIndex;
        int sectionIndex = TeamPVEManager.GetInstance().mSelectBossIndex;
        int calid = TeamPveDataManager.GetInstance().GetCallIDByIndex(index, sectionIndex);
        ushort shuijingNum = (ushort)TeamPveDataManager.GetInstance().GetCallShuiJingNum(calid);

        //开   水晶  之后 创建boss
        if (TeamPVEManager.GetInstance().m_haveOpenCallShuiJing >= TeamPveDataManager.GetInstance().GetCallShuiJingNum(calid))
        {
            if (bossParticel != null)
            {
                bossParticel.SetActive(true);
            }
            if (bossGo != null)
            {
                bossGo.SetActive(true);
                FixedCamera fixedCamera = Camera.main.GetComponent<FixedCamera>();
                //获取镜头震动相机脚本，调用震动方法
                if (null != fixedCamera)
                {
                    fixedCamera.Shake(new Vector3(1, 1, 1), 2f);//震动的强度Vector3(1,1,1)，震动的时间2秒
                }
            }
        }
        else
        {
            if (bossGo != null)
            {
                bossGo.SetActive(false);
            }
        }
    }
    //请求开启boss匹配
    private void ReqStartMatirx()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default, string.Empty, false);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TEAM_PVE_WETHER_CAN_START_MATRIX_REQ);
        CSTeamPveWetherCanStartMatrixReq wetherReq = msg.stBody.stCSTeamPveWetherCanStartMatrixReq;
        wetherReq.bNone = 0;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResStartMatirx);

    }

    /// <summary>
    /// bResult 0 opens the team detail panel and hides the joystick. Results 13 and 11 each show
    /// their own localized tip, and any other value does nothing beyond unlocking the screen.
    /// </summary>
    public void ResStartMatirx(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (int)CSCMDID.CSCMD_TEAM_PVE_WETHER_CAN_START_MATRIX_RAS)
        {
            CSTeamPveWetherCanStartMatrixRes startRes = msg.stBody.stCSTeamPveWetherCanStartMatrixRes;
            if (startRes.bResult == 0)
            {
                MonoSingleton<UITeamPveManager>.GetInstance().teamPVEActivityTeamDetail.controlEnabled = true;
                MonoSingleton<UITeamPveManager>.GetInstance().teamPVEActivityTeamDetail.RefreshContent();
                MonoSingleton<UITeamPveManager>.GetInstance().teamPveMapMainControl.joystick.SetActive(false);
            }
            else if (startRes.bResult == 13)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("Team_PVE_Cannot_Open"), null);
            }
            else if (startRes.bResult == 11)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("TEAM_PVE_SOMEONE_IN_FIGHTING"), null);
            }
        }
    }

    /// <summary>
    /// Clicking the NPC sends the same start-matrix request without the distance check.
    /// </summary>
    public void OnClickNPC(GameObject obj)
    {
        ReqStartMatirx();
    }
    /// <summary>
    /// All timers use RealTime.deltaTime. The match countdown stops at 0. The boss-prepare
    /// countdown calls bossPrepareOver when it reaches 0.
    /// </summary>
    private void Update()
    {
        if (TeamPVEManager.GetInstance().startCount)
        {
            TeamPVEManager.GetInstance().timeLeft -= RealTime.deltaTime;
            if (TeamPVEManager.GetInstance().timeLeft <= 0)
            {
                TeamPVEManager.GetInstance().timeLeft = 0;
            }
        }
        if (TeamPVEManager.GetInstance().m_boosPrepareStart)
        {
            TeamPVEManager.GetInstance().m_boosPrepareTimeLeft -= RealTime.deltaTime;
            if (TeamPVEManager.GetInstance().m_boosPrepareTimeLeft <= 0)
            {
                TeamPVEManager.GetInstance().m_boosPrepareTimeLeft = 0;
                TeamPVEManager.GetInstance().bossPrepareOver();
            }
        }

        // A zero interval means no heartbeat has been configured yet. Time keeps accumulating
        // while isGoBackToGameServering is set, so one heartbeat is sent as soon as the flag
        // clears. With an interval of 5, a heartbeat goes out on the first frame past 5 seconds
        // and the timer restarts.
        if (TeamPVEManager.GetInstance().intervalHeartTime != 0)
        {
            TeamPVEManager.GetInstance().currentHeartTime += RealTime.deltaTime;
            if (TeamPVEManager.GetInstance().currentHeartTime > TeamPVEManager.GetInstance().intervalHeartTime && !TeamPVEManager.GetInstance().isGoBackToGameServering)
            {
                PkgCS.CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TEAM_PVE_BATTLE_HAERT_TICK_REQ);
                MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg);
                TeamPVEManager.GetInstance().currentHeartTime = 0;
            }
        }

        // Runs once per time-out: it closes the deploy panel if open, shows the failure
        // evaluation, and hides the joystick and the buzheng button.
        if (TeamPVEManager.GetInstance().isTimeOut && isEnterFinish)
        {
            if (MonoSingleton<UITeamPveManager>.GetInstance().teamPVEDeployMediator.gameObject.activeSelf)
            {
                MonoSingleton<UITeamPveManager>.GetInstance().teamPVEDeployMediator.CloseFromout();
            }
            isEnterFinish = false;

            MonoSingleton<UITeamPveManager>.GetInstance().teamPveEvaluationControl.controlEnabled = true;
            MonoSingleton<UITeamPveManager>.GetInstance().teamPveEvaluationControl.RefreshContentFail(0);
            if (MonoSingleton<UITeamPveManager>.GetInstance().teamPveMapMainControl != null)
            {
                MonoSingleton<UITeamPveManager>.GetInstance().teamPveMapMainControl.joystick.SetActive(false);
                MonoSingleton<UITeamPveManager>.GetInstance().teamPveMapMainControl.buzheng.gameObject.SetActive(false);
            }
        }
    }
    #endregion
    #region LoadBundleAndScene
    /// <summary>
    /// Loads, one after another, the prefab bundle and the "_anim" clip bundle for each monster in
    /// the current config, then for the first-phase character of every profession, so any
    /// teammate's avatar can be built. Every full path is recorded in mBundleList for unloading.
    /// </summary>
    public IEnumerator PrepareAssetBundle()
    {
        if(hasPrepareAssetBundle)
        {
            yield break;
        }
        mBundleList = new List<string>();
        int mTeamPveIndex = TeamPVEManager.GetInstance().mTeamPveIndex;
        int mSelectBossIndex = TeamPVEManager.GetInstance().mSelectBossIndex;
        int calID = TeamPveDataManager.GetInstance().GetCallIDByIndex(mTeamPveIndex, mSelectBossIndex);
        CharacterData charData = null;
        List<string> bundleNameList = new List<string>();
        // 1.先加载怪物的包 
        for (uint i = 0; i < TeamPveDataManager.GetInstance().GetMonsterCount((uint)calID); i++)
        {

            MonsterPro monsterpro = TeamPveDataManager.GetInstance().GetMonsterByPos((uint)calID, i);
            if (monsterpro != null)
            {
                int monsterid = monsterpro.iId;
                charData = CharacterDataManager.GetInstance().GetCharacterData((uint)monsterid);
                if (charData != null)
                {
                    bundleNameList.Add(StringHelper.BytesToString(charData.szAssetBundle));
                }
            }
        }
        for (int i = 0; i < bundleNameList.Count; i++)
        {
            //加载模型包
            yield return Boot.StartGlobalCoroutine(
                MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.Prefab, bundleNameList[i], ELoadBundleType.Async, null,null));
            mBundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.Prefab, bundleNameList[i]));
            yield return Boot.StartGlobalCoroutine(
                MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.MountsAnimationClip, bundleNameList[i] + "_anim", ELoadBundleType.Async, null,null));
            mBundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.MountsAnimationClip, bundleNameList[i] + "_anim"));
        }

        // 2.加载玩家模型包
        ListView<RoleProfession> profList = CharacterDataManager.GetInstance().GetProfessionList();
        for (int i = 0; i < profList.Count; ++i)
        {
            if (null == profList[i])
                continue;

            charData = CharacterDataManager.GetInstance().GetCharacterData(profList[i].astPhases[0].wCharacterID);
            if (null == charData)
                continue;

            string bunleName = StringHelper.BytesToString(charData.szAssetBundle);
            //加载模型包
            yield return Boot.StartGlobalCoroutine(
                MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.Prefab, bunleName, ELoadBundleType.Async, null,null));
            mBundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.Prefab, bunleName));

            //加载动画切片包
            yield return Boot.StartGlobalCoroutine(
                MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.MountsAnimationClip, bunleName + "_anim", ELoadBundleType.Async, null,null));
            mBundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.MountsAnimationClip, bunleName + "_anim"));
        }
        hasPrepareAssetBundle = true;
        yield break;
    }
    //卸载模型包
    public void UnloadAssetBundle()
    {
        if(mBundleList != null)
        {

            BundleMgr.UnloadBundleList(mBundleList, false, true);
        }
        
        hasPrepareAssetBundle = false;
    }

    #endregion
    /// <summary>
    /// The end of the battle tears down this manager through DestroySelf.
    /// </summary>
    public void OnBattleEnd()
    {
        DestroySelf();
    }
    /// <summary>
    /// Updates the stored scenePos of roster entries for the first num entries of posInfo.
    /// InitOnePlayer reads these values when it spawns the avatar.
    /// </summary>
    public void OnRefreshPosEvent(uint num,TeamPvePlayerPos[] posInfo)
    {
        for (uint i = 0; i < num; ++i)
        {
            for (int j = 0; j < mCreateList.Count; j++)
            {
                if (posInfo[i].ullRoleID == mCreateList[j].character.code)
                {
                    mCreateList[j].scenePos = posInfo[i].stPos;
                }
            }
        }
    }
    // 添加头上面的翅膀

    private void AddAvatarConfWing(Character character, uint wingRank)
    {
        WingsMainData[] wingMainDatas = FamilyWingDataLoader.GetInstance().GetMainDataConfigs();
        ushort wingId = 0;
        for (int i = 0; i < wingMainDatas.Length; i++)
        {
            if (wingMainDatas[i] != null && wingMainDatas[i].dwRank == wingRank)
            {
                wingId = (ushort)wingMainDatas[i].dwPerformance;
                break;
            }
        }
        if (character.currentAvtInfo.Config[(int)eEquipmentIndex.Wings] != null && character.currentAvtInfo.Config[(int)eEquipmentIndex.Wings].partID != wingId)
        {
            character.currentAvtInfo.Config[(int)eEquipmentIndex.Wings].partID = wingId;
        }
    }
}
