/*
 * Runs the client side of the family map scene: entering it, spawning and moving other players'
 * avatars, dance state and rewards, family buildings and red-packet gifts. Entry begins with
 * RequestEnterMap, which registers server notification handlers and sends the enter request. A
 * successful reply stores the spawn pose, and EnterMap switches to the loading state; once
 * FamilyManager reports loading finished, InitOtherPlayers starts a coroutine that loads bundles,
 * creates the local avatar and then drains a queue of avatars to create. Enter-view, leave-view
 * and move notifications keep mInMapPlayerDic, mShowingList and mPlayerMovementList in step.
 * Building and gift requests lock the screen; their handlers unlock it, cache the data and raise
 * events for UI listeners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using tsf4g_tdr_csharp;
using PkgData;
using PkgCS;
using Assets.Scripts.Common;

//家族地图的manager
public class FamilyMapManager : Assets.Scripts.Common.MonoSingleton<FamilyMapManager>
{
    /// <summary>
    /// Set by CreatePlayer once the local avatar is set up, and reset only in Init, so a second
    /// CreatePlayer call returns early.
    /// </summary>
    public bool masterCreated { get; private set; }
    public bool otherPlayerTest = false;//测试
    public bool offlineTest = false;//测试

	//地图加载情况，维持有限状态机
    const int LoadingMapStatusOutside = 0;//初始
    const int LoadingMapStatusEnterloading = 1;//进入
    const int LoadingMapStatusInside = 2;//进入完成
    /// <summary>
    /// True while InitOtherPlayersCoroutine is draining createQueue; cleared when the queue empties
    /// or when showing others is switched off mid-drain.
    /// </summary>
    private bool mPlayersIsInCoroutine = false;
    /// <summary>
    /// Last per-gift send counts from the server; GetGiftSendCount reads it, and
    /// RequestAlreadySendGift nulls it until the reply arrives.
    /// </summary>
    private PkgCS.CSFamilySendRedPacketInfoRes mAlreadySendInfo = null;
    //场景相关
    private DictionaryView<ulong, FamilyInMapMemberInfo> mInMapPlayerDic = new DictionaryView<ulong, FamilyInMapMemberInfo>();
    //显示列表相关
    private List<ulong> mShowingList = new List<ulong>();
    //频道人物相关
    private ListView<OtherPlayerMovement> mPlayerMovementList = new ListView<OtherPlayerMovement>();
    //等待排队生成人物数据
    private QueueView<FamilyInMapMemberInfo> createQueue = new QueueView<FamilyInMapMemberInfo>();

    //本像素表示的米度量,获取当前屏幕一个像素需要乘的距离，会随着屏幕的拉进拉远改变
    private float CONST_Y = 0;
    /// <summary>
    /// Building levels, seeded from config by InitBuildInfoList and then overwritten per type by
    /// server replies in SetBuildingInfo.
    /// </summary>
    private ListView<FamilyBuildBaseInfo> mBuildInfoList = new ListView<FamilyBuildBaseInfo>();
    /// <summary>
    /// Red packets currently listed for the family, refilled by OnGiftListRes and patched in place
    /// by ChangeGiftList.
    /// </summary>
    private ListView<PkgCS.CSFamilyRedPacketInfo> mFamilyGiftList = new ListView<PkgCS.CSFamilyRedPacketInfo>();
    //礼包配置表
    private ListView<PkgCS.CSFamilyRedPacketData> mFamilyGiftConfigList = new ListView<PkgCS.CSFamilyRedPacketData>();
    /// <summary>
    /// Members picked as gift targets in the UI. IsGiftMemberSelectable caps it at 90, the same
    /// limit RequestSendGift applies when copying targets.
    /// </summary>
    public ListView<FamilyMemberInfo> mSelectFamilyMemberList = new ListView<FamilyMemberInfo>();

    /// <summary>
    /// Full paths of every bundle PrepareAssetBundle loaded, so UnloadAssetBundle can release
    /// exactly those.
    /// </summary>
    List<string> mBundleList;

    /// <summary>
    /// Checked by OnClickNPC; while false, NPC clicks raise no event.
    /// </summary>
    public bool isNpcCanClick = true;
    //------------Unity--------------
    public Transform standPoint;
    public Transform focusPoint;
    public ParticleSystem fwingLevelUpEffect;
    public ParticleSystem fwingQualityUpEffect;
    //多角色的父级
    public Transform playerPoint;
    //摄像机起始位置
    public Transform startPoint;
    //固定摄像机算最佳位置的点
    public Transform midPoint;
    //iphone上进度条到这
    public Transform endPoint;
    //npc相关
    public Transform[] npcPoints;//NPC需要移动
    //固定Camera
    public FixedFamilyMapCamera fixCamera=null;
    //------------- ------------------
    private string[] RESERVE_ANIMS =
    {
        "Idle",
        "Run",
        "Dance01",
        "Dance02",
        "Dance03",
    };
    /// <summary>
    /// When false, InitOtherPlayers does not start the creation coroutine, and a running drain
    /// stops at its next item.
    /// </summary>
    public bool showOthersFlag = true;
    //------------地图活动------------------
    Dungeon mDungeon;
    /// <summary>
    /// Loading state machine: Outside becomes Enterloading in EnterMap, which becomes Inside in
    /// OnEnterFamilyMapFinish. InitOtherPlayers does nothing until the state is Inside.
    /// </summary>
    private int state = LoadingMapStatusOutside;
    private bool isEnteredMap = false;
    /// <summary>
    /// Upper bound on visible other players when toggled by SetVisible; SetMaxShowNum may replace
    /// it with a device-tier value.
    /// </summary>
    public uint CONST_MAX_SHOW_OTHER_PLAYER_NUM = 20;
    /// <summary>
    /// Cap used when enter-view notifications add players automatically; SetMaxShowNum sets it to
    /// half the maximum, and at least 1.
    /// </summary>
    public int INIT_SHOW_PLAYER_NUM_LIMIT = 10;
    private bool isfirstInit = true;
    /// <summary>
    /// Local player's role id, taken in Init. It is zero if no leader existed then, and in that
    /// case dance init and self-dance events are skipped.
    /// </summary>
    private ulong myRoleID;
    /// <summary>
    /// Spawn pose from the enter-scene reply, applied to the local PlayerMovement in CreatePlayer.
    /// </summary>
    private FamilyMapMove playerInitMove;
    /// <summary>
    /// Counts single-player removals; DestoryOnePlayer unloads unused assets each time the count
    /// passes twice the show maximum.
    /// </summary>
    private int destroyCount = 0;
    /// <summary>
    /// Set when PrepareAssetBundle finishes and cleared by UnloadAssetBundle, so bundles load once
    /// per map visit.
    /// </summary>
    private bool hasPrepareAssetBundle = false;

    /// <summary>
    /// Position report interval in seconds while fewer than SEND_POS_PLAYER_NUM players are in the
    /// map.
    /// </summary>
    private float SEND_POS_TIME = 1f;
    /// <summary>
    /// Interval in seconds once the in-map player count reaches SEND_POS_PLAYER_NUM.
    /// </summary>
    private float SEND_POS_TIME_N = 3f;
    private int SEND_POS_PLAYER_NUM = 30;
    /// <summary>
    /// Current report interval, chosen from the two values above by SetSendPosTime according to the
    /// player count.
    /// </summary>
    public float sendTime = 1f;
    //---------礼物奖励----------------
    private ListView<BaseGoods> rewardGoods;
    /// <summary>
    /// Zeroed by RequestEnterMap before the enter request is sent.
    /// </summary>
    public ulong startTimeSeconds;
    /// <summary>
    /// Most recent dance reward notification, stored even when its result is non-zero; cleared on
    /// each map entry.
    /// </summary>
    public CSDanceRewardNtf lastAwardNtf = null;
    /// <summary>
    /// Notification of the final dance reward (show type 3); cleared on each map entry.
    /// </summary>
    public CSDanceRewardNtf finalAwardNtf = null;
    /// <summary>
    /// Whether the server confirmed the local player is dancing; set by the dance replies and
    /// cleared on entry.
    /// </summary>
    public bool mSelfDance = false;

    //-------------事件-------------
    //玩家离开地图事件
    public event FamilyManagerDataEvent<ulong> PlayerLeaveMapEvent;
    //玩家移动事件
    public event FamilyManagerDataEvent<FamilyMapMove> PlayerMoveEvent;
    //玩家创建完成事件
    public event PlayerCreatedDelegate PlayerCreatedEvent;
    //玩家增多或者减少后刷新列表
    public event FamilyManagerVoidEvent PlayerInMapListRefreshEvent;
    //本人开始结束跳舞改变时的事件
    public event FamilyManagerDataEvent<byte> CanDancingFlagChangeEvent;
    //玩家
    public event PlayerDanceDelegate PlayerDanceEvent;
    //点击了玩家
    public event FamilyManagerDataEvent<ulong> ClickPlayerEvent;
    //点击了npc
    public event FamilyManagerDataEvent<GameObject> ClickNPCEvent;
    //在播放玩家数量改变事件
    public event FamilyManagerDataEvent<int> ShowingListNumChange;
    //领取奖励
    public event FamilyManagerVoidEvent PlayerRewardCoinActionEvent;
    //最终奖励
    public event FamilyManagerVoidEvent PlayerFinalRewardEvent;
    //建筑升级事件
    public event FamilyManagerDataEvent<FamilyBuildBaseInfo> BuildingUpgradeNtfEvent;
    //建筑返回
    public event FamilyManagerVoidEvent BuildInfoResEvent;
    //家族属性刷新
    public event FamilyManagerVoidEvent FamilyAttrRefresh;
    //发送数变化
    public event FamilyManagerDataEvent<int> SendNumChange;
    //礼包ui 变化
    public event FamilyManagerDataEvent<int> FamilyGiftListChangeEvent;
    //收到礼包了
    public event FamilyManagerVoidEvent GetGiftEvent;

    /// <summary>
    /// Resets the player collections and loading state, subscribes to FamilyManager's map-loaded
    /// and exit events, and reads device-based limits and send intervals. It also installs a custom
    /// unpacker for position notifications; DestroySelf and OnDestroy undo these steps.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        //场景相关
        mInMapPlayerDic.Clear();
        //显示列表相关
        mShowingList.Clear();
        //频道人物相关
        mPlayerMovementList.Clear();


        // Loading finishing moves the state to Inside and starts spawning; exiting the map tears
        // this manager down.
        FamilyManager.GetInstance().EnterFamilyMapFinish += this.OnEnterFamilyMapFinish;
        FamilyManager.GetInstance().ExitFamilyMapDestroyEvent += this.DestroySelf;

        //地图活动相关
        state = LoadingMapStatusOutside;
        isfirstInit = true;
        isEnteredMap = false;

        if (LeaderCharacterManager.GetInstance().LeaderCharacter != null)
            myRoleID = LeaderCharacterManager.GetInstance().LeaderCharacter.code;

        SetMaxShowNum();//根据平台设置最大显示数量

        InitSendPosTime();//初始化发送坐标频率
        mPlayersIsInCoroutine = false;

        //注册原始接口
        ssProtocolUtility.RegisterCustomUnpackCB((ushort)CSCMDID.CS_CMD_UPDATEPOS_NTF, UnpackMoveNtf);

        // Cleared so the next PrepareAssetBundle creates the local avatar.
        this.masterCreated = false;
        isNpcCanClick = true;
    }

    //根据设备，设置要显示的最大玩家数量
    private void SetMaxShowNum()
    {
        uint countNum = 0;
        // The device level is shifted by one, so tier -1 maps to case 0 (lowest) and tier 2 to
        // case 3. For each tier, a positive Boot override wins over the constant table. Any other
        // tier leaves countNum at 0, which keeps the defaults of 20 and 10.
        switch ((int)Singleton<QualityMgr>.GetInstance().recommendDeviceLevel + 1)
        {
            case 0:
                if (Boot.GetInstance().familyMaxDisplayCountForLowestend > 0)
                {
                    countNum = (uint)Boot.GetInstance().familyMaxDisplayCountForLowestend;
                }
                else
                {
                countNum = Singleton<FamilyConstDataManager>.GetInstance().GetConstantValue(FAMILY_CONST_TYPE.FAMILY_SHOW_NUM_LOWEST);
                }
                break;
            case 1:
                if (Boot.GetInstance().familyMaxDisplayCountForLowend > 0)
                {
                    countNum = (uint)Boot.GetInstance().familyMaxDisplayCountForLowend;
                }
                else
                {
                countNum = Singleton<FamilyConstDataManager>.GetInstance().GetConstantValue(FAMILY_CONST_TYPE.FAMILY_SHOW_NUM_LOW);
                }
                break;
            case 2:
                if (Boot.GetInstance().familyMaxDisplayCountForMediumend > 0)
                {
                    countNum = (uint)Boot.GetInstance().familyMaxDisplayCountForMediumend;
                }
                else
                {
                countNum = Singleton<FamilyConstDataManager>.GetInstance().GetConstantValue(FAMILY_CONST_TYPE.FAMILY_SHOW_NUM_BEST_MEDIUM);
                }
                break;
            case 3:
                if (Boot.GetInstance().familyMaxDisplayCountForHighend > 0)
                {
                    countNum = (uint)Boot.GetInstance().familyMaxDisplayCountForHighend;
                }
                else
                {
                countNum = Singleton<FamilyConstDataManager>.GetInstance().GetConstantValue(FAMILY_CONST_TYPE.FAMILY_SHOW_NUM_BEST_HIGH);
                }
                break;
        }

        // Example: countNum 20 gives a maximum of 20 and an auto-show limit of 10. countNum 1
        // gives 1/2 = 0, which is raised to 1 so at least one player shows automatically.
        if (countNum > 0)
        {
            CONST_MAX_SHOW_OTHER_PLAYER_NUM = countNum;
            INIT_SHOW_PLAYER_NUM_LIMIT = (int)CONST_MAX_SHOW_OTHER_PLAYER_NUM / 2;
            if (INIT_SHOW_PLAYER_NUM_LIMIT == 0)
                INIT_SHOW_PLAYER_NUM_LIMIT = 1;
        }
    }

    /// <summary>
    /// Loads the three send-rate settings. Each takes a positive Boot override first, else the
    /// constant table, and a zero result keeps the field default. Times are in milliseconds, so
    /// 1500 becomes 1.5 seconds.
    /// </summary>
    private void InitSendPosTime()
    {
        uint time = 0;
        if (Boot.GetInstance().familySendPosTimeWhenPlayerLess > 0)
        {
            time = (uint)Boot.GetInstance().familySendPosTimeWhenPlayerLess;
        }
        else
        {
        time = Singleton<FamilyConstDataManager>.GetInstance().GetConstantValue(FAMILY_CONST_TYPE.FAMILY_SEND_INTERVAL_TIME);
        }
        if (time > 0)
        {
            SEND_POS_TIME = (float)time / 1000f;
        }

        uint time_N = 0;
        if (Boot.GetInstance().familySendPosTimeWhenPlayerMore > 0)
        {
            time_N = (uint)Boot.GetInstance().familySendPosTimeWhenPlayerMore;
        }
        else
        {
        time_N = Singleton<FamilyConstDataManager>.GetInstance().GetConstantValue(FAMILY_CONST_TYPE.FAMILY_SEND_INTERVAL_TIME_N);
        }
        if (time_N > 0)
        {
            SEND_POS_TIME_N = (float)time_N / 1000f;
        }
    
        //记录N的数据
        uint playerNum = 0;
        if (Boot.GetInstance().familySendPosPlayerNum > 0)
        {
            playerNum = (uint)Boot.GetInstance().familySendPosPlayerNum;
        }
        else
        {
        playerNum = Singleton<FamilyConstDataManager>.GetInstance().GetConstantValue(FAMILY_CONST_TYPE.FAMILY_SEND_INTERVAL_N);
        }
        if (playerNum > 0)
        {
            SEND_POS_PLAYER_NUM = (int)playerNum;
        }
    
        //衔接下个状态
        sendTime = SEND_POS_TIME;
    }

    /// <summary>
    /// Chooses the report interval from the in-map count, which includes players not shown. With a
    /// threshold of 30, 29 players use SEND_POS_TIME and 30 use SEND_POS_TIME_N. Called after every
    /// enter-view and leave-view batch.
    /// </summary>
    private void SetSendPosTime()
    {
        int playerNum = GetCurrentInMapNum();
        if (playerNum < SEND_POS_PLAYER_NUM)
            sendTime = SEND_POS_TIME;
        else
            sendTime = SEND_POS_TIME_N;
    }

    /// <summary>
    /// Tear-down entry, also reached through FamilyManager's exit event. It removes every
    /// notification handler RequestEnterMap added, destroys other avatars, and releases scene
    /// references and bundles. It then unsubscribes before the base class destroys the singleton.
    /// </summary>
    public override void DestroySelf()
    {
        if(!HasInstance())
        {
            ssLogger.LogError("the FamilyMapManager is not exit"); 
            return;
        }

        SSNetwork ssNetwork = MonoSingleton<SSNetwork>.GetInstance();
        ssNetwork.UnRegisterServerNotification(CSCMDID.CS_CMD_UPDATEPOS_NTF, OnUpdatePosNTF);
        ssNetwork.UnRegisterServerNotification(CSCMDID.CS_CMD_ENTERVIEW_NTF, OnEnterViewNTF);
        ssNetwork.UnRegisterServerNotification(CSCMDID.CS_CMD_LEAVEVIEW_NTF, OnLeaveViewNTF);
        ssNetwork.UnRegisterServerNotification(CSCMDID.CS_CMD_DANCE_NTF, OnStartDanceNTF);
        ssNetwork.UnRegisterServerNotification(CSCMDID.CS_CMD_STOP_DANCE_NTF, OnStopDanceNTF);
        ssNetwork.UnRegisterServerNotification(CSCMDID.CS_CMD_DANCE_REWARD_NTF, OnDanceRewardNTF);
        ssNetwork.UnRegisterServerNotification(CSCMDID.CS_CMD_FAMILY_BUILD_BASE_NTF, OnFamilyBuildBaseNtf);
        ssNetwork.UnRegisterServerNotification(CSCMDID.CS_CMD_FAMILY_ATTR_NTF, OnFamilyAttrNtf);
        ssNetwork.UnRegisterServerNotification(CSCMDID.CS_CMD_FAMILY_GIFT_DATA_NTF, OnGiftConfigDataNtf);
        ssNetwork.UnRegisterServerNotification(CSCMDID.CS_CMD_FAMILY_RED_PACKET_CHANGE_NTF, OnGetGiftChangeNTF);

        //清理玩家
        DestroyOtherPlayers();
        //清理场景
        DestrySceneRelated();
        FamilyStoreManager.DestroyInstance();
        // FamilyManager may already be gone during shutdown, so the unsubscribe is guarded.
        if (FamilyManager.HasInstance())
        {
            FamilyManager.GetInstance().EnterFamilyMapFinish -= this.OnEnterFamilyMapFinish;
            FamilyManager.GetInstance().ExitFamilyMapDestroyEvent -= this.DestroySelf;
        }
        base.DestroySelf();
    }

    //点击进入按钮
    public void EnterMap()
    {
        // Only legal from Outside; a second call while loading or inside is logged and ignored.
        if (state != LoadingMapStatusOutside)
        {
            ssLogger.LogError("the state is not outside, state = " + state);
            return;
        }
        // Tells the hall not to unload its atlases when it is left for the loading state.
        if (Assets.Scripts.Common.MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            (Assets.Scripts.Common.MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() as HallState).forbidUnloadAtlas = true;
        }
        Assets.Scripts.Common.MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("FamilyMapLoadingState");
        state = LoadingMapStatusEnterloading;
    }

    //登录进地图通知
    private void OnEnterFamilyMapFinish()
    {
        //开始请求数据，显示人物
        state = LoadingMapStatusInside;
        // Starts the spawn coroutine, which first loads bundles and creates the local avatar.
        InitOtherPlayers();
    }

    //创建自身方法
    private void CreatePlayer()
    {
        // Runs at the end of PrepareAssetBundle each time bundles are loaded; the flag keeps the
        // local avatar from being set up twice.
        if (masterCreated)
            return;

        //1，创建主角色
        Character character = LeaderCharacterManager.GetInstance().LeaderCharacter;
        GameObject actorGO = LeaderCharacterManager.GetInstance().GetLeaderActorGO();
        // Parents the leader's model under standPoint in the idle pose.
        if (standPoint != null && actorGO != null)
        {
            CharacterManager.FormartActorGO(actorGO, standPoint, "Idle", (int)passiveState.PASSIVE_TIANSHENG, true);//天神状态，这个接口包括自己和其他的
        }

        //2，初始化头顶的板栏
        Transform headPoint = null;
        if (actorGO != null) headPoint = actorGO.transform.FindChild("HeadPoint");
        // Without a head point nothing further is set up: masterCreated stays false, no movement
        // or camera is added, and the loading screen is not closed here.
        if (headPoint == null)
        {
            return;
        }

        // Listeners build the overhead bar from this event; other avatars raise the same event
        // from InitOnePlayer.
        if (PlayerCreatedEvent != null)
            PlayerCreatedEvent(character, actorGO);

        //3，添加自己是地图角色的技能
        if (standPoint != null)
        {
            //添加移动
            PlayerMovement playerMovement = standPoint.gameObject.AddComponent<PlayerMovement>();
            // Places the local player at the pose from the enter-scene reply.
            if(playerMovement!=null)
                playerMovement.Init(playerInitMove);

            //添加跳舞控制
            PlayerDance playerDance = standPoint.gameObject.AddComponent<PlayerDance>();
            // Dance control needs both the movement component and a known role id.
            if (playerDance != null && playerMovement != null && myRoleID != 0)
                playerDance.Init(myRoleID, false, playerMovement);

            //设置相机
            InitFixCamera(standPoint.transform);
        }

        //设置当前状态
        if (Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().enterType != UIFamilyManagerViewType.NONE)
        {
            // A pending view type set by ReturnFamily is applied once and then cleared.
            UIFamilyManager.GetInstance().ChangeViewType(Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().enterType);
            Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().enterType = UIFamilyManagerViewType.NONE;
        }

        masterCreated = true;

        //手动关闭Loading界面
        Boot.GetInstance().LateDestroyGameObject("UILoadingRoot", 0.1f);
    }

    /// <summary>
    /// Picks a point within 10 metres of midPoint on the ground plane, keeping midPoint's height;
    /// returns the world origin when midPoint is not set.
    /// </summary>
    public Vector3 RandomBornPoint()
    {
        if (midPoint != null)
        {
            Vector2 randomPos = Random.insideUnitCircle * 10;//半径10米内随机一个点

            return midPoint.position + new Vector3(randomPos.x, 0, randomPos.y);
        }
        return Vector3.zero;
    }

    void InitFixCamera(Transform master)
    {
        // Prefers the inspector-assigned camera, then a FixedFamilyMapCamera on the main camera;
        // with neither, no camera follows the player.
        FixedFamilyMapCamera fixedcamera = FamilyMapManager.GetInstance().fixCamera;
        if (fixedcamera == null)
            fixedcamera = Camera.main.GetComponent<FixedFamilyMapCamera>();//可以预编辑
        if (fixedcamera != null)
        {
            fixedcamera.InitCamera();
            fixedcamera.center = master;
        }
    }

    public void TestWorldBoss(uint count)
    {
    }

    //直接创建玩家
    public Character FormartTargetLeader(PkgCS.RoleBriefPile pile, ulong roleId, string name)
    {
        // Builds a character from one brief pile sent by the server, then applies its equipment
        // and leader info. InitCharacter uses it for every player entering view.
        Character character = CharacterManager.GetInstance().CreateLeaderCharacter(roleId, name, pile.dwNum, ref pile.astInfo, true);
        CharacterManager.GetInstance().RefreshEquipmentAndMagicWeapon(character, character.EquipmentList, ref pile.astInfo, true);
        LeaderCharacterManager.GetInstance().RefreshLeaderInfo(character, pile,false);

        return character;
    }

    //得到显示的玩家数量
    public int GetShowingNum()
    {
        if (mShowingList != null)
            return mShowingList.Count;

        return 0;
    }

    //得到场景内玩家数量
    public int GetCurrentInMapNum()
    {
        if (mInMapPlayerDic != null)
            return mInMapPlayerDic.Count;

        return 0;
    }

    //删除一个玩家
    private void DestoryOnePlayer(ulong roleId)
    {

        // Removes one player everywhere: the in-map dictionary, its avatar and movement entry, and
        // the showing list. The leave event fires only when a movement entry matched, so players
        // who were never spawned raise no PlayerLeaveMapEvent.
        if (mInMapPlayerDic.ContainsKey(roleId))
        {
            mInMapPlayerDic.Remove(roleId);
        }

        for (int i = 0; i < mPlayerMovementList.Count; i++)
        {
            OtherPlayerMovement player = mPlayerMovementList[i];
            //先移除自己
            if (player == null)
                continue;
            if (player._roleId == roleId)
            {
                // Removing from the list inside the loop is harmless because the loop breaks right
                // after.
                GameObject playerGO = player.gameObject;
                if (null != playerGO)
                {
                    //删除显示列表里的自己
                    mPlayerMovementList.Remove(player);
                    Destroy(playerGO);
                }

                //删除场景数据
                if (PlayerLeaveMapEvent != null)
                    PlayerLeaveMapEvent(roleId);

                break;
            }
        }

        for (int i = 0; i < mShowingList.Count; i++)
        {
            if (roleId == mShowingList[i])
            {
                mShowingList.Remove(roleId);

                if (ShowingListNumChange != null)
                    ShowingListNumChange(mShowingList.Count);

                break;
            }
        }
        // Example: with a maximum of 20, the 41st removal unloads unused assets and restarts the
        // count.
        destroyCount++;
        if (destroyCount > 2 * CONST_MAX_SHOW_OTHER_PLAYER_NUM)
        {
            destroyCount = 0;
            Resources.UnloadUnusedAssets();
        }

    }

    /// <summary>
    /// Destroys every spawned avatar and empties the three player collections. createQueue is left
    /// as it is, but its entries are skipped later because they are no longer in the dictionary.
    /// </summary>
    public void DestroyOtherPlayers()
    {
        if (mPlayerMovementList != null)
        {
            for (int i = 0; i < mPlayerMovementList.Count; i++)
            {
                OtherPlayerMovement player = mPlayerMovementList[i];
                if (player == null)
                    continue;

                GameObject playerGO = player.gameObject;
                if (null != playerGO)
                {
                    Destroy(playerGO);
                }
            }

            mPlayerMovementList.Clear();
        }

        if (mShowingList != null)
        {
            mShowingList.Clear();
        }

        if (mInMapPlayerDic != null)
        {
            mInMapPlayerDic.Clear();
        }
    }

    /// <summary>
    /// Hides or shows all other avatars at once through their shared parent, without touching the
    /// collections.
    /// </summary>
    public void EnableOtherPlayers(bool visible)
    {
        if (playerPoint != null)
        {
            playerPoint.gameObject.SetActive(visible);
        }
    }

    //初始化生成人物
    public void InitOtherPlayers()
    {
        // Calls made before loading finishes are dropped. OnEnterFamilyMapFinish makes the call
        // that matters, and later enter-view batches call again to drain new entries.
        if (state != LoadingMapStatusInside)
        {

            ssLogger.Log("场景还没准备好");
            return;
        }

        //根据屏蔽标志是否显示
        if (showOthersFlag)
        {
            StartCoroutine(InitOtherPlayersCoroutine());
        }
        else
        {
            ssLogger.Log("当前禁止显示其他玩家");
        }
    }

    /// <summary>
    /// Linear search of spawned avatars by role id.
    /// </summary>
    private bool PlayerMovementListContainsKey(ulong roleID)
    {
        for (int i = 0; i < mPlayerMovementList.Count; i++)
        {
            if (mPlayerMovementList[i]._roleId == roleID)
                return true;
        }

        return false;
    }

    //生成显示人物的协程
    public IEnumerator InitOtherPlayersCoroutine()
    {
        //查找资源
        if (hasPrepareAssetBundle == false)
        {
            // Loads bundles and creates the local avatar before any other avatar is spawned.
            yield return Boot.StartGlobalCoroutine(PrepareAssetBundle());
        }

        // If another drain is running, this waits one frame and then continues.
        if (mPlayersIsInCoroutine)
        {
            yield return null;
        }

        if (createQueue.Count > 0)
        {
            mPlayersIsInCoroutine = true;

            while (createQueue.Count > 0)
            {
                //特殊情况
                if (showOthersFlag == false)
                {
                    mPlayersIsInCoroutine = false;
                    // Turning others off mid-drain stops here, leaving the rest of the queue for a
                    // later drain.
                    yield break;
                }

                //生成一个玩家
                FamilyInMapMemberInfo info = createQueue.Dequeue();
                if(info==null)
                    yield break;//无数据返回

                //排队生成
                if (info.isSelect && mInMapPlayerDic.ContainsKey(info.character.code) && !PlayerMovementListContainsKey(info.character.code))
                {
                    // An entry spawns only if it is still marked shown, still in the map and not
                    // already spawned, so players who left or were hidden while queued are
                    // skipped. Spawns are spaced half a second apart to spread the cost.
                    InitOnePlayer(info);
                    yield return new WaitForSeconds(0.5f);
                }
            }

            // Frees assets left over by the batch once the queue is empty.
            Resources.UnloadUnusedAssets();
            mPlayersIsInCoroutine = false;
        }
    }

    //生成一个人物
    private void InitOnePlayer(FamilyInMapMemberInfo info)
    {
        var character = info.character;
        FamilyMapMove move = info.initPos;
        bool dance = info.bDancing;

        // Players whose data has no model id, or a scene without playerPoint, get no avatar and no
        // event.
        if (character.data.wID > 0 && playerPoint != null)
        {
            int lod = -1;//默认lod
            // With the LOD 2 option, avatars use the special LOD and the cheaper renderer settings
            // below.
            if (Boot.GetInstance().isFamilyPlayerUseLod2)
            {
                lod = 2;//替身特殊lod，shader只有暗面
            }

            // Creates the avatar under playerPoint in the idle pose; a null result aborts with an
            // error and raises no event.
            Transform avater = CharacterMeshTools.CreateAvaterMesh(playerPoint, character, (int)passiveState.PASSIVE_TIANSHENG, "Idle", false, true, false, lod);
            if (avater == null)
            {
                ssLogger.LogError("FamilyMapMananger CharacterMeshTools.CreateAvaterMesh null ");
                return;
            }

            // Strips every clip except those in RESERVE_ANIMS.
            CharacterMeshTools.RemoveUnuseAnimation(avater, RESERVE_ANIMS);
            //设置动画culltype
            Animation anim = avater.GetComponent<Animation>();
            if ((bool)anim)
            {
                // Animation is evaluated only while the avatar's renderers are visible.
                anim.cullingType = AnimationCullingType.BasedOnRenderers;
            }

            if (Boot.GetInstance().isFamilyPlayerUseLod2)
            {
                SkinnedMeshRenderer smr = avater.GetComponent<SkinnedMeshRenderer>();
                if (null != smr)
                {
                    smr.updateWhenOffscreen = false;
                    // One bone per vertex, no shadows and no offscreen updates lower the cost of
                    // showing many avatars.
                    smr.quality = SkinQuality.Bone1;
                    smr.castShadows = false;
                    smr.receiveShadows = false;
                    Avatar a = smr.GetComponent<Avatar>();
                    if (null != a)
                    {
                        a.BlinkEyes = false;
                        CharacterMeshTools.ReplaceEfficientShader(a);
                    }
                }
            }

            // The name carries the role id, for example player12345.
            avater.name = "player" + character.code;
            avater.gameObject.SetActive(true);

            //添加角色的移动
            OtherPlayerMovement movement = avater.gameObject.AddComponent<OtherPlayerMovement>();
            // The movement component is what later move notifications and role lookups find
            // through mPlayerMovementList.
            if (movement != null)
            {
                movement.Init(info.initPos);
                mPlayerMovementList.Add(movement);
            }

            //添加跳舞控制
            BaseDance playerDance = avater.gameObject.AddComponent<BaseDance>();
            // Starts dancing at once when the enter-view data said the player was dancing.
            if (playerDance != null && movement != null)
                playerDance.Init(character.code, dance, movement);

            //通知创建完成，初始化头顶组件
            if (PlayerCreatedEvent != null)
                PlayerCreatedEvent(character, avater.gameObject);
        }
    }

    //注意这个方法在换图的时候不要调用
    public IEnumerator PrepareAssetBundle()
    {
        // Loads the common dynamic bundle first. Then, for the first-phase character of each
        // profession, it loads a mesh bundle and an _anim bundle, recording every full path. Each
        // load is awaited before the next starts. Returns at once if loading is already done.
        if (hasPrepareAssetBundle)
        {
            yield break;
        }


        mBundleList = new List<string>();
        //先加载公共的资源包
        yield return Boot.StartGlobalCoroutine(BundleMgr.GetInstance().LoadBundleCoroutine(EBundleType.EBT_COMMON_DYNAMIC));
        mBundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBT_COMMON_DYNAMIC, null));


        ListView<RoleProfession> profList = CharacterDataManager.GetInstance().GetProfessionList();
        for (int i = 0; i < profList.Count; i++)
        {
            if (profList[i] == null)
            {
                continue;
            }
            // Professions without character data are skipped rather than aborting the load.
            var charData = CharacterDataManager.GetInstance().GetCharacterData(profList[i].astPhases[0].wCharacterID);
            if (charData == null)
            {
                continue;
            }
            string bunleName = StringHelper.BytesToString(charData.szAssetBundle);
            //加载mesh
            yield return Boot.StartGlobalCoroutine(BundleMgr.GetInstance().LoadBundleCoroutine(EBundleType.EBundlePlayer, bunleName));
            mBundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundlePlayer, bunleName));

            //加载animation
            yield return Boot.StartGlobalCoroutine(BundleMgr.GetInstance().LoadBundleCoroutine(EBundleType.EBundlePlayerAnim, bunleName + "_anim"));
            mBundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundlePlayerAnim, bunleName + "_anim"));
        }


        // CreatePlayer runs only after all bundles are loaded.
        hasPrepareAssetBundle = true;

        CreatePlayer();//获取资源结束后说明资源已经准备好了，可以生成自己了
    }

    //卸载外部的资源包
    public void UnloadAssetBundle()
    {
        // Releases the recorded bundles and lets the next entry load them again.
        if (mBundleList != null)
        {
            BundleMgr.UnloadBundleList(mBundleList);
        }
        hasPrepareAssetBundle = false;
    }

    //清理场景内相关的对象
    public void DestrySceneRelated()
    {

        //删除自己，给自己的父级赋值
        LeaderCharacterManager.GetInstance().leaderGO.transform.parent = LeaderCharacterManager.GetInstance().transform;
        //删除boss，要不然挂在老地图上会出错
        FamilyBossManager.GetInstance().ClearBossTransform();

        // Clears the scene anchors; InitOnePlayer and RandomBornPoint then skip their work until
        // new ones are assigned.
        standPoint = null;
        playerPoint = null;
        startPoint = null;
        midPoint = null;
        endPoint = null;
        npcPoints = null;
        UnloadAssetBundle();
        CharacterManager.GetInstance().UnloadStoneTexture();
    }

    /// <summary>
    /// Toggles whether one other player is shown and returns the same info. Hiding deactivates the
    /// avatar but keeps it spawned. Showing reuses an existing avatar or creates one at once,
    /// bypassing the queue. It is refused with a tip once mShowingList reaches
    /// CONST_MAX_SHOW_OTHER_PLAYER_NUM.
    /// </summary>
    public FamilyInMapMemberInfo SetVisible(FamilyInMapMemberInfo info)
    {
        if (info.isSelect)
        {
            for (int i = 0; i < mPlayerMovementList.Count; i++)
            {
                if (mPlayerMovementList[i]._roleId == info.character.code)
                {
                    mPlayerMovementList[i].gameObject.SetActive(false);
                    break;
                }
            }

            mShowingList.Remove(info.character.code);

            if (ShowingListNumChange != null)
                ShowingListNumChange(mShowingList.Count);

            info.isSelect = false;

        }
        else
        {
            // Manual showing uses the full maximum, while automatic showing from enter-view stops
            // at INIT_SHOW_PLAYER_NUM_LIMIT. With a maximum of 20, the automatic fill reaches 10
            // and the user can show up to 20.
            if (mShowingList.Count < CONST_MAX_SHOW_OTHER_PLAYER_NUM)
            {
                mShowingList.Add(info.character.code);

                if (ShowingListNumChange != null)
                    ShowingListNumChange(mShowingList.Count);

                info.isSelect = true;

                bool find = false;
                for (int i = 0; i < mPlayerMovementList.Count; i++)
                {
                    if (mPlayerMovementList[i]._roleId == info.character.code)
                    {
                        mPlayerMovementList[i].gameObject.SetActive(true);
                        find = true;
                        break;
                    }
                }
                if (!find)
                {
                    InitOnePlayer(info);
                }
            }
            else
            {
                //提示
                string tips = Localization.instance.Get("FAMILY_SHOW_MEMBER_LIMIT");
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tips, null, 1.5f);
            }
        }

        return info;
    }

    //生成自身命令/从商店出来回到家族
    public void ReturnFamily(UIFamilyManagerViewType enterType)
    {
        // The view type is applied by CreatePlayer after the map is rebuilt.
        Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().enterType = enterType;
        RequestEnterMap();
    }

    //在这里获取成员的信息，在这里生成人物
    public void CheckMemberInfoBeforeEnterMap()
    {
        RequestEnterMap();
    }

    #region 进入协议
    /// <summary>
    /// Clears dance reward state, registers all in-map notification handlers (DestroySelf removes
    /// the same set), then sends the enter-scene request for the leader's family with the screen
    /// locked. With no family id it logs and returns after registering, and no request is sent.
    /// </summary>
    private void RequestEnterMap()
    {

        lastAwardNtf = null;
        finalAwardNtf = null;
        mSelfDance = false;

        //注册进入请求成功后的一系列协议接口,由于返回时需要进入，而进入后又需要注册这些协议的接收句柄
        SSNetwork ssNetwork = MonoSingleton<SSNetwork>.GetInstance();
        ssNetwork.RegisterServerNotification(CSCMDID.CS_CMD_UPDATEPOS_NTF, OnUpdatePosNTF);
        ssNetwork.RegisterServerNotification(CSCMDID.CS_CMD_ENTERVIEW_NTF, OnEnterViewNTF);
        ssNetwork.RegisterServerNotification(CSCMDID.CS_CMD_LEAVEVIEW_NTF, OnLeaveViewNTF);
        ssNetwork.RegisterServerNotification(CSCMDID.CS_CMD_DANCE_NTF, OnStartDanceNTF);
        ssNetwork.RegisterServerNotification(CSCMDID.CS_CMD_STOP_DANCE_NTF, OnStopDanceNTF);
        ssNetwork.RegisterServerNotification(CSCMDID.CS_CMD_DANCE_REWARD_NTF, OnDanceRewardNTF);
        ssNetwork.RegisterServerNotification(CSCMDID.CS_CMD_FAMILY_BUILD_BASE_NTF, OnFamilyBuildBaseNtf);
        ssNetwork.RegisterServerNotification(CSCMDID.CS_CMD_FAMILY_ATTR_NTF, OnFamilyAttrNtf);
        ssNetwork.RegisterServerNotification(CSCMDID.CS_CMD_FAMILY_GIFT_DATA_NTF, OnGiftConfigDataNtf);
        ssNetwork.RegisterServerNotification(CSCMDID.CS_CMD_FAMILY_RED_PACKET_CHANGE_NTF, OnGetGiftChangeNTF);

        //接着开始发进入协议，注意请求后的接收
        if (Singleton<FamilyManager>.GetInstance().belongInfo.familyId == 0)
        {
            ssLogger.LogError("familyId of belongInfo 0 !");
            return;
        }
        startTimeSeconds = 0;
        // Unlocked in OnEnterMapRes whatever the result.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_ENTER_SCENE_REQ);
        CsFamilyEnterSceneReq pk = msg.stBody.stCsFamilyEnterSceneReq;
        ulong roleId = LeaderCharacterManager.GetInstance().LeaderCharacter.mCode;
        pk.ullRoleID = roleId;
        pk.ullFamilyID = Singleton<FamilyManager>.GetInstance().belongInfo.familyId;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnEnterMapRes);
    }

    /// <summary>
    /// Converts server fixed-point values to scene units by dividing by 1000. For example, x 12500
    /// and z -3000 give 12.5 and -3.0, and an angle of 90000 gives a yaw of 90. Y is always
    /// CONST_Y. It writes into the shared result field before returning it.
    /// </summary>
    private FamilyMapMove ConvertMove(ulong roleID, PkgCS.V2DPoint stPos, int angle)
    {
        result.roleId = roleID;
        result.pos.x = stPos.x / 1000.0f;
        result.pos.y = CONST_Y;
        result.pos.z = stPos.z / 1000.0f;

        result.angle.x = 0;
        result.angle.y = angle / 1000.0f;
        result.angle.z = 0;

        return result;
    }

    /// <summary>
    /// Scratch value filled by every ConvertMove call.
    /// </summary>
    private FamilyMapMove result = new FamilyMapMove();
    //进入协议后的回调
    private void OnEnterMapRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_FAMILY_ENTER_SCENE_RSP)
            {
                CsFamilyEnterSceneRsp rsp = msg.stBody.stCsFamilyEnterSceneRsp;
                // A bSuccess of 0 is the success case: the spawn pose is kept for CreatePlayer and
                // loading begins.
                if (rsp.bSuccess == 0)
                {
                    playerInitMove = ConvertMove(myRoleID, rsp.stPos, (int)rsp.iEulerAngles);
                    EnterMap();
                }
            }
        }
    }

    //发送移动协议
    public void RepotPos(Vector3 pos, Vector3 angle)
    {
        //发送消息
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_UPDATEPOS_REQ);
        // Inverse of ConvertMove: metres are multiplied by 1000 and rounded, so x 12.3456 is sent
        // as 12346 and comes back as 12.346. Only x, z and the yaw are sent; height is not. No
        // reply handler is attached.
        CSUpdatePosReq pk = msg.stBody.stCSUpdatePosReq;

        pk.stPos.x = Mathf.RoundToInt(pos.x * 1000);//微米
        pk.stPos.z = Mathf.RoundToInt(pos.z * 1000);//微米

        pk.iEulerAngles = Mathf.RoundToInt(angle.y * 1000);//因为没有马，只有y轴有值

        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg);//直接发送
    }

    //解析方法
    private static CSPKG moveNtfMsg = new CSPKG();
    /// <summary>
    /// These two statics are reused by UnpackMoveNtf for every position notification, so each
    /// unpack overwrites the previous message.
    /// </summary>
    private static CSUpdatePosNtf uptPosNtf = new CSUpdatePosNtf();

    //移动通知
    public void OnUpdatePosNTF(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_UPDATEPOS_NTF)
            {
                CSUpdatePosNtf ntf = msg.stBody.stCSUpdatePosNtf;

                ulong roleId = ntf.ullRoleID;
                //命令前面已经赋值过了，直接在MovePlayer用
                FamilyMapMove move = ConvertMove(ntf.ullRoleID, ntf.stPos, (int)ntf.iEulerAngles);
                // Notifications for players with no spawned avatar find no match and are dropped.
                for (int i = 0; i < mPlayerMovementList.Count; i++)
                {
                    var player = mPlayerMovementList[i];
                    if (player._roleId == roleId)
                    {
                        player.OnPlayerMove(move);
                        break;
                    }
                }
            }
        }
    }

    //有新玩家进入视野通知
    public void OnEnterViewNTF(CSMsgResult result, CSPKG msg)
    {
        // For each listed player, builds an in-map entry and offers it to the showing list with
        // the automatic limit. It then refreshes listeners, drains the creation queue and re-picks
        // the send interval.
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_ENTERVIEW_NTF)
            {
                CSEnterviewNtf ntf = msg.stBody.stCSEnterviewNtf;

                //先还原玩家
                if (ntf != null)
                {
                    // Only the first bPlayer_arrlen entries are valid.
                    for (int i = 0; i < ntf.bPlayer_arrlen; i++)
                    {
                        var info = ntf.astPlayerList[i];
                        if (info != null)
                        {
                            STBriefRoleInfo roleInfo = ntf.astPlayerList[i].stBaseRoleInfo;
                            AdditionalSceneData addInfo = ntf.astPlayerList[i].stExtAttrInfo;
                            if (roleInfo != null && addInfo != null)
                            {
                                // InitCharacter returns null for the local player, players already
                                // in the map, or empty data; AddShowingList ignores null.
                                FamilyInMapMemberInfo player = InitCharacter(roleInfo, addInfo, ConvertMove(roleInfo.ullCurRoleID, info.stPos, (int)info.iEulerAngles));
                                //在播放列表中添加
                                AddShowingList(player, INIT_SHOW_PLAYER_NUM_LIMIT);

                            }
                        }
                    }
                }

                //更直总数
                if (PlayerInMapListRefreshEvent != null)
                    PlayerInMapListRefreshEvent();

                InitOtherPlayers();


                SetSendPosTime();
                //根据人数，计算发送时间
            }
        }
    }

    //还原单个玩家
    private FamilyInMapMemberInfo InitCharacter(PkgCS.STBriefRoleInfo info, PkgCS.AdditionalSceneData addInfo, FamilyMapMove moveInfo)
    {
        // Builds a FamilyInMapMemberInfo from the first brief pile and adds it to mInMapPlayerDic.
        // It returns null if that pile is missing or its id is 0, if the role is the local leader,
        // or if the role is already in the map, so duplicate enter-view entries are not added
        // again.
        var mainInfo = info.stBriefAttrInfo.astInfo[0];
        if (mainInfo != null && mainInfo.ullPileID != 0)
        {
            string name = StringHelper.BytesToString(info.szRoleName);
            var character = FormartTargetLeader(mainInfo, info.ullCurRoleID, name);
            if (character != null && character.code != LeaderCharacterManager.GetInstance().LeaderCharacter.code)
            {

                //实际上为了显示称号
                if (!mInMapPlayerDic.ContainsKey(character.code))
                {
                    //字段填充
                    FamilyMemberInfo mInfo = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().GetFamilyMemberInfo(character.code);//有一些显示的字段从家族成员信息里查找
                    character.JuexingLevel = info.stBriefJuexingInfo.wJuexingLevel;
                    // The dancing flag is true only when the extension byte equals 1.
                    var player = new FamilyInMapMemberInfo(character, name, addInfo.stExtData.stFamily.bFamilyJob, addInfo.stExtData.stFamily.bDancing==1, addInfo.stExtData.stFamily.ullFamilyID, moveInfo);

                    mInMapPlayerDic.Add(character.code, player);

                    return player;
                }

            }
        }

        return null;
    }

    //把玩家加入显示列表
    private void AddShowingList(FamilyInMapMemberInfo player, int maxShowNum)
    {
        // Players under the cap are recorded in mShowingList and queued for creation. The rest are
        // marked not shown and stay only in the dictionary, where SetVisible can show them later.
        if (player == null || player.character == null)
            return;

        if (mShowingList.Count < maxShowNum)
        {
            mShowingList.Add(player.character.code);

            //显示创建地图人物
            createQueue.Enqueue(player);

            if (ShowingListNumChange != null)
                ShowingListNumChange(mShowingList.Count);
        }
        else
        {
            player.isSelect = false;
        }
    }

    public ListView<FamilyInMapMemberInfo> GetFamilyInMapMemberList()
    {
        // Returns a new sorted list of every in-map player, or null before family info is known.
        // Sorting is by whether the player's family equals the local family, then by position
        // ascending, then social friends before others.
        if (mInMapPlayerDic == null || Singleton<FamilyManager>.GetInstance().belongInfo == null)
        {
            return null;
        }
        ulong myfamilyID = Singleton<FamilyManager>.GetInstance().belongInfo.familyId;
        ListView<FamilyInMapMemberInfo> infoList = new ListView<FamilyInMapMemberInfo>();
        foreach (ulong roleId in mInMapPlayerDic.Keys)
        {
            infoList.Add(mInMapPlayerDic[roleId]);
        }
        infoList.Sort(
            delegate(FamilyInMapMemberInfo p1, FamilyInMapMemberInfo p2)
            {
                // bool.CompareTo puts false before true, so players from other families come
                // first.
                int compareResult = (p1.familyId == myfamilyID).CompareTo(p2.familyId == myfamilyID);
                if (compareResult == 0)
                {
                    //显示家族里的人
                    int pos = p1.position.CompareTo(p2.position);
                    if (pos == 0) return p2.isSocialFriend.CompareTo(p1.isSocialFriend);
                    else return pos;
                }
                else
                    return compareResult;
            });
        return infoList;
    }

    public FamilyInMapMemberInfo GetInMapInfoByRoleID(ulong roleId)
    {
        FamilyInMapMemberInfo info = null;
        // Returns null for unknown role ids.
        if (mInMapPlayerDic != null && mInMapPlayerDic.TryGetValue(roleId, out info))
        {
            return info;
        }
        return info;
    }

    //玩家离开视野通知
    public void OnLeaveViewNTF(CSMsgResult result, CSPKG msg)
    {
        // Removes each listed role, ignoring zero ids, then refreshes listeners and the send
        // interval.
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_LEAVEVIEW_NTF)
            {
                CSLeaveviewNtf ntf = msg.stBody.stCSLeaveviewNtf;
                for (int i = 0; i < ntf.bPlayer_arrlen; i++)
                {
                    ulong roleId = ntf.PlayerList[i];
                    if (roleId != 0)
                        DestoryOnePlayer(roleId);
                }

                //更新总数
                if (PlayerInMapListRefreshEvent != null)
                    PlayerInMapListRefreshEvent();

                //根据人数，计算发送时间
                SetSendPosTime();
            }
        }
    }

    /// <summary>
    /// Only raises PlayerDanceEvent for each non-zero role; the stored bDancing flag is not changed
    /// here.
    /// </summary>
    private void OnStartDanceNTF(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_DANCE_NTF)
            {
                CSStartDanceNtf ntf = msg.stBody.stCSStartDanceNtf;
                for (int i = 0; i < ntf.bPlayer_arrlen; i++)
                {
                    ulong roleId = ntf.PlayerList[i];
                    if (roleId != 0 && PlayerDanceEvent != null)
                        PlayerDanceEvent(roleId, EDanceFlag.start);
                }
            }
        }
    }
    /// <summary>
    /// Clears the stored dancing flag before raising the end event, so listeners read the updated
    /// state.
    /// </summary>
    private void OnStopDanceNTF(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_STOP_DANCE_NTF)
            {
                CSStopDanceNtf ntf = msg.stBody.stCSStopDanceNtf;
                for (int i = 0; i < ntf.bPlayer_arrlen; i++)
                {
                    ulong roleId = ntf.PlayerList[i];
                    if (roleId != 0)
                    {
                        //dance状态设置为停止
                        OtherPlayerStoptDanceAct(roleId);

                        //播放状态设置停止
                        if (PlayerDanceEvent != null)
                            PlayerDanceEvent(roleId, EDanceFlag.end);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores every reward notification. On a zero result, show type 3 is kept as the final reward
    /// and announced. Any other type adds its goods to the backpack, and type 1 also plays the coin
    /// animation when at least one item was added.
    /// </summary>
    private void OnDanceRewardNTF(CSMsgResult result, CSPKG msg)
    {
        bool addedGoods = false;
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_DANCE_REWARD_NTF)
            {
                CSDanceRewardNtf ntf = msg.stBody.stCSDanceRewardNtf;
                lastAwardNtf = ntf;//保存起来
                if (ntf != null && ntf.iResult==0)
                {
                    if (ntf.bShowType != 3)
                    {
                        // rewardGoods is overwritten by each notification.
                        rewardGoods = BaseGoodsUtil.Transform(ntf.astAwardList);
                        if (rewardGoods != null)
                        {
                            for (int i = 0; i < rewardGoods.Count; i++)
                            {
                                if (rewardGoods[i] != null)
                                {
                                    Assets.Scripts.Common.MonoSingleton<BackpackManager>.GetInstance().AddGoods(rewardGoods[i]);
                                    addedGoods = true;
                                }
                            }
                        }

                        //成功，才报钱
                        if (ntf.bShowType == 1 && addedGoods)
                        {
                            //非最终奖励,播飞钱的动画
                            if (PlayerRewardCoinActionEvent != null)
                                PlayerRewardCoinActionEvent();
                        }
                    }
                    else
                    {
                        finalAwardNtf = ntf;
                        if (PlayerFinalRewardEvent != null)
                            PlayerFinalRewardEvent();
                    }
                }

            }
        }
    }
    #endregion

    #region 跳舞协议请求
    //发送开始跳舞
    public void RequestPlayerStartDance()
    {
        // The server reply, not this request, sets mSelfDance and raises the local dance event.
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_DANCE_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnHandlePlayerStartDance);
    }

    private void OnHandlePlayerStartDance(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_DANCE_RES)
            {
                mSelfDance = true;
                //本人开始跳舞
                if (PlayerDanceEvent != null && myRoleID != 0)
                    PlayerDanceEvent(myRoleID, EDanceFlag.start);
            }
        }
    }

    //发送停止跳舞
    public void RequestPlayerStopDance()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_STOP_DANCE_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnHandlePlayerStopDance);
    }

    private void OnHandlePlayerStopDance(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_STOP_DANCE_RES)
            {
                mSelfDance = false;
                //本人停止跳舞
                if (PlayerDanceEvent != null && myRoleID != 0)
                    PlayerDanceEvent(myRoleID, EDanceFlag.end);
            }
        }
    }

    /// <summary>
    /// Clears the dancing flag of a player in the map; unknown ids are ignored.
    /// </summary>
    private void OtherPlayerStoptDanceAct(ulong roleId)
    {
        if (mInMapPlayerDic.ContainsKey(roleId))
        {
            var mInfo = mInMapPlayerDic[roleId];
            if (mInfo != null)
            {
                mInfo.bDancing = false;
            }
        }
    }

    #endregion

    //------------点击事件------------
    public void OnClickPlayer(ulong roleId)
    {
        if (ClickPlayerEvent != null)
        {
            ClickPlayerEvent(roleId);
        }
    }
    public void OnClickNPC(GameObject obj)
    {
        //检查一次
        if (isNpcCanClick == false)
            return;
        if (ClickNPCEvent != null)
            ClickNPCEvent(obj);
    }
    //-------------------------- 解包和重载包 ---------------
    public static TdrError.ErrorType UnpackMoveNtf(ref TdrReadBuf srcBuf, uint cutVer, out CSPKG msg)
    {
        // Custom decoder for position notifications, registered in Init. It always returns the
        // shared static CSPKG with the shared notification body attached, so a caller must use the
        // result before the next notification is unpacked. It unpacks the header and then only the
        // move body.
        msg = moveNtfMsg;
        moveNtfMsg.stBody.stCSUpdatePosNtf = uptPosNtf;

        TdrError.ErrorType result = TdrError.ErrorType.TDR_NO_ERROR;

        uint pkgSize = 0;
        // Reads the declared package size and rejects buffers holding fewer remaining bytes.
        result = srcBuf.readUInt32(ref pkgSize, (uint)(srcBuf.getUsedSize()));
        if (TdrError.ErrorType.TDR_NO_ERROR != result)
            return result;
        if (srcBuf.getLeftSize() < pkgSize)
            return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
        // A cut version of 0, or one newer than supported, becomes the current version; one older
        // than the base version is rejected.
        if (0 == cutVer || CSPKG.CURRVERSION < cutVer)
            cutVer = CSPKG.CURRVERSION;
        if (CSPKG.BASEVERSION > cutVer)
            return TdrError.ErrorType.TDR_ERR_NOT_SUPPORTED_VERSION;
        result = moveNtfMsg.stHead.unpack(ref srcBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != result)
        {
            return result;
        }
        // cutVer was clamped to the package's version range; it is clamped again to the body's
        // range because the two ranges can differ.
        if (0 == cutVer || CSPKGBody.CURRVERSION < cutVer)
            cutVer = CSPKGBody.CURRVERSION;
        if (CSPKGBody.BASEVERSION > cutVer)
            return TdrError.ErrorType.TDR_ERR_NOT_SUPPORTED_VERSION;
        result = uptPosNtf.unpack(ref srcBuf, cutVer);
        if (TdrError.ErrorType.TDR_NO_ERROR != result)
        {
            return result;
        }

        return result;
    }
    /// <summary>
    /// Removes the custom unpacker installed in Init.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        ssProtocolUtility.UnregisterCustomUnpackCB((ushort)CSCMDID.CS_CMD_UPDATEPOS_NTF);
    }

    //家族===================建筑===========================
    public void RequestUpgradeBuilding(PkgCS.FAMILY_BUILD_TYPE_INDEX buildType, PkgCS.FAMILY_BUILD_OP_TYPE operType, int opTimes = 1)
    {
        // Does nothing without a family id. opTimes is narrowed to sbyte, so it must stay within
        // -128 to 127.
        ulong fid = Singleton<FamilyManager>.GetInstance().belongInfo.familyId;
        if (fid == 0)
        {
            return;
        }
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_UPGRADE_FAMILY_BUILD_REQ);
        CSUpgradeFamilyBuildReq pk = msg.stBody.stCSUpgradeFamilyBuildReq;
        pk.ullFamilyGUID = fid;
        pk.chBuildingType = (sbyte)buildType;
        pk.bOpType = (byte)operType;
        pk.chOpTimes = (sbyte)opTimes;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnUpgradeBuildingRes);
    }

    /// <summary>
    /// Shows the result message for any reply; on success, refetches all building info so levels
    /// and upgrade timers match the server.
    /// </summary>
    private void OnUpgradeBuildingRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_UPGRADE_FAMILY_BUILD_RES)
            {
                CSUpgradeFamilyBuildRes pk = msg.stBody.stCSUpgradeFamilyBuildRes;
                FamilyMessage.ShowUpgradeBuildingResult(pk.iResult, pk.bOpType);
                if (pk.iResult == 0)
                {
                    //请求最新的建筑信息,避免升级完成后最新状态与保存的状态不符,影响循环动画及等级显示
                    RequestFamilyBuildBaseInfo();
                }
            }
        }
    }

    /// <summary>
    /// 建筑升级是否完成的通知,升级完成时需要播飘字
    /// </summary>
    public void OnFamilyBuildBaseNtf(CSMsgResult result, CSPKG msg)
    {
        // Wraps the notification into a FamilyBuildBaseInfo and hands it to listeners; the cached
        // mBuildInfoList is not updated here.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_FAMILY_BUILD_BASE_NTF)
            {
                CSFamilyBuildBaseNtf ntf = msg.stBody.stCSFamilyBuildBaseNtf;
                FamilyBuildBaseInfo buildInfo = new FamilyBuildBaseInfo(ntf.stBase.bType, ntf.stBase.bLevel, ntf.stBase.tStartUpgradeTime, ntf.stBase.bTmpLevel, ntf.stBase.tSpeedTime);
                if (BuildingUpgradeNtfEvent != null)
                    BuildingUpgradeNtfEvent(buildInfo);
            }
        }
    }

    /// <summary>
    /// 家族属性发生变化时通知
    /// </summary>
    public void OnFamilyAttrNtf(CSMsgResult result, CSPKG msg)
    {
        // Only notifications for the local family update the brief info and refresh listeners.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_FAMILY_ATTR_NTF)
            {
                CSFamilyAttrNtf ntf = msg.stBody.stCSFamilyAttrNtf;
                if (ntf.ullFamilyId == Singleton<FamilyManager>.GetInstance().belongInfo.familyId)
                {
                    //只有建筑升级的属性会发生变化，其它属性变化的类型比较多，不会有影响
                    Singleton<FamilyManager>.GetInstance().UpdateFamilyBriefInfo((PkgCS.FAMILY_ATTRIBUTE_TYPE)ntf.dwAttr, ntf.ullValue);
                    if (BuildInfoResEvent != null)
                        BuildInfoResEvent();
                    if (FamilyAttrRefresh != null)
                        FamilyAttrRefresh();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the building list from the create-time config, with each building at its configured
    /// level, no upgrade start time, and a temporary level equal to the level.
    /// </summary>
    private void InitBuildInfoList()
    {
        mBuildInfoList.Clear();
        FamilyCreateData createdata = Singleton<FamilyConstDataManager>.GetInstance().createData;
        if (createdata != null)
        {
            FamilyInitBuildData[] builds = createdata.astFamilyBuildings;
            foreach (FamilyInitBuildData build in builds)
            {
                if (build != null)
                {
                    FamilyBuildBaseInfo info = new FamilyBuildBaseInfo((byte)build.dwID, (byte)build.dwLevel, 0, (byte)build.dwLevel, 0);
                    mBuildInfoList.Add(info);
                }
            }
        }
    }
    public void RequestFamilyBuildBaseInfo()
    {
        // Runs before the family-id check, so the list holds config levels even when no request is
        // sent.
        InitBuildInfoList();//返回前先初始化，确保建筑会有初始等级(等级加载的时候会依赖这个列表)
        ulong fid = Singleton<FamilyManager>.GetInstance().belongInfo.familyId;
        if (fid == 0)
        {
            return;
        }
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_GET_FAMILY_BUILD_BASE_INFO_REQ);
        CSGetFamilyBuildBaseInfoReq pk = msg.stBody.stCSGetFamilyBuildBaseInfoReq;
        pk.ullFamilyGuid = fid;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnFamilyBuildBaseInfoRes);
    }

    private void OnFamilyBuildBaseInfoRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_GET_FAMILY_BUILD_BASE_INFO_RES)
            {
                CSGetFamilyBuildBaseInfoRes pk = msg.stBody.stCSGetFamilyBuildBaseInfoRes;
                if (pk.dwResult == 0)
                {
                    // Reads at most bBuildNum entries and never past the end of the array.
                    for (int i = 0; i < pk.bBuildNum && i < pk.astBuildBase.Length; i++)
                    {
                        FamilyBuildBase build = pk.astBuildBase[i];
                        if (build != null && mBuildInfoList != null)
                        {
                            FamilyBuildBaseInfo buildInfo = new FamilyBuildBaseInfo(build.bType, build.bLevel, build.tStartUpgradeTime, build.bTmpLevel, build.tSpeedTime);
                            SetBuildingInfo(buildInfo);
                        }
                    }
                    // Raised after all entries are applied, even if none matched.
                    if (BuildInfoResEvent != null)
                        BuildInfoResEvent();
                }
            }
        }
    }

    /// <summary>
    /// Replaces entries whose type matches; server types absent from the config list are dropped.
    /// </summary>
    private void SetBuildingInfo(FamilyBuildBaseInfo newInfo)
    {
        for (int i = 0; i < mBuildInfoList.Count; i++)
        {
            if (mBuildInfoList[i].type == newInfo.type)
            {
                mBuildInfoList[i] = newInfo;
            }
        }
    }

    /// <summary>
    /// 取一下某个建筑的信息
    /// </summary>
    public FamilyBuildBaseInfo GetBuildingInfo(PkgCS.FAMILY_BUILD_TYPE_INDEX type)
    {
        // Returns default when the type is not in the list, so callers compare the returned type
        // with the requested one.
        for (int i = 0; i < mBuildInfoList.Count; i++)
        {
            if (mBuildInfoList[i].type == (byte)type)
                return mBuildInfoList[i];
        }
        return default(FamilyBuildBaseInfo);
    }

    /// <summary>
    /// 当前的等级和保存的想比,只有高等级的时候才会显示为紫色
    /// </summary>
    public bool IsShowBuidingUpgrade(PkgCS.FAMILY_BUILD_TYPE_INDEX type)
    {
        string key = GetBuildingLocalKey(type);
        if (!string.IsNullOrEmpty(key))
        {
            int localVal = PlayerPrefs.GetInt(key);
            FamilyBuildBaseInfo info = GetBuildingInfo(type);
            if (info.type == (byte)type && localVal < info.level)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 当新地图建筑显示后,保存建筑等级
    /// </summary>
    public void SetBuidingLocalData(PkgCS.FAMILY_BUILD_TYPE_INDEX type)
    {
        string key = GetBuildingLocalKey(type);
        if (!string.IsNullOrEmpty(key))
        {
            int localVal = PlayerPrefs.GetInt(key);
            FamilyBuildBaseInfo info = GetBuildingInfo(type);
            if (info.type == (byte)type && localVal < info.level)
            {
                PlayerPrefs.SetInt(key, info.level);
            }
        }
    }

    /// <summary>
    /// These strings are PlayerPrefs keys already saved on devices, so changing one loses the
    /// stored level. Unlisted types get an empty key and are skipped by callers.
    /// </summary>
    private string GetBuildingLocalKey(PkgCS.FAMILY_BUILD_TYPE_INDEX type)
    {
        string key = string.Empty;
        switch (type)
        {
            case PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_LIBRARY: key = "FamilyLibraryLevel"; break;
            case PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_HOUSE: key = "FamilyHouseLevel"; break;
            case PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_STORE: key = "FamilySotrageLevel"; break;
            case PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL: key = "FamilyWinghallLevel"; break;
            case PkgCS.FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY: key = "FamilyProcessingFactoryLevel"; break;
        }
        return key;
    }

    //家族=================== 礼包 ================================

    //礼包配置表
    public void RequestGiftConfigData()
    {
        // The config list is emptied before the request, so it stays empty if no reply arrives.
        mFamilyGiftConfigList.Clear();
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_GIFT_DATA_REQ);
        CSFamilyRedPacketDataReq pk = msg.stBody.stCSFamilyRedPacketDataReq;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnGiftConfigDataRes);
    }

    private void OnGiftConfigDataRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_FAMILY_GIFT_DATA_RES)
            {
                CSFamilyRedPacketDataRes pk = msg.stBody.stCSFamilyRedPacketDataRes;
                PkgCS.CSFamilyRedPacketDataList data = pk.stInfo;
                for (int i = 0; i < data.wCount && i < data.astInfo.Length; i++)
                {
                    PkgCS.CSFamilyRedPacketData info = data.astInfo[i];
                    mFamilyGiftConfigList.Add(info);
                }
                //请求完毕后再请求是否有权限,发红包才会显示
                if (Singleton<FamilyManager>.GetInstance().CheckFamilyRight(FamilyRightType.GIFT_ISSUE))
                {
                    // Members allowed to issue gifts also fetch their send counts, and the
                    // list-change event then fires from that reply; other members get the event
                    // immediately.
                    RequestAlreadySendGift(OnAlreadySendGiftRes);
                }
                else
                {
                    if (FamilyGiftListChangeEvent != null)
                        FamilyGiftListChangeEvent(0);
                }
            }
        }
    }

    //配置表的推送
    public void OnGiftConfigDataNtf(CSMsgResult result, CSPKG msg)
    {
        // Server push that replaces the whole config list.
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_FAMILY_GIFT_DATA_NTF)
            {
                CSFamilyRedPacketDataNtf pk = msg.stBody.stCSFamilyRedPacketDataNtf;
                mFamilyGiftConfigList.Clear();
                PkgCS.CSFamilyRedPacketDataList data = pk.stInfo;
                for (int i = 0; i < data.wCount && i < data.astInfo.Length; i++)
                {
                    PkgCS.CSFamilyRedPacketData info = data.astInfo[i];
                    mFamilyGiftConfigList.Add(info);
                }
                // The argument 0 marks a config or send-count change; gift-list changes pass 1.
                if (FamilyGiftListChangeEvent != null)
                    FamilyGiftListChangeEvent(0);
            }
        }
    }

    /// <summary>
    /// 得到所有的礼包信息
    /// </summary>
    public ListView<PkgCS.CSFamilyRedPacketData> GetGiftConfigList()
    {
        // Returns the live list held by this manager, not a copy.
        return mFamilyGiftConfigList;
    }

    /// <summary>
    /// 得到指定ID的礼包信息
    /// </summary>
    public PkgCS.CSFamilyRedPacketData GetGiftConfig(uint id)
    {
        // Linear search; returns null when no config has this id.
        for (int i = 0; i < mFamilyGiftConfigList.Count; i++)
        {
            PkgCS.CSFamilyRedPacketData info = mFamilyGiftConfigList[i];
            if (info != null && info.dwID == id)
                return info;
        }
        return null;
    }

    /// <summary>
    /// Takes the reply handler as a parameter so a send can chain into a gift-list refresh.
    /// </summary>
    private void RequestAlreadySendGift(CSMsgDelegate callBack)
    {
        mAlreadySendInfo = null;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_SEND_RED_PACKET_INFO_REQ);
        CSFamilySendRedPacketInfoReq pk = msg.stBody.stCSFamilySendRedPacketInfoReq;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, callBack);
    }

    private void OnAlreadySendGiftRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_FAMILY_SEND_RED_PACKET_INFO_RES)
            {
                CSFamilySendRedPacketInfoRes pk = msg.stBody.stCSFamilySendRedPacketInfoRes;
                mAlreadySendInfo = pk;
                if (FamilyGiftListChangeEvent != null)
                    FamilyGiftListChangeEvent(0);
            }
        }
    }

    /// <summary>
    /// Used after a successful send: refreshes send counts, then the red-packet list.
    /// </summary>
    private void OnAlreadySendGiftThenGiftListRes(CSMsgResult result, CSPKG msg)
    {
        OnAlreadySendGiftRes(result, msg);
        RequestGiftList();
    }

    /// <summary>
    /// 取指定礼包已发送的次数
    /// </summary>
    public byte GetGiftSendCount(ushort packID)
    {
        // Returns 0 before the counts arrive and for gifts never sent.
        if (mAlreadySendInfo == null)
        {
            Debug.Log("mAlreadySendInfo == null");
            return 0;
        }

        for (int i = 0; i < mAlreadySendInfo.wCount && i < mAlreadySendInfo.astInfo.Length; i++)
        {
            PkgCS.CSFamilyMemberSendRedPacketInfo info = mAlreadySendInfo.astInfo[i];
            if (info != null && info.wRedPacketID == packID)
                return info.bSendTimes;
        }
        return 0;
    }

    //礼包数据列表
    public void RequestGiftList()
    {
        // Emptied before the request; the reply appends to it.
        mFamilyGiftList.Clear();
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_RED_PACKET_LIST_REQ);
        CSFamilyRedPacketListReq pk = msg.stBody.stCSFamilyRedPacketListReq;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnGiftListRes);
    }

    private void OnGiftListRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_FAMILY_RED_PACKET_LIST_RES)
            {
                CSFamilyRedPacketListRes pk = msg.stBody.stCSFamilyRedPacketListRes;

                bool hasGitState = false;
                //发送时间有高到底显示，同样的发送时间有自己未领取的在上，已领取的在下
                for (int i = 0; i < pk.wCount && i < pk.astInfo.Length; i++)
                {
                    CSFamilyRedPacketInfo info = pk.astInfo[i];
                    mFamilyGiftList.Add(info);
                    if (info.bSelfGetState == 1)//可领取
                        hasGitState = true;
                }
                Debug.Log("OnGiftListRes " + hasGitState);
                //通知刷新
                if (FamilyGiftListChangeEvent != null)
                    FamilyGiftListChangeEvent(1);
                // GetGiftEvent fires only when at least one packet can still be claimed.
                if (hasGitState && GetGiftEvent != null)
                    GetGiftEvent();
            }
        }
    }

    public ListView<PkgCS.CSFamilyRedPacketInfo> GetFamilyGiftList()
    {
        return mFamilyGiftList;
    }

    /// <summary>
    /// 用来判断还能否继续选择
    /// </summary>
    public bool IsGiftMemberSelectable()
    {
        // At most 90 members can be picked.
        if (mSelectFamilyMemberList != null)
            return mSelectFamilyMemberList.Count < 90;
        return false;
    }

    /// <summary>
    /// 选择的成员是否已经选择了
    /// </summary>
    public bool IsGiftMemberSelected(FamilyMemberInfo info)
    {
        //每进入界面前调用
        if (mSelectFamilyMemberList == null)
            mSelectFamilyMemberList = new ListView<FamilyMemberInfo>();
        // Creates the list on demand so later calls never see null.
        return mSelectFamilyMemberList.Contains(info);
    }

    /// <summary>
    /// 选择成员 change,由UI调用的 
    /// </summary>
    public void SetGiftMemberToggle(FamilyMemberInfo info, bool ischecked)
    {
        //每进入界面前调用,清空列表
        if (mSelectFamilyMemberList == null)
            mSelectFamilyMemberList = new ListView<FamilyMemberInfo>();
        // Adding is idempotent and does not check the 90 limit itself; SendNumChange fires only
        // when the list actually changes.
        if (ischecked)
        {
            if (!mSelectFamilyMemberList.Contains(info))
            {
                mSelectFamilyMemberList.Add(info);
                if (SendNumChange != null)
                    SendNumChange(mSelectFamilyMemberList.Count);
                return;
            }
        }
        else
        {
            if (mSelectFamilyMemberList.Contains(info))
            {
                mSelectFamilyMemberList.Remove(info);
                if (SendNumChange != null)
                    SendNumChange(mSelectFamilyMemberList.Count);
            }
        }
    }

    /// <summary>
    /// 清除选择
    /// </summary>
    public void ClearGiftMemberList()
    {
        if (mSelectFamilyMemberList != null)
            mSelectFamilyMemberList.Clear();
    }

    public ListView<FamilyMemberInfo> GetGiftMemberList()
    {
        return mSelectFamilyMemberList;
    }

    /// <summary>
    /// 请求发送礼包
    /// </summary>
    public void RequestSendGift(ushort packId, uint diamondCost, byte bisTagetAll, ushort targetCount, List<ulong> roledList)
    {
        // Copies at most the smallest of targetCount, the list size and 90 ids into the request,
        // while wTargetCount is sent as given. Example: targetCount 100 with 95 ids copies 90.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_SEND_RED_PACKET_REQ);
        PkgCS.CSFamilySendRedPacketReq pk = msg.stBody.stCSFamilySendRedPacketReq;
        pk.wRedPacketID = packId;
        pk.dwDiamondCost = diamondCost;
        pk.bIsAllTarget = bisTagetAll;
        pk.wTargetCount = targetCount;
        for (int m = 90, k = 0; k < targetCount && k < roledList.Count && k < m; k++)
        {
            pk.Target[k] = roledList[k];
        }
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnSendGiftRes);
    }

    /// <summary>
    /// Shows the result for any reply; on success, refreshes send counts and then the gift list.
    /// </summary>
    private void OnSendGiftRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_FAMILY_SEND_RED_PACKET_RES)
            {
                CSFamilySendRedPacketRes pk = msg.stBody.stCSFamilySendRedPacketRes;
                CSFamilyRedPacketData data = GetGiftConfig(pk.wRedPacketID);
                FamilyMessage.ShowGiftSentResult(pk.iResult, data);
                if (pk.iResult == 0)
                {
                    RequestAlreadySendGift(OnAlreadySendGiftThenGiftListRes);
                }
            }
        }
    }

    /// <summary>
    /// 请求领取某个礼包
    /// </summary>
    public void RequestGetGift(ulong packCode)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
        PkgCS.CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_GET_RED_PACKET_REQ);
        PkgCS.CSFamilyGetRedPacketReq pk = msg.stBody.stCSFamilyGetRedPacketReq;
        pk.ullRedPacketCode = packCode;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnGetGiftRes);
    }

    /// <summary>
    /// On success, adds the configured goods to the backpack, shows them in the reward panel and
    /// marks the packet claimed locally; otherwise shows a failure tip. Goods are added only when
    /// the packet id is in the config list.
    /// </summary>
    private void OnGetGiftRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_FAMILY_GET_RED_PACKET_RES)
            {
                CSFamilyGetRedPacketRes pk = msg.stBody.stCSFamilyGetRedPacketRes;
                if (pk.iResult == 0)
                {
                    //领取成功，显示奖励，
                    CSFamilyRedPacketData data = GetGiftConfig(pk.dwRedPacketID);
                    if (data != null)
                    {
                        AddGiftToPack(data);
                        Singleton<UIFamilyManagerRegister>.GetInstance().familyRewardGoodsPanel.controlEnabled = true;
                        Singleton<UIFamilyManagerRegister>.GetInstance().familyRewardGoodsPanel.RefreshGiftContent(data.dwGoodsCount, data.astGoods);
                    }

                    //改变当前状态
                    ChangeGiftList(pk.ullRedPacketCode, FAMILY_RED_PACTET_GET_STATE.RED_PACTET_GETED);
                }
                else
                {
                    //显示失败飘字
                    string tips = Localization.instance.Get("FAMILY_GIFT_GET_FAIL");
                    if (tips != null)
                    {
                        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tips, null, 1.5f);
                    }
                }
            }
        }
    }

    //领取成功之后，将奖励的物品自动进背包
    private void AddGiftToPack(PkgCS.CSFamilyRedPacketData data)
    {
        // Uses the smaller of dwGoodsCount and the array length; goods for which BaseGoodsUtil
        // returns null are skipped.
        if (data.astGoods != null && data.dwGoodsCount > 0 && data.astGoods.Length > 0)
        {
            for (int i = 0; i < data.dwGoodsCount && i < data.astGoods.Length; i++)
            {
                PkgCS.CSFamilyRedPacketGoods goods = data.astGoods[i];
                if (goods != null)
                {
                    BaseGoods bg = BaseGoodsUtil.CreateBaseGoods((PkgCS.GoodsType)goods.dwType, goods.dwID, goods.dwCount);
                    if (bg != null)
                    {
                        Assets.Scripts.Common.MonoSingleton<BackpackManager>.GetInstance().AddGoods(bg);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Updates only the first packet with the code and raises both gift events; an unknown code
    /// changes nothing and raises no event.
    /// </summary>
    public void ChangeGiftList(ulong code, FAMILY_RED_PACTET_GET_STATE status)
    {
        for (int i = 0; i < mFamilyGiftList.Count; i++)
        {
            CSFamilyRedPacketInfo info = mFamilyGiftList[i];
            if (mFamilyGiftList[i].ullRedPacketCode == code)
            {
                info.bSelfGetState = (byte)status;
                if (GetGiftEvent != null)
                    GetGiftEvent();
                if (FamilyGiftListChangeEvent != null)
                    FamilyGiftListChangeEvent(1);
                return;
            }
        }
    }

    /// <summary>
    /// True when any listed packet has claim state 1, meaning it can be claimed.
    /// </summary>
    public bool IsGetGift()
    {
        for (int i = 0; i < mFamilyGiftList.Count; i++)
        {
            CSFamilyRedPacketInfo item = mFamilyGiftList[i];
            if (item.bSelfGetState == 1)//可领取
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Refetches the gift list only while the family map is the top state; elsewhere the push is
    /// ignored.
    /// </summary>
    private void OnGetGiftChangeNTF(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success)
        {
            if (msg != null && msg.stHead.dwCmd == (ushort)CSCMDID.CS_CMD_FAMILY_RED_PACKET_CHANGE_NTF)
            {
                CSFamilyRedPacketChangeNtf ntf = msg.stBody.stCSFamilyRedPacketChangeNtf;
                Debug.Log("OnGetGiftChangeNTF");
                if(Boot.GetInstance().RootStateMachine.TopState() is FamilyMapState)
                    RequestGiftList();
            }
        }
    }
}
