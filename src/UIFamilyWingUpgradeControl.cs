/*
 * Drives the leader's wing upgrade screen in two scenes, the family map and the hall, and checks
 * the root state machine's top state name at each step to pick cameras, avatar objects, effects
 * and UI managers. OnInitialize wires the buttons, the finger gestures and the wing-manager
 * events. OnIntializeRepeat resets per-opening state, then either hides the panel and asks the
 * server to initialize the wing (a leader at level 0 and quality 0) or refreshes and focuses the
 * camera. Upgrade clicks go through FamilyWingMgr, and the server replies come back through the
 * upgrade manager's events, which update the backpack and the wing info and then redraw through
 * RefreshContent. Closing the panel restores the leader's cloak and rotation.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;
using PkgCS;

/// <summary>
/// 家族翅膀升级显示控制逻辑
/// </summary>
public class UIFamilyWingUpgradeControl : UIBaseControl
{   
    #region inner types

    /// <summary>
    /// 翅膀升级整颗显示方式
    /// </summary>
    public enum FWingUpgradeLevelViewType
    {
        PER_LVL = 0,
        TOTAL = 1,
    }

    /// <summary>
    /// Chosen by GetPanelMode from the leader's wing info: INIT_MODE when level and quality are
    /// both 0, QUALITY_UPGRADE when the manager says a quality step is due, and LEVEL_UPGRADE
    /// otherwise. The mode decides which cost list, money label and upgrade button the panel shows.
    /// </summary>
    public enum PanelMode
    {
        LEVEL_UPGRADE = 0,
        QUALITY_UPGRADE = 1,
        INIT_MODE       = 2,
    }
    #endregion

    #region consts

    /// <summary>
    /// 旋转化仙台模式下的化仙员角度
    /// </summary>
    private const int panelAvatarAngle = 165;

    /// <summary>
    /// 旋转化仙台到展示翅膀模式下的化仙员角度
    /// </summary>
    private const int showQualityAvatarAngle = 180;

    /// <summary>
    /// 旋转化仙台模式下的化仙员摄像机高度
    /// </summary>
    private const float panelAvatarCameraY = 0.81f;

    /// <summary>
    /// 旋转到展示翅膀模式下的化仙员摄像机高度
    /// </summary>
    private const float showQualityAvatarCameraY = 1.0f;

    /// <summary>
    /// 化仙员摄像机焦距
    /// </summary>
    private const float focusDistance = 3.4f;

    /// <summary>
    /// 购买道具Panel路径
    /// </summary>
    private const string buyItemPanelPath = "UIPrefabs/Family/wing/UIFamilyWingBuyItemPanel";

    #endregion

    #region members
    /// <summary>
    /// 界面模式
    /// </summary>
    private PanelMode currentMode = PanelMode.LEVEL_UPGRADE;

    #region wing show and change

    /// <summary>
    /// 当前显示的品质
    /// </summary>
    private uint lastShowWingQuality = 0;

    /// <summary>
    /// 前一个按钮
    /// </summary>
    public UIEventListener preWing = null;
    
    /// <summary>
    /// 后一个按钮
    /// </summary>
    public UIEventListener nextWing = null;

    /// <summary>
    /// 化仙员原始披风ID
    /// </summary>
    private ushort orgWingID = 0;
    #endregion

    #region rotation character
    /// <summary>
    /// 鼠标点击到的对象
    /// </summary>
    private GameObject m_MouseClickedObject = null;

    /// <summary>
    /// 化仙员原始角度
    /// </summary>
    private float orgRoleAngle = 0;

    /// <summary>
    /// Multiplier for drag rotation in CheckMouse; OnInitialize overwrites any inspector value with
    /// 5.
    /// </summary>
    public float roleRotateSpeed = 1.0f;
    #endregion

    #region tabbar
    /// <summary>
    /// 上次选择的tab索引
    /// </summary>
    private int lastTadIdx = -1;

    /// <summary>
    /// tabbar
    /// </summary>
    public UITabBar tabBar = null;

    /// <summary>
    /// tab1页
    /// </summary>
    public GameObject tab1Panel = null;

    /// <summary>
    /// tab2页
    /// </summary>
    public GameObject tab2Panel = null;

    /// <summary>
    /// 标题
    /// </summary>
    public UILabel titleLabel = null;

    /// <summary>
    /// 当前阶属性列表
    /// </summary>
    public UIFWingUpgradeLevelPropertyGrids tab1PropertyList = null;

    /// <summary>
    /// 帮助按钮
    /// </summary>
    public UIEventListener tab1HelpBtn = null;

    /// <summary>
    /// 总属性HP
    /// </summary>
    public UILabel tab2HPValLabel = null;

    /// <summary>
    /// 总属性Attack
    /// </summary>
    public UILabel tab2AttValLabel = null;

    /// <summary>
    /// 总属性魔攻
    /// </summary>
    public UILabel tab2MagicAttValLabel = null;

    /// <summary>
    /// 总属性Armor
    /// </summary>
    public UILabel tab2ArmorValLabel = null;

    /// <summary>
    /// 总属性魔抗
    /// </summary>
    public UILabel tab2MagicResisValLabel = null;

    /// <summary>
    /// 详细属性
    /// </summary>
    public UIEventListener tab2DetailPropBtn = null;

    /// <summary>
    /// 详细属性栏
    /// </summary>
    public UIFamilyWingTotalPropPanel propPanel = null;
    #endregion

    #region general : bottom panel

    /// <summary>
    /// 进度条
    /// </summary>
    public UISliderDouble processBar = null;

    /// <summary>
    /// 升阶金币消耗
    /// </summary>
    public UILabel goldCostLevelUpLabel = null;

    /// <summary>
    /// 升品金币消耗
    /// </summary>
    public UILabel goldCostRankUpLabel = null;

    /// <summary>
    /// 进度数值
    /// </summary>
    public UILabel expProcessLabel = null;

    /// <summary>
    /// 星星列表
    /// </summary>
    public UIFWingLevelStarGrids starGrids = null;

    /// <summary>
    /// 消耗物品列表
    /// </summary>
    public UICostItemGrids costItemGrids = null;

    /// <summary>
    /// 物品信息
    /// </summary>
    public UIBackPackGoodsInfo goodsInfo = null;

    /// <summary>
    /// 物品信息关闭按钮
    /// </summary>
    public UIEventListener goodsInfoCloseBtn = null;

    /// <summary>
    /// 钻石购买按钮
    /// </summary>
    public UIEventListener diamondBuyBtn = null;

    /// <summary>
    /// 贡献度购买按钮
    /// </summary>
    public UIEventListener contributionBuyBtn = null;

    /// <summary>
    /// 融合道具按钮
    /// </summary>
    public UIEventListener fusionItemFusionBtn = null;

    /// <summary>
    /// 关闭界面自动弹出翅膀建筑
    /// </summary>
    private bool closeAndOpenBuilding = false;


    /// <summary>
    /// 当前道具
    /// </summary>
    private UIFWingCostItem currentCostItem = null;

    /// <summary>
    /// 升级特效
    /// </summary>
    private ParticleSystem upgradeLevelEffect = null;

    /// <summary>
    /// 进阶特效
    /// </summary>
    private ParticleSystem upgradeQualityEffect = null;

    /// <summary>
    /// 升阶中，正在等待结果
    /// </summary>
    private bool isOnLevelUpQuering = false;

    /// <summary>
    /// 是否取消长按升阶
    /// </summary>
    private bool cancelUpgradeBtn = false;
    #endregion

    #region level upgrade
    /// <summary>
    /// 返回按钮
    /// </summary>
    public UIEventListener backBtn;

    /// <summary>
    /// 升阶按钮
    /// </summary>
    public UIEventListener upgradeMoneyBtn;

    /// <summary>
    /// 钻石用按钮
    /// </summary>
    public UIEventListener upgradeDiamondBtn;

    /// <summary>
    /// 钻石用消耗
    /// </summary>
    public UILabel upgradeDiamondCostLabel;

    /// <summary>
    /// 升品按钮
    /// </summary>
    public UIEventListener upgradeQualityBtn;        
    #endregion

    #region ui and avatar
    /// <summary>
    /// 摄像机
    /// </summary>
    FixedFamilyMapCamera hallFixCamera = null;

    /// <summary>
    /// ui镜头相机
    /// </summary>
    FamilyHallUIFocusCamera focusCamera = null;
    #endregion

    /// <summary>
    /// 显示披风开关
    /// </summary>
    public UISwitch showWingToggle = null;

    /// <summary>
    /// Gate for ShowWingChangeHandler. It is false from each reopening until InitShowWingSwitchBtn
    /// has set the toggle, so the toggle change made while loading the saved value never sends a
    /// display request.
    /// </summary>
    private bool isShowWingToggleInit = false;

    /// <summary>
    /// 进阶操作面板
    /// </summary>
    public UIDoUpgradeQualityPanel doUpgradeQualityPanel;

    /// <summary>
    /// 购买道具Panel
    /// </summary>
    private UIFamilyWingBuyItemPanel buyItemPanel = null;

    /// <summary>
    /// Set when the hall-scene coroutines finish loading the leader's character bundles. In the
    /// hall, DisablePanel refuses to close and OnIntializeRepeat skips the avatar refresh until it
    /// is true. Nothing in this class sets it back to false.
    /// </summary>
    private bool bundlerMark   = false;
    /// <summary>
    /// Set when the init-wing reply arrives in the hall. Together with bundlerMark it joins two
    /// asynchronous events, so ShowInitWing runs after whichever of the network reply and the
    /// bundle load finishes last.
    /// </summary>
    private bool requestBack   = false;

    #endregion

    #region ui internal

    /// <summary>
    /// Registers the button handlers and subscribes to the gesture, tab bar and wing-manager
    /// events; OnDispose removes those subscriptions again. It also captures the scene-specific
    /// cameras and particle effects. In the hall with INIT_MODE it starts the bundle preload as a
    /// global coroutine, whose completion is joined with the init reply through bundlerMark and
    /// requestBack.
    /// </summary>
    protected override void OnInitialize()
    {
        // The mode is needed here for the INIT_MODE check at the end of this method;
        // RefreshContent recomputes it on each refresh.
        currentMode = GetPanelMode();

        // Plain assignment, so this control replaces any earlier init-success callback held by the
        // manager.
        MonoSingleton<FamilyWingMgr>.GetInstance().onInitWingSuccess = OnInitWingReqSuccess;

        //初始时得知
        orgWingID = 0;
        // Records the cloak part the leader wears now so ResumeAvatar has a starting value;
        // orgWingID stays 0 if no avatar or no cloak part is found.
        AttachOrgAvatarCloakPartId();
        //avatar界面
        preWing.onClick = ShowPreWing;
        nextWing.onClick = ShowNextWing;
        Singleton<FingerInputManager>.GetInstance().Initialize();
        // The subscription is skipped when no gesture object exists; OnDispose makes the same
        // check before unsubscribing.
        if (null != Singleton<FingerInputManager>.GetInstance().Gesture)
        {
            Singleton<FingerInputManager>.GetInstance().Gesture.OnFingersUpdated += FingersUpdatedHandler;
        }

        tabBar.StateChangeEvent += TabBarStateChangeHandler;

        tab2DetailPropBtn.onClick = ShowDetailTotalProp;
        tab1HelpBtn.onClick = ShowTab1Help;

        #region level upgrade
        backBtn.onClick = DisablePanel;
        upgradeMoneyBtn.onClick = UpgradeLevelClickEvent;
        // Holding the button repeats UpgradeLevelClickEventLong every 0.5 s. That handler sets
        // cancelUpgradeBtn, and UpgradeLevelClickEvent then swallows the click that may follow the
        // release instead of starting one more upgrade.
        upgradeMoneyBtn.onLongPress = UpgradeLevelClickEventLong;
        upgradeMoneyBtn.longPressLoop = true;
        upgradeMoneyBtn.longPressDuration = 0.5f;
        upgradeMoneyBtn.longPressStopClick = true;
        upgradeQualityBtn.onClick = UpgradeQualityClickEvent;
        upgradeDiamondBtn.onClick = UpgradeLevelDiamondClickEvent;
        #endregion

        goodsInfoCloseBtn.onClick = CloseGoodsInfo;
        
        diamondBuyBtn.onClick = DiamondBuyItem;
        contributionBuyBtn.onClick = ContrilButionBuyItem;
        // The fusion button leaves this screen for the family building or contribution shop
        // instead of fusing here; see CloseAllAndShowBuilding.
        fusionItemFusionBtn.onClick = CloseAllAndShowBuilding;

        //show wings
        showWingToggle.ChangeHandler = ShowWingChangeHandler;

        //wing管理器
        FamilyWingUpgradeMgr upgradeMgr = MonoSingleton<FamilyWingMgr>.GetInstance().GetUpgradeMgr();
        // These four handlers receive the server replies for level and quality upgrades.
        upgradeMgr.onUpgradeLevelEvent += OnUpgradeLevelEvent;
        upgradeMgr.onUpgradeLevelErrorEvent += OnUpgradeLevelErrorEvent;
        upgradeMgr.onUpgradeQualityEvent += OnUpgradeQualityEvent;
        upgradeMgr.onUpgradeQualityErrorEvent += OnUpgradeQualityErrorEvent;

        roleRotateSpeed = 5.0f;

        // The family map supplies a fixed camera with a focus component and its own effects, while
        // the hall supplies its effects through HallScene. In any other state the cameras and
        // effects stay null.
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            hallFixCamera = MonoSingleton<FamilyMapManager>.GetInstance().fixCamera;
            focusCamera = hallFixCamera.GetComponent<FamilyHallUIFocusCamera>();

            upgradeLevelEffect = MonoSingleton<FamilyMapManager>.GetInstance().fwingLevelUpEffect;
            upgradeQualityEffect = MonoSingleton<FamilyMapManager>.GetInstance().fwingQualityUpEffect;
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            upgradeLevelEffect = HallScene.instance.fwingLevelUpEffect;
            upgradeQualityEffect = HallScene.instance.fwingQualityUpEffect;
        }

        // The quality panel calls back here to select the first cost item the player lacks and
        // show its purchase options.
        doUpgradeQualityPanel.BuySingleItemHandler = OpenBuySingleItemPanel;

        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState" && 
           currentMode == PanelMode.INIT_MODE)
        {
            // Only the hall preloads bundles. In the family map, OnInitWingReqSuccess focuses the
            // camera instead.
            Boot.StartGlobalCoroutine(PreProcessAvatarAssetForInit());
        }

    }

    /// <summary>
    /// Loads the leader's character bundles behind a transparent screen lock and collects the
    /// bundle names in a fresh WingBundleList on UIHallManager. When the load is done it sets
    /// bundlerMark. If the init reply has already arrived (requestBack), it shows the initialized
    /// wing; otherwise OnInitWingReqSuccess does so when the reply comes.
    /// </summary>
    private IEnumerator PreProcessAvatarAssetForInit()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, string.Empty);

        MonoSingleton<UIHallManager>.GetInstance().WingBundleList = new List<string>();
        // Yielding on the nested coroutine pauses here until the whole bundle load has finished.
        yield return Boot.StartGlobalCoroutine(MonoSingleton<CharacterManager>.GetInstance().LoadCharacterBundle(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter, MonoSingleton<UIHallManager>.GetInstance().WingBundleList));

        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();

        bundlerMark = true;

        if (requestBack == true)
        {
            ShowInitWing();
        }
    }

    /// <summary>
    /// The same load as the init variant but for a wing that already exists: afterwards the avatar
    /// is dressed in the wing for the current quality. It is started from the hall's FocusLeader
    /// callback, so the load begins after the camera move.
    /// </summary>
    private IEnumerator PreProcessAvatarAssetForReady()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, string.Empty);

        MonoSingleton<UIHallManager>.GetInstance().WingBundleList = new List<string>();
        yield return Boot.StartGlobalCoroutine(MonoSingleton<CharacterManager>.GetInstance().LoadCharacterBundle(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter, MonoSingleton<UIHallManager>.GetInstance().WingBundleList));

        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();

        bundlerMark = true;

        RefreshAvatar((ushort)MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentWingIdOfQuality());
    }

    /// <summary>
    /// Rebuilds every visible part of the panel from FamilyWingMgr's current data: mode, tab
    /// contents, cost items, costs, exp bar, stars, buttons and the wing toggle. It also clears the
    /// pending level-up flag and the long-press swallow flag. It runs after each level or quality
    /// reply, when a fusion view closes (closeFusionCommonEvent) and on each non-init opening.
    /// </summary>
    private void RefreshContent()
    {
        currentMode = GetPanelMode();
        isOnLevelUpQuering = false;
        cancelUpgradeBtn = false;

        // SwitchToTab1 below forces the first tab on every refresh.
        tab1PropertyList.Initialize();
        RefreshTabPanelContent();
        SwitchToTab1();

        goodsInfo.gameObject.SetActive(false);

        // The grids are initialized before the Refresh calls that clear and refill them.
        costItemGrids.Initialize();
        starGrids.Initialize();
        RefreshCostItems();
        RefreshCostMoney();
        RefreshExpDisp();
        RefreshStars();

        // The quality panel is closed on each refresh; only UpgradeQualityClickEvent opens it
        // again.
        doUpgradeQualityPanel.controlEnabled = false;

        RefreshUpgradeButtons();

        // Runs last, so the toggle receives its value first and only then does the gate flag open.
        InitShowWingSwitchBtn();

        if (null != backBtn)
        {
            backBtn.gameObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// Runs on each opening. It resets the flags and effects and remembers the leader's yaw for
    /// ResumeAvatar. It then either hides itself and asks the server to initialize the wing
    /// (INIT_MODE) or refreshes and focuses. The INIT_MODE test uses currentMode as last computed
    /// by OnInitialize or RefreshContent. In the family map it also hides other players and
    /// disables NPC clicks; OnControlDisable undoes both.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        isShowWingToggleInit = false;
        closeAndOpenBuilding = false;
        
        upgradeLevelEffect.gameObject.SetActive(false);
        upgradeQualityEffect.gameObject.SetActive(false);

        // Stored so ResumeAvatar can undo any drag rotation made while the panel is open. Only the
        // y angle is kept.
        orgRoleAngle = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO.transform.localEulerAngles.y;

        fusionItemFusionBtn.gameObject.SetActive(false);
        contributionBuyBtn.gameObject.SetActive(false);
        if (null != propPanel)
        {
            propPanel.controlEnabled = false;
        }

        if (currentMode == PanelMode.INIT_MODE)
        {
            // The panel stays hidden until the init reply. ShowInitWing then refreshes it, and the
            // 5-second timer started by its quality effect makes the object active again in
            // UpgradeQualityAfterAnimation.
            this.gameObject.SetActive(false);
            MonoSingleton<FamilyWingMgr>.GetInstance().RequestInitWing();
        }
        else
        {
            RefreshContent();

            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
            {
                FocusCamera();
            }
            else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
            {
                // In the hall the bundle load starts only after the camera reaches the leader, and
                // the avatar is dressed when the load completes.
                HallScene.instance.FocusLeader(true, () => { Boot.StartGlobalCoroutine(PreProcessAvatarAssetForReady()); });
            }

            // Browsing with the previous and next buttons starts from the leader's real quality.
            lastShowWingQuality = MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().Quality;

            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
            {
                RefreshAvatar((ushort)MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentWingIdOfQuality());
            }
            else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState" && bundlerMark == true)
            {
                RefreshAvatar((ushort)MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentWingIdOfQuality());
            }
        }

        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            MonoSingleton<FamilyMapManager>.GetInstance().EnableOtherPlayers(false);

            MonoSingleton<FamilyMapManager>.GetInstance().isNpcCanClick = false;
        }
    }

    /// <summary>
    /// Removes the subscriptions added in OnInitialize, fetching the upgrade manager again to
    /// detach its four handlers.
    /// </summary>
    protected override void OnDispose()
    {
        if (null != Singleton<FingerInputManager>.GetInstance().Gesture)
        {
            Singleton<FingerInputManager>.GetInstance().Gesture.OnFingersUpdated -= FingersUpdatedHandler;
        }
        tabBar.StateChangeEvent -= TabBarStateChangeHandler;

        MonoSingleton<FamilyWingMgr>.GetInstance().onInitWingSuccess -= OnInitWingReqSuccess;

        FamilyWingUpgradeMgr upgradeMgr = MonoSingleton<FamilyWingMgr>.GetInstance().GetUpgradeMgr();
        upgradeMgr.onUpgradeLevelEvent -= OnUpgradeLevelEvent;
        upgradeMgr.onUpgradeLevelErrorEvent -= OnUpgradeLevelErrorEvent;
        upgradeMgr.onUpgradeQualityEvent -= OnUpgradeQualityEvent;
        upgradeMgr.onUpgradeQualityErrorEvent -= OnUpgradeQualityErrorEvent;
    }

    /// <summary>
    /// Unity calls this each time the object becomes active. It subscribes RefreshContent to the
    /// scene UI manager's close-fusion event, so closing a fusion view redraws this panel.
    /// OnControlDisable removes the subscription from the same manager.
    /// </summary>
    void OnEnable()
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            MonoSingleton<UIHallManager>.GetInstance().closeFusionCommonEvent += RefreshContent;
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
        {
            MonoSingleton<UIFamilyManager>.GetInstance().closeFusionCommonEvent += RefreshContent;
        }
    }

    /// <summary>
    /// Undoes what the panel changed in the scene. It restores the leader's cloak and rotation and
    /// drops the fusion-close subscription. In the family map it also hands control back to the
    /// fixed camera through CancelFocusCamera once the focus camera has cancelled, shows other
    /// players again and re-enables NPC clicks.
    /// </summary>
    protected override void OnControlDisable()
    {
        ResumeAvatar();

        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            MonoSingleton<UIHallManager>.GetInstance().closeFusionCommonEvent -= RefreshContent;
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
        {
            MonoSingleton<UIFamilyManager>.GetInstance().closeFusionCommonEvent -= RefreshContent;

            if (null != focusCamera)
            {
                focusCamera.enabled = false;
                focusCamera.CancelFocus(CancelFocusCamera);
            }        
            
            MonoSingleton<FamilyMapManager>.GetInstance().EnableOtherPlayers(true);

            MonoSingleton<FamilyMapManager>.GetInstance().isNpcCanClick = true;
        }
    }

    /// <summary>
    /// Reply to RequestInitWing. In the family map currentMode is still INIT_MODE, so FocusCamera
    /// uses the init framing and calls ShowInitWing when the move ends. In the hall it records the
    /// reply and shows the wing now only if the bundles are loaded; otherwise the preload coroutine
    /// shows it. In both scenes the wing-level task condition is then checked against the new
    /// level.
    /// </summary>
    private void OnInitWingReqSuccess()
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            FocusCamera();
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState") 
        {
            requestBack    = true;

            if (bundlerMark == true)
            {
                ShowInitWing();
            }
        }

        Singleton<TaskTrigger>.GetInstance().CheckComplete(TASK_CONDITION_MACRO.TASK_CONDITION_WINGS_LEVEL, MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().Level);
    }

    /// <summary>
    /// Last step of first-time setup. It refreshes the panel from the new wing info, sends the new
    /// cloak to the server when everyone may see wings, refreshes the team buffs and plays the
    /// quality effect. The effect's 5-second timer later makes this hidden object active again.
    /// </summary>
    private void ShowInitWing()
    {
        currentMode = PanelMode.LEVEL_UPGRADE;
        RefreshContent();

        lastShowWingQuality = MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().Quality;

        if (MonoSingleton<FamilyWingMgr>.GetInstance().IsEveryOneVisiableNow())
        {
            RequestChangeWing(true);
        }
        MonoSingleton<FamilyWingMgr>.GetInstance().RefreshSelfTeamWingBuff();
        StartWingQualityShowAnimation();
    }

    /// <summary>
    /// Reads the cloak slot of the leader's current avatar config into orgWingID. The avatar is
    /// found differently per scene: as a child Avatar of the leader actor in the family map, and as
    /// the leader mesh's Avatar in the hall.
    /// </summary>
    private void AttachOrgAvatarCloakPartId()
    {
        GameObject avatarGo = null;
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            avatarGo = MonoSingleton<LeaderCharacterManager>.GetInstance().GetLeaderActorGO();
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            avatarGo = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO;
        }

        if (avatarGo != null)
        {
            Avatar avatar = null;
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
            {
                avatar = avatarGo.GetComponentInChildren<Avatar>();
            }
            else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
            {
                avatar = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderMesh.GetComponent<Avatar>();
            }

            if (null != avatar)
            {
                Avatar.AvatarPartInfo[] partInfoList = avatar.GetConfig();
                // The config array is indexed by AvatarPartType; an empty cloak slot leaves
                // orgWingID unchanged at 0.
                if (partInfoList[(int)AvatarPartType.AVATARPARTTYPE_CLOAK] != null)
                {
                    orgWingID = (ushort)partInfoList[(int)AvatarPartType.AVATARPARTTYPE_CLOAK].partID;
                }
            }
        }
    }

    /// <summary>
    /// Changes only the visible cloak part of the leader model to wingId and sends nothing to the
    /// server. It is used both to preview wings of other qualities and to show the upgraded wing.
    /// </summary>
    private void RefreshAvatar(ushort wingId)
    {
        GameObject avatarGo = null;
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            avatarGo = MonoSingleton<LeaderCharacterManager>.GetInstance().GetLeaderActorGO();
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            avatarGo = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO;
        }

        if (avatarGo != null)
        {
            Avatar avatar = null;
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
            {
                avatar = avatarGo.GetComponentInChildren<Avatar>();
            }
            else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
            {
                avatar = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderMesh.GetComponent<Avatar>();
            }
            if (null != avatar)
            {
                avatar.ChangePart(AvatarPartType.AVATARPARTTYPE_CLOAK, wingId);
            }
        }
    }

    private void RefreshWingOfQuality(uint quality)
    {
        ushort wingId = (ushort)MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().GetWingIdOfQuality(quality);
        // An id of 0 from the display manager means there is no wing model for that quality, and
        // the avatar is left as it is.
        if (wingId > 0)
        {
            RefreshAvatar(wingId);
        }
    }

    /// <summary>
    /// Puts the leader back the way it should look after the panel closes. With the show toggle on,
    /// the current quality's wing becomes orgWingID and the leader's stored avatar info. With it
    /// off, the cloak is cleared if the remembered part or the saved original cloak is a wing id,
    /// and otherwise the saved original cloak is restored. The chosen part is applied to the model,
    /// and then the yaw saved at opening is restored.
    /// </summary>
    private void ResumeAvatar()
    {
        GameObject avatarGo = null;
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            avatarGo = MonoSingleton<LeaderCharacterManager>.GetInstance().GetLeaderActorGO();
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            avatarGo = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO;
        }

        if (avatarGo != null)
        {
            Avatar avatar = null;
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
            {
                avatar = avatarGo.GetComponentInChildren<Avatar>();
            }
            else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
            {
                avatar = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderMesh.GetComponent<Avatar>();
            }

            if (null != avatar)
            {
                if (showWingToggle.value)
                {
                    orgWingID = (ushort)MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentWingIdOfQuality();
                    MonoSingleton<FamilyWingMgr>.GetInstance().ChangeLeaderCurrentWingAvatarInfo();
                }
                else if ((Singleton<FamilyWingDisplayMgr>.GetInstance().IsWingId(orgWingID) && !Singleton<FamilyWingDisplayMgr>.GetInstance().IsWingId(FamilyWingDisplayMgr.orgCloakPartId))
                    || Singleton<FamilyWingDisplayMgr>.GetInstance().IsWingId(FamilyWingDisplayMgr.orgCloakPartId))
                {
                    orgWingID = 0;
                    MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().CleanLeaderCloakInfo();
                }
                else
                {
                    orgWingID = (ushort)FamilyWingDisplayMgr.orgCloakPartId;
                    MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().BackToOrgLeaderCloakInfo();
                }

                avatar.ChangePart(AvatarPartType.AVATARPARTTYPE_CLOAK, orgWingID);
            }
        }

        // Only the yaw is restored; x and z keep their current values.
        Vector3 thisAngle = new Vector3();
        thisAngle.x = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO.transform.localEulerAngles.x;
        thisAngle.y = orgRoleAngle;
        thisAngle.z = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO.transform.localEulerAngles.z;
        MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO.transform.localEulerAngles = thisAngle;
    }

    private void ShowPreWing(GameObject go)
    {
        // Steps the previewed quality down by one and stops at the upgrade manager's MinQuality.
        // Checking before the decrement keeps the unsigned value from wrapping below 0.
        uint minLimitQuality = MonoSingleton<FamilyWingMgr>.GetInstance().GetUpgradeMgr().MinQuality;
        if (lastShowWingQuality > minLimitQuality)
        {
            lastShowWingQuality--;
            RefreshWingOfQuality(lastShowWingQuality);
        }
    }

    /// <summary>
    /// 展示下一品质的翅膀
    /// </summary>
    /// <param name="go"></param>
    private void ShowNextWing(GameObject go)
    {
        // The upper bound is LimitUsableQuality. Example: at quality 3 with a limit of 5, two
        // clicks preview 4 and then 5, and a third click does nothing.
        uint maxLimitQuality = MonoSingleton<FamilyWingMgr>.GetInstance().GetUpgradeMgr().LimitUsableQuality;
        if (lastShowWingQuality < maxLimitQuality)
        {
            lastShowWingQuality++;
            RefreshWingOfQuality(lastShowWingQuality);
        }
    }

    /// <summary>
    /// Builds a full take-on-avatar request from the leader's current avatar config, changing only
    /// the cloak slot, and sends it under a network screen lock that ResponseTakeAvatar releases.
    /// Every slot carries its color index. Owned parts are sent as converted item ids, other parts
    /// as their raw part ids, and empty parts as 0. The cloak slot holds the current quality's wing
    /// id when useWing is true, or 0 with the remembered cloak ids cleared.
    /// </summary>
    private void RequestChangeWing(bool useWing = true)
    {
        //屏蔽 - 如果在操作过程中，无法继续操作！！！
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty, false);

        Character character = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;

        Avatar.AvatarPartInfo[] bodyInfo = character.currentAvtInfo.Config;

        uint[] body = new uint[bodyInfo.Length];
        uint[] colors = new uint[bodyInfo.Length];

        int max = bodyInfo.Length;
        for (int i = 0; i < max; ++i)
        {
            colors[i] = bodyInfo[i].colorIdx;

            //排除ID为0（不包括特例【披风】）的情况
            if (bodyInfo[i].partID == 0 && i != (int)AvatarPartType.AVATARPARTTYPE_CLOAK)
            {
                body[i] = 0;
            }
            else
            {
                uint avatarId = 0;
                AvatarItemData itemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((AvatarPartType)i, bodyInfo[i].partID, character);
                if (null != itemData && itemData.own && bodyInfo[i].partID != 0)
                {
                    avatarId = Singleton<AvatarDataManager>.GetInstance().TransPartID2ID((uint)bodyInfo[i].partID, (AvatarPartType)i, character);                    
                }
                else
                {
                    avatarId = (uint)bodyInfo[i].partID;
                }

                if (i == (int)AvatarPartType.AVATARPARTTYPE_CLOAK)
                {
                    if (useWing)
                    {
                        body[i] = Singleton<AvatarDataManager>.GetInstance().TransPartID2ID(MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentWingIdOfQuality(), (AvatarPartType)i, character);
                    }
                    else
                    {
                        //更换成无翅膀的披风
                        body[i] = 0;
                        // Clearing these shared ids records that the leader now wears no cloak,
                        // and ResumeAvatar reads them later.
                        FamilyWingDisplayMgr.orgCloakPartId = 0;
                        orgWingID = 0;
                    }
                }
                else
                {
                    body[i] = avatarId;
                }
            }
        }

        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CMD_CS_REQUEST_CHARACTER_TAKEONAVATAR);
        CSRoleTakeOnAvatarReq req = msg.stBody.stCSRoleTakeOnAvatarReq;
        req.ullRoleID = character.code;
        req.BodyInfo = body;
        req.AvatarInfo = colors;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponseTakeAvatar);
    }

    private void ResponseTakeAvatar(CSMsgResult result, CSPKG msg)
    {
        // Success and a repeated-operation error both count as a completed change; other result
        // codes and network failures are only logged. The screen lock from RequestChangeWing is
        // released after every branch, including failures.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CMD_CS_RESPONSE_CHARACTER_TAKEONAVATAR)
        {
            CSRoleTakeOnAvatarRes data = msg.stBody.stCSRoleTakeOnAvatarRes;
            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, data.iResult));

            if (data.iResult == 0)
            {
                CompleteChangeWing();                
            }
            else if (data.iResult == (int)GAMEERROR_DEF.MSG_ERROR_REPEAT_OPERATION)
            {
                //重复操作 - 是可以接受的 - 直接无条件的更新即可。
                CompleteChangeWing();
            }
            else
            {
                ssLogger.Log("FWing换装失败");
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }

        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
    }

    private void CompleteChangeWing()
    {
        ssLogger.Log("FWing换装成功!!!");
    }

    private void FingersUpdatedHandler()
    {
        // Gesture events arrive whether or not the panel is shown, so this check keeps drags on
        // other screens from rotating the model. Only single-finger input is handled.
        if (!controlEnabled)
        {
            return;
        }

        FingerList Fingers = Singleton<FingerInputManager>.GetInstance().Gesture.Touches;
        if (null != Fingers && Fingers.Count == 1)
        {
            CheckMouse(Fingers[0]);
        }
    }

    /// <summary>
    /// On touch-down it raycasts from the scene's camera (the focus camera in the family map, the
    /// hall main camera in the hall), remembers the object hit and hooks the finger's release to
    /// clear it. Any other phase rotates the remembered object about its local up axis by the
    /// horizontal drag. Example: a 12-pixel drag to the right at speed 5 in a 0.02 s frame gives
    /// -12 × 10 × 5 × 0.02 = -12 degrees.
    /// </summary>
    private void CheckMouse(Finger finger)
    {
        if (null == finger)
        {
            return;
        }
        
        //按下监测
        if (finger.Phase == FingerGesture.FingerPhase.FingerDown)
        {
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
            {
                Ray ray = focusCamera.camera.ScreenPointToRay(finger.Position);

                RaycastHit hit;
                // Only colliders within 20 units and on the layers in this mask are hit. A miss
                // keeps the stored target, which is normally null after the last release.
                if (Physics.Raycast(ray, out hit, 20.0f, 8192))
                {
                    GameObject mouseOver = hit.collider.gameObject;
                    ray = focusCamera.camera.ScreenPointToRay(finger.Position);
                    m_MouseClickedObject = mouseOver;

                    finger.OnUp += new Finger.FingerEventDelegate(MouseUpHandler);
                }
            }
            else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
            {
                Ray ray = HallScene.instance.mMainCamera.camera.ScreenPointToRay(finger.Position);

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 20.0f, 8192))
                {
                    GameObject mouseOver = hit.collider.gameObject;
                    ray = HallScene.instance.mMainCamera.camera.ScreenPointToRay(finger.Position);
                    m_MouseClickedObject = mouseOver;

                    finger.OnUp += new Finger.FingerEventDelegate(MouseUpHandler);
                }
            }
        }
        else
        {
            if (m_MouseClickedObject)
            {
                m_MouseClickedObject.transform.Rotate(Vector3.up, -finger.DeltaPosition.x * 10f * roleRotateSpeed * Time.deltaTime);
            }
        }
    }

    private void MouseUpHandler(Finger finger)
    {
        // Removing a newly built delegate works because delegates compare equal by target and
        // method, so this detaches the handler added on touch-down.
        finger.OnUp -= new Finger.FingerEventDelegate(MouseUpHandler);
        m_MouseClickedObject = null;
    }

    #region 摄像机、界面镜头管理
    /// <summary>
    /// 聚焦相机
    /// </summary>
    protected void FocusCamera()
    {
        if (null != hallFixCamera)
        {
            hallFixCamera.enabled = false;
        }
        if (null != focusCamera)
        {
            focusCamera.enabled = true;
            // Places the shared focus point focusDistance units in front of the stand point along
            // its facing on the horizontal plane, raised by 1 for the init framing or by
            // panelAvatarCameraY otherwise. Example: a yaw of 90° gives sin 1 and cos 0, so x
            // grows by 3.4 and z is unchanged.
            Transform thisTrans = MonoSingleton<FamilyMapManager>.GetInstance().focusPoint;

            if (currentMode == PanelMode.INIT_MODE)
            {
                Vector3 pos = new Vector3();
                pos.x = MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localPosition.x;
                pos.y = MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localPosition.y + 1.0f;
                pos.z = MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localPosition.z;
                pos.z += (float)Math.Cos(MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localEulerAngles.y * (Math.PI / 180)) * focusDistance;
                pos.x += (float)Math.Sin(MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localEulerAngles.y * (Math.PI / 180)) * focusDistance;
                thisTrans.localPosition = pos;

                Vector3 eulerAngels = new Vector3();
                // Yaw minus 180 looks straight back at the stand point for the init framing; the
                // other branch subtracts panelAvatarAngle (165), which turns the view 15 degrees
                // away from straight on.
                eulerAngels.y = MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localEulerAngles.y - 180;
                thisTrans.localEulerAngles = eulerAngels;
            }
            else
            {
                Vector3 pos = new Vector3();
                pos.x = MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localPosition.x;
                pos.y = MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localPosition.y + panelAvatarCameraY;
                pos.z = MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localPosition.z;
                pos.z += (float)Math.Cos(MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localEulerAngles.y * (Math.PI / 180)) * focusDistance;
                pos.x += (float)Math.Sin(MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localEulerAngles.y * (Math.PI / 180)) * focusDistance;
                thisTrans.localPosition = pos;

                Vector3 eulerAngels = new Vector3();
                eulerAngels.y = MonoSingleton<FamilyMapManager>.GetInstance().standPoint.localEulerAngles.y - panelAvatarAngle;
                thisTrans.localEulerAngles = eulerAngels;
            }


            // A single STANCE config targets the focus point. In INIT_MODE the end of the focus
            // move calls ShowInitWing.
            ListView<FamilyHallUIFocusCameraConfig> uiList = new ListView<FamilyHallUIFocusCameraConfig>();
            FamilyHallUIFocusCameraConfig configUI = new FamilyHallUIFocusCameraConfig();
            configUI.type = FamilyHallUIFocusCameraConfig.Type.STANCE;
            configUI.actionHelperIndex = 0;
            configUI.destination = thisTrans;
            uiList.Add(configUI);
            focusCamera.SetConfigList(uiList);
            if (currentMode == PanelMode.INIT_MODE)
            {
                focusCamera.SetFocus(FamilyHallUIFocusCameraConfig.Type.STANCE, null, 0, true, ShowInitWing);
            }
            else
            {
                focusCamera.SetFocus(FamilyHallUIFocusCameraConfig.Type.STANCE, null, 0, true);
            }
        }
    }

    /// <summary>
    /// 相对聚焦相机
    /// </summary>
    private void FocusCameraRelative(int angle = 0, float positionAdd = 0, Action callback = null)
    {
        // Moves from the current focus point instead of recomputing from the stand point:
        // positionAdd is added to the height and angle to the yaw, and then the camera refocuses.
        // The new rotation keeps only the yaw, with x and z set to 0.
        if (null != hallFixCamera)
        {
            hallFixCamera.enabled = false;
        }
        if (null != focusCamera)
        {
            focusCamera.enabled = true;
            Transform thisTrans = MonoSingleton<FamilyMapManager>.GetInstance().focusPoint;

            Vector3 pos = new Vector3();
            pos.x = thisTrans.localPosition.x;
            pos.y = thisTrans.localPosition.y + positionAdd;
            pos.z = thisTrans.localPosition.z;
            thisTrans.localPosition = pos;

            Vector3 eulerAngels = new Vector3();
            eulerAngels.y = thisTrans.localEulerAngles.y + angle;
            thisTrans.localEulerAngles = eulerAngels;

            focusCamera.SetFocus(FamilyHallUIFocusCameraConfig.Type.STANCE, null, 0, false, callback);
        }
    }

    /// <summary>
    /// 从化仙台回到panel的聚焦
    /// </summary>
    /// <param name="callback"></param>
    private void FocusCameraBackToPanel(Action callback = null)
    {
        // The inverse of FocusCameraFromPanelToShowQuality: +15 degrees of yaw and 0.81 - 1.0 =
        // -0.19 of height, so applying the two in turn returns the focus point to where it
        // started.
        int angle = showQualityAvatarAngle - panelAvatarAngle;
        float positionAdd = panelAvatarCameraY - showQualityAvatarCameraY;
        FocusCameraRelative(angle, positionAdd, callback);
    }

    /// <summary>
    /// 从panel到化仙台的聚焦
    /// </summary>
    /// <param name="callback"></param>
    private void FocusCameraFromPanelToShowQuality(Action callback = null)
    {
        // Turns toward the quality show view: 165 - 180 = -15 degrees of yaw and 1.0 - 0.81 =
        // +0.19 of height.
        int angle = panelAvatarAngle - showQualityAvatarAngle;
        float positionAdd = showQualityAvatarCameraY - panelAvatarCameraY;
        FocusCameraRelative(angle, positionAdd, callback);
    }

    /// <summary>
    /// Runs when the focus camera has finished cancelling. It gives control back to the fixed
    /// camera and the family main UI. If the fusion button closed the panel (closeAndOpenBuilding),
    /// it hides the main UI again and opens the building management control instead.
    /// </summary>
    private void CancelFocusCamera()
    {
        if (null != hallFixCamera)
        {
            hallFixCamera.enabled = true;
        }

        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(true);
        if (closeAndOpenBuilding)
        {
            MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
            MonoSingleton<UIFamilyManager>.GetInstance().buildingManangeControl.controlEnabled = true;
        }
    }
    #endregion


    private void DisablePanel(GameObject go)
    {
        // Close handler for the back button and OnBack. In the hall it does nothing until the
        // bundles are loaded. Otherwise it destroys any purchase panel and then closes through the
        // family UI manager in the family map, or switches the hall view to the trade shop.
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            if (bundlerMark == false)
            {
                return;
            }
        }

        DestroyBuyItemPanel();

        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            this.controlEnabled = false;
            MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.WING);
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.TOP_TRADE_SHOP);
        }
    }

    private PanelMode GetPanelMode()
    {
        // Init takes priority over the quality check. Example: level 0 and quality 0 gives
        // INIT_MODE whatever NeedToUpgradeQualityNow returns; level 5 and quality 1 gives
        // QUALITY_UPGRADE only if that call returns true.
        if (MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().Level == 0 && MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().Quality == 0)
        {
           return PanelMode.INIT_MODE;
        }
        
        if (MonoSingleton<FamilyWingMgr>.GetInstance().NeedToUpgradeQualityNow())
        {
            return PanelMode.QUALITY_UPGRADE;
        }

        return PanelMode.LEVEL_UPGRADE;
    }

    /// <summary>
    /// 按钮模式分配
    /// </summary>
    private void RefreshUpgradeButtons()
    {
        //等级升级
        if (currentMode == PanelMode.LEVEL_UPGRADE)
        {
            if (null != upgradeMoneyBtn)
            {
                upgradeMoneyBtn.gameObject.SetActive(true);
                UIBaseButton uiBaseComp = (UIBaseButton)upgradeMoneyBtn.GetComponent<UIBaseButton>();
                if (null != uiBaseComp)
                {
                    bool enabled = true;
                    string reason = string.Empty;

                    // The button stays visible but disabled when the manager reports that a money
                    // upgrade is not possible now; the reason text is not shown here.
                    enabled = MonoSingleton<FamilyWingMgr>.GetInstance().CanUpgradeLevelNow(WingsUpType.WINGS_UPTYPE_MONEY, ref reason);

                    uiBaseComp.SetEnable(enabled);                    
                }
            }

            if (null != upgradeQualityBtn)
            {
                upgradeQualityBtn.gameObject.SetActive(false);
            }
        }
        //阶品进阶
        else
        {

            if (null != upgradeMoneyBtn)
            {
                // Releases any held press on both level buttons before the money button is hidden
                // for quality mode.
                upgradeMoneyBtn.ForcePress(false);
                upgradeMoneyBtn.gameObject.SetActive(false);
            }
            if (null != upgradeDiamondBtn)
            {
                upgradeDiamondBtn.ForcePress(false);
            }

            if (null != upgradeQualityBtn)
            {
                upgradeQualityBtn.gameObject.SetActive(true);
                UIBaseButton uiBaseComp = (UIBaseButton)upgradeQualityBtn.GetComponent<UIBaseButton>();
                if (null != uiBaseComp)
                {
                    bool enabled = true;
                    string reason = string.Empty;

                    // In quality mode the button is enabled without a check;
                    // UpgradeQualityClickEvent checks the quality limit when it is clicked.
                    uiBaseComp.SetEnable(enabled);
                }
            }
        }
    }

    private void InitShowWingSwitchBtn()
    {
        // Loads the manager's current wing visibility into the toggle and then opens the gate for
        // ShowWingChangeHandler, so only changes made after this count as the player's choice.
        if (MonoSingleton<FamilyWingMgr>.GetInstance().IsWingVisable())
        {
            showWingToggle.SetValue(true, false);
        }
        else
        {
            showWingToggle.SetValue(false, false);
        }
        isShowWingToggleInit = true;
    }

    private void ShowWingChangeHandler()
    {
        // Ignored until InitShowWingSwitchBtn has run on this opening. After that, each change
        // sends the new visibility to the server and, when everyone may currently see wings,
        // re-sends the avatar with or without the wing cloak.
        if (!isShowWingToggleInit)
        {
            return;
        }

        if (showWingToggle.value)
        {
            //发送显示
            MonoSingleton<FamilyWingMgr>.GetInstance().RequestWingDisp(showWingToggle.value);
            if (MonoSingleton<FamilyWingMgr>.GetInstance().IsEveryOneVisiableNow())
            {
                RequestChangeWing(true);
            }
        }
        else
        {
            MonoSingleton<FamilyWingMgr>.GetInstance().RequestWingDisp(showWingToggle.value);
            if (MonoSingleton<FamilyWingMgr>.GetInstance().IsEveryOneVisiableNow())
            {
                RequestChangeWing(false);
            }
        }
    }
    #endregion

    #region tab1 2
    private void ClearTabPanelContent()
    {
        tab1PropertyList.Clear();
    }

    private void RefreshTabPanelContent()
    {
        // Fills both tabs from FamilyWingMgr. Tab 1 gets the title (wing name, quality and
        // relative level joined with localized suffixes) and up to four next-level buffs. Tab 2
        // gets five accumulated totals.
        ClearTabPanelContent();

        CharacterFamilyWingInfo info = MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo();

        if (null != titleLabel)
        {
            string nameStr = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentWingName();
            titleLabel.text = "[a33131]【" + nameStr + "】[ff9900]" + info.Quality + Localization.instance.Get("JIE_TEXT")
                + MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentRelativeLevel() + Localization.instance.Get("XING_TEXT");
        }

        ListView<FamilyWingBuff> list = MonoSingleton<FamilyWingMgr>.GetInstance().GetNextLevelBuffList();
        if (null != list)
        {
            int max = list.Count;
            // Capped at four rows; buffs beyond the fourth are not shown.
            if (max > 4)
            {
                max = 4;
            }
            for (int i = 0; i < max; ++i)
            {
                FamilyWingBuff buffInfo = list[i];
                if (null != buffInfo)
                {
                    GameObject go = tab1PropertyList.InsertAndGetItem();
                    if (null != go)
                    {
                        UIFWingUpgradeProperty comp = go.GetComponent<UIFWingUpgradeProperty>();
                        if (null != comp)
                        {
                            string valueStr = buffInfo.value.ToString();
                            if (buffInfo.IsRateType())
                            {
                                // Rate values are stored in hundredths of a percent: a value of
                                // 250 gives 250 × 0.01 = 2.5, shown as 2.5%.
                                valueStr = ((float)buffInfo.value * 0.01f) + "%";
                            }
                            comp.RefreshContent(buffInfo.name, valueStr);
                        }
                    }
                }
            }

            tab1PropertyList.Reposition();
        }

        //更新2端ui
        tab2HPValLabel.text = "0";
        tab2AttValLabel.text = "0";
        tab2MagicAttValLabel.text = "0";
        tab2ArmorValLabel.text = "0";
        tab2MagicResisValLabel.text = "0";

        ListView<FamilyWingBuff> halfBtmProp = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentAllAccumulatedBuffs();
        if (null != halfBtmProp)
        {
            // When several entries share a type the last one wins, since each match overwrites the
            // label.
            for (int i = 0; i < halfBtmProp.Count; ++i)
            {
                if (null != halfBtmProp[i])
                {
                    if (halfBtmProp[i].type == BattleEnum.FightProType.FP_MAXHP)
                    {
                        tab2HPValLabel.text = "+" + halfBtmProp[i].value;
                    }

                    if (halfBtmProp[i].type == BattleEnum.FightProType.FP_ATTACK)
                    {
                        tab2AttValLabel.text = "+" + halfBtmProp[i].value;
                    }

                    if (halfBtmProp[i].type == BattleEnum.FightProType.FP_ELEATTACK)
                    {
                        tab2MagicAttValLabel.text = "+" + halfBtmProp[i].value;
                    }

                    if (halfBtmProp[i].type == BattleEnum.FightProType.FP_DEFENCE)
                    {
                        tab2ArmorValLabel.text = "+" + halfBtmProp[i].value;
                    }

                    if (halfBtmProp[i].type == BattleEnum.FightProType.FP_MAGDEFENCE)
                    {
                        tab2MagicResisValLabel.text = "+" + halfBtmProp[i].value;
                    }
                }
            }
        }
    }

    private void TabBarStateChangeHandler()
    {
        // Compared with lastTadIdx so repeated events for the tab already shown are ignored;
        // indices other than 0 and 1 are ignored too.
        if (lastTadIdx != tabBar.currentIndex && tabBar.currentIndex == 0)
        {
            SwitchToTab1();
        }
        else if (lastTadIdx != tabBar.currentIndex && tabBar.currentIndex == 1)
        {
            SwitchToTab2();
        }
    }


    private void SwitchToTab1()
    {
        // Keeps the tab bar, both panels and lastTadIdx in step. Every RefreshContent calls this,
        // so each refresh returns to tab 1.
        tabBar.SetCurrentIndex(0);
        tab1Panel.SetActive(true);
        tab2Panel.SetActive(false);

        lastTadIdx = tabBar.currentIndex;
    }

    private void SwitchToTab2()
    {
        tabBar.SetCurrentIndex(1);
        tab1Panel.SetActive(false);
        tab2Panel.SetActive(true);

        lastTadIdx = tabBar.currentIndex;
    }

    private void ShowDetailTotalProp(GameObject go)
    {
        if (null != propPanel)
        {
            propPanel.controlEnabled = true;
            propPanel.RefreshContent();
        }
    }

    private void ShowTab1Help(GameObject go)
    {
        // The same rule text and arguments are used in both scenes; only the UI manager that owns
        // the rule control differs.
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            MonoSingleton<UIFamilyManager>.GetInstance().commonRuleControl.Show(Localization.instance.Get("FWING_RULE_1"), 90);
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(Localization.instance.Get("FWING_RULE_1"), 90);
        }
    }
    #endregion

    #region bottom panel

    /// <summary>
    /// 点击消耗物品事件
    /// </summary>
    /// <param name="go"></param>
    public void CostItemClickHandler(GameObject go)
    {
        // In quality mode the back and quality buttons are hidden while the goods info is open;
        // CloseGoodsInfo shows them again.
        if (currentMode == PanelMode.QUALITY_UPGRADE)
        {
            if (null != backBtn)
            {
                backBtn.gameObject.SetActive(false);
            }
            if (null != upgradeQualityBtn)
            {
                upgradeQualityBtn.gameObject.SetActive(false);
            }
        }
        // Selects the tapped item, shows its info and offers at most one purchase route: the
        // contribution buy button for family contribution items, otherwise the fusion button for
        // fusion items, otherwise neither. The diamond buy button is not toggled here.
        currentCostItem = go.GetComponent<UIFWingCostItem>();
        if (null != currentCostItem)
        {
            BaseGoods info = currentCostItem.data;
            costItemGrids.SetAllUnselected();
            currentCostItem.selected = true;
            fusionItemFusionBtn.gameObject.SetActive(false);
            contributionBuyBtn.gameObject.SetActive(false);
            if (null != goodsInfo)
            {
                goodsInfo.gameObject.SetActive(true);
                goodsInfo.Refresh(info);
            }

            // The cast to BaseItem is reached only after the ITEM type check.
            if (info.goodsType == BaseGoods.GoodsType.ITEM && (info as BaseItem).itemType == ItemType.ITEM_TYPE_FAMILY_CONTRIBUTION)
            {
                contributionBuyBtn.gameObject.SetActive(true);
            }
            else if (MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().IsWingFusionItem(info.id))
            {
                fusionItemFusionBtn.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 刷新消耗物品
    /// </summary>
    public void RefreshCostItems()
    {
        // Rebuilds the cost grid from the list for the current mode; in INIT_MODE neither list is
        // fetched and the grid stays empty. Each entry gets the click handler plus its goods,
        // amount, diamond cost and factor, and slots the grid fails to create are skipped.
        costItemGrids.Clear();

        ListView<FamilyWingUpgradeMgr.UpgradeCostItem> list = null; 
        if (currentMode == PanelMode.LEVEL_UPGRADE)
        {
            list = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentUpgradeLevelItemCost();
        }
        if (currentMode == PanelMode.QUALITY_UPGRADE)
        {
            list = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentUpgradeQualityItemCost();
        }        

        if (null != list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                FamilyWingUpgradeMgr.UpgradeCostItem costItem = list[i];

                if (null != costItem)
                {
                    BaseGoods goods = MonoSingleton<FamilyWingMgr>.GetInstance().GetUpgradeMgr().GetGoodsInfoFromUpgradeCostItem(costItem);

                    GameObject itemObj = costItemGrids.InsertAndGetItem();
                    if (null == itemObj)
                    {
                        continue;
                    }

                    UIEventListener elist = itemObj.GetComponent<UIEventListener>();
                    if (null != elist)
                    {
                        elist.onClick = CostItemClickHandler;
                    }
                    UIFWingCostItem infoComp = itemObj.GetComponent<UIFWingCostItem>();

                    if (null != infoComp)
                    {
                        infoComp.RefreshContent(goods, costItem.amount, costItem.diamondCost, costItem.factor);
                    }
                }
            }

            costItemGrids.Reposition();
        }
    }

    /// <summary>
    /// 刷新经验显示
    /// </summary>
    public void RefreshExpDisp()
    {        
        // Shows the progress toward the next level as current/needed and fills the bar with the
        // same ratio. Example: 30 of 120 shows 30/120 and a quarter-full bar. Casting to float
        // first avoids integer division, which would give 0 for any partial progress.
        uint expMax = MonoSingleton<FamilyWingMgr>.GetInstance().GetUpgradeLevelExpNeed();
        uint currentExp = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentToNextLevelExpValue();

        expProcessLabel.text = currentExp + "/" + expMax;
        processBar.sliderFore.fillAmount = (float)currentExp / (float)expMax;
    }

    /// <summary>
    /// 刷新星星
    /// </summary>
    public void RefreshStars()
    {
        // Draws one star per level inside the current quality and lights the first curNum of them.
        // Example: 5 levels per quality at relative level 2 gives two lit stars and three dark
        // ones.
        starGrids.Clear();

        uint maxNum = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentQualityLevelCount();
        uint curNum = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentRelativeLevel();

        uint curCount = 0;
        for (int i = 0; i < maxNum; i++)
        {
            GameObject itemObj = starGrids.InsertAndGetItem();
            if (null == itemObj)
            {
                continue;
            }

            UIFWingUpgradeStar infoComp = itemObj.GetComponent<UIFWingUpgradeStar>();
            if (infoComp != null)
            {
                if (curCount < curNum)
                {
                    infoComp.SetToLight();
                    curCount += 1;
                }
                else
                {
                    infoComp.SetToDark();
                }
            }
        }

        starGrids.Reposition();
    }

    /// <summary>
    /// 刷新金钱消耗显示
    /// </summary>
    public void RefreshCostMoney()
    {        
        // Only the label for the current mode is written, and the other keeps its old text. The
        // diamond label shows the level-up diamond cost in level mode and 0 in any other mode.
        if (currentMode == PanelMode.LEVEL_UPGRADE && null != goldCostLevelUpLabel)
        {
            goldCostLevelUpLabel.text = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentUpgradeLevelMoneyCost().ToString();
        }
        if (currentMode == PanelMode.QUALITY_UPGRADE && null != goldCostRankUpLabel)
        {
            goldCostRankUpLabel.text = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentUpgradeQualityMoneyCost().ToString();
        }

        if (null != upgradeDiamondCostLabel)
        {
            uint diamondCost = 0;
            if (currentMode == PanelMode.LEVEL_UPGRADE)
            {
                diamondCost = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentUpgradeLevelDiamondCost();
            }

            upgradeDiamondCostLabel.text = diamondCost.ToString();
        }
    }
    private void UpgradeLevelDiamondClickEvent(GameObject go) 
    {
        // Diamond-paid level upgrade. When the request is sent, the screen is locked, and
        // OnUpgradeLevelEvent or OnUpgradeLevelErrorEvent unlocks it. On refusal the reason
        // decides the response: an empty reason opens the diamond purchase prompt, the VIP text
        // opens the VIP notice, and any other reason is shown as a tip.
        string reason = string.Empty;
        if (MonoSingleton<FamilyWingMgr>.GetInstance().UpgradeLevel(WingsUpType.WINGS_UPTYPE_DIAMOND, ref reason))
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
            isOnLevelUpQuering = true;
        }
        else if (string.IsNullOrEmpty(reason))
        {
            UITools.ShowDiamondBuyMsg();
        }        
        else if (reason.Equals(Localization.instance.Get("VIP_DIAMOND_TO_WINGS")))
        {
            MonoSingleton<VipMgr>.GetInstance().TryShowVipNotice(0, VIP_RIGHT_TYPE.EN_VIP_RIGHT_DIAMONDFORWINGS);
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(reason);
        }
    }

    /// <summary>
    /// 升级按钮点击事件
    /// </summary>
    /// <param name="go"></param>
    private void UpgradeLevelClickEvent(GameObject go)
    {
        // After a long press has fired, cancelUpgradeBtn swallows exactly one click and is
        // cleared. Unlike the long-press handler, a tap does not check isOnLevelUpQuering before
        // asking FamilyWingMgr.
        if (cancelUpgradeBtn)
        {
            cancelUpgradeBtn = false;
            return;
        }

        string reason = string.Empty;
        if (MonoSingleton<FamilyWingMgr>.GetInstance().UpgradeLevel(WingsUpType.WINGS_UPTYPE_MONEY, ref reason))
        {
            isOnLevelUpQuering = true;
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(reason);
        }

        cancelUpgradeBtn = false;
    }

    private void UpgradeLevelClickEventLong(GameObject go, bool state)
    {
        // Called repeatedly while the button is held, with state true; a false state is ignored.
        // Each repeat sends a money upgrade only when the previous reply has arrived, and
        // otherwise shows a waiting tip. Every handled repeat sets cancelUpgradeBtn so the click
        // after the hold is ignored.
        if (state == false)
        {
            return;
        }

        string reason = string.Empty;
        if (isOnLevelUpQuering == false)
        {
            if (MonoSingleton<FamilyWingMgr>.GetInstance().UpgradeLevel(WingsUpType.WINGS_UPTYPE_MONEY, ref reason))
            {
                isOnLevelUpQuering = true;
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(reason);
            }
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_LEVEL_UP_WAITING"));
        }

        cancelUpgradeBtn = true;
    }

    /// <summary>
    /// 赤红化仙员开始化仙台进阶界面
    /// </summary>
    /// <param name="go"></param>
    private void UpgradeQualityClickEvent(GameObject go)
    {
        // Opens the quality upgrade panel only below LimitUsableQuality; at or above it the click
        // does nothing. The reply to the upgrade arrives in OnUpgradeQualityEvent or
        // OnUpgradeQualityErrorEvent.
        uint curQuality = MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().Quality;
        if (curQuality < MonoSingleton<FamilyWingMgr>.GetInstance().GetUpgradeMgr().LimitUsableQuality)
        {
            doUpgradeQualityPanel.controlEnabled = true;
        }
    }
    public override void OnBack()
    {
        Debug.Log("familywingupgrade onback");
        // Closes the goods info first, then closes the panel just as the back button does.
        CloseGoodsInfo(null);
        DisablePanel(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;    
    }

    /// <summary>
    /// 关闭物品信息
    /// </summary>
    /// <param name="go"></param>
    private void CloseGoodsInfo(GameObject go)
    {
        // Reverses CostItemClickHandler. It restores the buttons hidden in quality mode, hides the
        // info and both purchase buttons, and deselects the current item. The argument is not
        // read, so null is accepted.
        if (currentMode == PanelMode.QUALITY_UPGRADE)
        {
            if (null != backBtn)
            {
                backBtn.gameObject.SetActive(true);
            }
            if (null != upgradeQualityBtn)
            {
                upgradeQualityBtn.gameObject.SetActive(true);
            }
        }

        goodsInfo.gameObject.SetActive(false);
        fusionItemFusionBtn.gameObject.SetActive(false);
        contributionBuyBtn.gameObject.SetActive(false);
        if (null != currentCostItem)
        {
            currentCostItem.selected = false;
            currentCostItem = null;
        }
    }

    private void BackToHallTrade(GameObject go)
    {
        // Leaves for the trade shop. From the family map it returns to the hall through
        // FamilyManager; in the hall it closes this control and, after the family camera action,
        // opens the trade shop and records it as the last view.
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            Singleton<FamilyManager>.GetInstance().BackToHall(UIHallManager.ViewType.TOP_TRADE_SHOP, UIBattleFailLinkItem.LinkType.eLinkFaction, null, HallScene.HallType.FAMILY_TYPE);
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            MonoSingleton<UIHallManager>.GetInstance().CloseFamilyWingUpgradeControl();
            MonoSingleton<UIHallManager>.GetInstance().hallScene.PlayCameraAction(HallScene.HallType.FAMILY_TYPE, () =>
            {
                MonoSingleton<UIHallManager>.GetInstance().mainControl.TradeShopClickHandler(null);
                MonoSingleton<UIHallManager>.GetInstance().SetLastViewType(UIHallManager.ViewType.TOP_TRADE_SHOP);
            }
            );
        }
    }

    /// <summary>
    /// 打开购买单建物品框
    /// </summary>
    private void OpenBuySingleItemPanel()
    {
        if (null != costItemGrids)
        {
            // Scans the cost grid's children in order and selects the first item with fewer owned
            // than needed, as if it had been tapped. Nothing happens when every item is
            // sufficient.
            for (int i = 0; i < costItemGrids.transform.childCount; ++i)
            {
                Transform trans = costItemGrids.transform.GetChild(i);
                UIFWingCostItem compItem = trans.gameObject.GetComponent<UIFWingCostItem>();

                //只能买1个，不足的就可以了
                if (null != compItem && compItem.hasNum < compItem.needNum)
                {
                    CostItemClickHandler(trans.gameObject);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 打开购买物品面板
    /// </summary>
    private void OpenBuyItemPanel(PkgCS.BuyWingsItemMoneyType costType)
    {
        // Needs a selected cost item with data. The purchase panel prefab is loaded and parented
        // under this control once, then reused. A contribution buy of a contribution item uses the
        // family shop's help count as the amount and the wing contribution rate as the price. Any
        // other buy uses the shortfall at the item's single diamond cost.
        if (null != currentCostItem && null != currentCostItem.data)
        {
            if (null == buyItemPanel)
            {
                GameObject itemAsset = ResourceLoader.Load(buyItemPanelPath) as GameObject;
                if (null != itemAsset)
                {
                    GameObject itemObj = UITools.Instantiate(itemAsset, this.transform, true);
                    if (null != itemObj)
                    {
                        buyItemPanel = itemObj.GetComponent<UIFamilyWingBuyItemPanel>();
                        if (null != buyItemPanel)
                        {
                            buyItemPanel.RefreshContentDelegate = RefreshContentWhenBuyItemSuccess;
                        }
                    }
                }
            }
            if (null != buyItemPanel)
            {
                uint boughtNum = 0;
                uint diamondCost = 0;

                if (costType == BuyWingsItemMoneyType.WBIMT_FAMILY_CONTRIBUTION 
                    && null != currentCostItem.data
                    && currentCostItem.data.goodsType == BaseGoods.GoodsType.ITEM
                    && (currentCostItem.data as BaseItem).itemType == ItemType.ITEM_TYPE_FAMILY_CONTRIBUTION)
                {
                    boughtNum = Singleton<FamilyShopManager>.GetInstance().mHelpGongNum;
                    diamondCost = MonoSingleton<FamilyWingMgr>.GetInstance().GetWingContributionRate();
                }
                else
                {
                    // The check avoids unsigned wrap-around when more is owned than needed.
                    // Example: need 5 and have 2 buys 3, while need 2 and have 5 leaves 0.
                    if (currentCostItem.needNum > currentCostItem.hasNum)
                    {
                        boughtNum = currentCostItem.needNum - currentCostItem.hasNum;
                    }                    
                    diamondCost = currentCostItem.singleDiamondCost;
                }
                buyItemPanel.Show(currentCostItem.data, currentCostItem.needNum, currentCostItem.hasNum, diamondCost, currentCostItem.addFactor, costType, boughtNum);
            }
        }
    }

    /// <summary>
    /// 更新消耗道具状态，在这里需要消耗物品状态
    /// </summary>
    private void RefreshContentWhenBuyItemSuccess()
    {
        // After a purchase the grid is rebuilt, and CostItemClickHandler runs again on the stored
        // item to refresh its info and selection.
        RefreshCostItems();
        if (null != currentCostItem)
        {
            CostItemClickHandler(currentCostItem.gameObject);
        }
    }

    /// <summary>
    /// 钻石购买物品
    /// </summary>
    /// <param name="go"></param>
    private void DiamondBuyItem(GameObject go)
    {
        OpenBuyItemPanel(BuyWingsItemMoneyType.WBIMT_DIAMOND);
    }

    /// <summary>
    /// 贡献度购买物品
    /// </summary>
    /// <param name="go"></param>
    private void ContrilButionBuyItem(GameObject go)
    {
        // Contribution can only be spent inside a family; without one the player is sent through
        // the family join flow instead.
        if (Singleton<FamilyManager>.GetInstance().HasFamily())
        {
            OpenBuyItemPanel(BuyWingsItemMoneyType.WBIMT_FAMILY_CONTRIBUTION);
        }
        else
        {
            Singleton<FamilyManager>.GetInstance().RequestBelongInfoThenEnterFamily();
        }
    }

    /// <summary>
    /// 销毁购买物品Panel
    /// </summary>
    private void DestroyBuyItemPanel()
    {
        // The callback is cleared first so the panel can no longer call back into this control,
        // and the reference is dropped so the next purchase loads a new panel.
        if (null !=  buyItemPanel)
        {
            buyItemPanel.RefreshContentDelegate = null;

            Destroy(buyItemPanel);
            buyItemPanel = null;
        }        
    }

    private void CloseAllAndShowBuilding(GameObject go)
    {
        // In the family map it only closes the goods info, disables this control and sets
        // closeAndOpenBuilding; CancelFocusCamera later opens the building management control. In
        // the hall it closes this control and returns to the family at the contribution shop, or
        // starts the family join flow when there is no family.
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            CloseGoodsInfo(go);
            this.controlEnabled = false;
            this.closeAndOpenBuilding = true;
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            MonoSingleton<UIHallManager>.GetInstance().CloseFamilyWingUpgradeControl();
            if (Singleton<FamilyManager>.GetInstance().HasFamily())
            {
                //进入家族建筑行为
                MonoSingleton<FamilyMapManager>.GetInstance().ReturnFamily(UIFamilyManagerViewType.CONTRIBUTION_SHOP);
            }
            else
            {
                Singleton<FamilyManager>.GetInstance().RequestBelongInfoThenEnterFamily();
            }
        }
    }
    #endregion

    #region network recv handler
    /// <summary>
    /// 升阶结果返回
    /// </summary>
    /// <param name="resInfo"></param>
    private void OnUpgradeLevelEvent(CSUpgradeWingsRsp resInfo)
    {
        // Handles the level-upgrade reply. Code 0 is success. Code 1 is a partial failure that
        // still spends the materials but refunds some. Any other code goes to the error handler.
        // The pending flag is cleared first so long presses can send again.
        isOnLevelUpQuering = false;
        if (resInfo.nRetCode == 0)
        {
            //消耗材料减少
            CharacterFamilyWingInfo originInfo = MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo();
            // Stores the server's updated diamond cost and balance on the shared wing info object.
            originInfo.LevelUpDiamondCost = resInfo.dwNowCost;
            originInfo.LevelUpDiamondUseBalance = resInfo.dwCanUseBalance;

            // Money upgrades remove the cost items locally, while the diamond path instead
            // releases the screen lock taken by UpgradeLevelDiamondClickEvent. The costs are read
            // before UpdateLeaderWingInfoBase below, so they are the amounts for the level just
            // paid for.
            if (resInfo.dwType == ((uint)WingsUpType.WINGS_UPTYPE_MONEY))
            {
                ListView<FamilyWingUpgradeMgr.UpgradeCostItem> costItems = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentUpgradeLevelItemCost();
                for (int i = 0; i < costItems.Count; i++)
                {
                    if (costItems[i].type == WingsUprankLvlCostType.WINGS_UPRANKLVL_COST_ITEM)
                    {
                        MonoSingleton<BackpackManager>.GetInstance().RemoveBaseItem((uint)costItems[i].id, (uint)costItems[i].amount);
                    }
                    else if (costItems[i].type == WingsUprankLvlCostType.WINGS_UPRANKLVL_COST_EQUIPMENT)
                    {
                        MonoSingleton<BackpackManager>.GetInstance().RemoveEquipment(costItems[i].id, (uint)costItems[i].amount);
                    }           
                }
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            }

            // Compared before UpdateLeaderWingInfoBase writes the new values, so only a real level
            // change plays the effect.
            if (originInfo.Level != resInfo.wWingsLvl)
            {
                StartWingLevelShowAnimation();
            }
            MonoSingleton<FamilyWingMgr>.GetInstance().UpdateLeaderWingInfoBase((uint)resInfo.wWingsLvl, resInfo.dwWingsExp, (uint)resInfo.wWingsRank);

            RefreshContent();
            MonoSingleton<FamilyWingMgr>.GetInstance().RefreshSelfTeamWingBuff();
            Singleton<TaskTrigger>.GetInstance().CheckComplete(TASK_CONDITION_MACRO.TASK_CONDITION_WINGS_LEVEL, MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().Level);        
        }
        else if (resInfo.nRetCode == 1)//部分失败
        {
            // Partial failure: materials are still deducted for money upgrades, and the level info
            // is not updated in this branch.
            if (resInfo.dwType == ((uint)WingsUpType.WINGS_UPTYPE_MONEY))
            {
                ListView<FamilyWingUpgradeMgr.UpgradeCostItem> costItems = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentUpgradeLevelItemCost();

                if (null != costItems)
                {
                    for (int i = 0; i < costItems.Count; i++)
                    {
                        if (costItems[i].type == WingsUprankLvlCostType.WINGS_UPRANKLVL_COST_ITEM)
                        {
                            MonoSingleton<BackpackManager>.GetInstance().RemoveBaseItem((uint)costItems[i].id, (uint)costItems[i].amount);
                        }
                        else if (costItems[i].type == WingsUprankLvlCostType.WINGS_UPRANKLVL_COST_EQUIPMENT)
                        {
                            MonoSingleton<BackpackManager>.GetInstance().RemoveEquipment(costItems[i].id, (uint)costItems[i].amount);
                        }           
                    }
                }
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            }

            string backStr = string.Empty;
            uint backMoney = 0;
            // Refunds are added to the backpack and summed up for the tip. Each item or equipment
            // refund appends its name, an x, the count and a space to backStr; for a refund of 3
            // of one item that is the name followed by x3 and a space.
            if (resInfo.dwFailedBackNum > 0)
            {
                for (uint i = 0; i < resInfo.dwFailedBackNum; i++)
                {
                    // Only the first dwFailedBackNum entries are read, and null entries are
                    // skipped.
                    if (null != resInfo.astAwardList[i])
                    {
                        CommonRandomReward reward = resInfo.astAwardList[i];

                        if (reward.wType == (ushort)RandomRewardType.RANDOM_REWARD_TYPE_MONEY)
                        {
                            // If several money entries come back, only the last amount is shown.
                            backMoney = reward.stGoodsInfo.dwMoney;
                        }

                        if (reward.wType == (ushort)RandomRewardType.RANDOM_REWARD_TYPE_ITEM)
                        {
                            ItemPropertyConf itemInfo = Singleton<ItemDataManager>.GetInstance().GetItemData(reward.stGoodsInfo.stItem.dwId);
                            if (null != itemInfo)
                            {
                                backStr += StringHelper.BytesToString(itemInfo.szName) + "x" + reward.stGoodsInfo.stItem.dwNum + " ";
                                BaseItem returnItem = BaseGoodsUtil.CreateBaseItem(reward.stGoodsInfo.stItem.dwId, reward.stGoodsInfo.stItem.dwNum);
                                if (null != returnItem)
                                {
                                    returnItem.goodsType = BaseGoods.GoodsType.ITEM;
                                    MonoSingleton<BackpackManager>.GetInstance().AddBaseItem(returnItem);
                                }
                            }
                        }

                        if (reward.wType == (ushort)RandomRewardType.RANDOM_REWARD_TYPE_EQUIP)
                        {
                            EquipDetailConf equipInfo = Singleton<EquipmentDataManager>.GetInstance().GetData(reward.stGoodsInfo.stEquip.dwId);
                            if (null != equipInfo)
                            {
                                backStr += StringHelper.BytesToString(equipInfo.szName) + "x" + reward.stGoodsInfo.stEquip.dwNum + " ";
                                MonoSingleton<BackpackManager>.GetInstance().AddEquipment(reward.stGoodsInfo.stEquip.dwId, reward.stGoodsInfo.stEquip.dwNum);
                            }
                        }
                    }
                }
            }            

            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_UPGRADE_FAIL", backStr, backMoney));
            RefreshContent();
        }
        else
        {
            // Any other code also unlocks the screen and clears the pending flag through the error
            // handler.
            OnUpgradeLevelErrorEvent(0);
        }
    }

    private void StartWingLevelShowAnimation()
    {
        // Moves the level-up effect above the leader, restarts it from the beginning with Stop
        // then Play, and hides it again after a one-shot 1-second timer.
        SetParticlePosition(upgradeLevelEffect);
        upgradeLevelEffect.gameObject.SetActive(true);
        upgradeLevelEffect.Stop();
        upgradeLevelEffect.Play();

        MonoSingleton<Scheduler>.GetInstance().AddTimer(1.0f, false, () =>
        {
            upgradeLevelEffect.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 升阶错误
    /// </summary>
    /// <param name="errorCode"></param>
    private void OnUpgradeLevelErrorEvent(int errorCode)
    {
        // Unlocks the screen and clears the pending flag before any tip, so the player can try
        // again. Money and bag shortages get their own tips, and every other code gets a generic
        // one.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        isOnLevelUpQuering = false;
        switch ((WingsMsgErrorCodeDef)errorCode)
        {
            case WingsMsgErrorCodeDef.WINGS_MSG_MONEY_NOT_ENOUGH:
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("PaySupportInfo"));
                break;
            case WingsMsgErrorCodeDef.WINGS_MSG_BAG_NOT_ENOUGH:
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_UPGRADE_USE_DIAMOND4"));
                break;
            default:
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_UPGRADE_ERR"));
                break;
        }
    }

    /// <summary>
    /// 进阶结果返回
    /// </summary>
    /// <param name="resInfo"></param>
    private void OnUpgradeQualityEvent(CSUpRankWingsRsp resInfo)
    {
        //扣除资源
        // 消耗材料减少
        ListView<FamilyWingUpgradeMgr.UpgradeCostItem> costItems = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentUpgradeQualityItemCost();
        // Removes the quality cost items locally, using costs read before the wing info is updated
        // below.
        for (int i = 0; i < costItems.Count; i++)
        {
            if (costItems[i].type == WingsUprankLvlCostType.WINGS_UPRANKLVL_COST_ITEM)
            {
                MonoSingleton<BackpackManager>.GetInstance().RemoveBaseItem((uint)costItems[i].id, (uint)costItems[i].amount);
            }
            else if (costItems[i].type == WingsUprankLvlCostType.WINGS_UPRANKLVL_COST_EQUIPMENT)
            {
                MonoSingleton<BackpackManager>.GetInstance().RemoveEquipment(costItems[i].id, (uint)costItems[i].amount);
            }           
        }

        doUpgradeQualityPanel.controlEnabled = false;
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_QUALITY_UP_SUCCESS"));
        // Called before the info update, so the model gets the wing id as read at this point.
        // UpgradeQualityShowWingInAnimation applies the id again 3 seconds into the effect.
        RefreshAvatar((ushort)MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentWingIdOfQuality());
        MonoSingleton<FamilyWingMgr>.GetInstance().UpdateLeaderWingInfoBase((uint)resInfo.wWingsLvl, resInfo.dwWingsExp, (uint)resInfo.wWingsRank);
        RefreshContent();
        MonoSingleton<FamilyWingMgr>.GetInstance().RefreshSelfTeamWingBuff();

        //队友都可以显示我的翅膀
        if (MonoSingleton<FamilyWingMgr>.GetInstance().IsEveryOneVisiableNow())
        {
            RequestChangeWing(true);
        }

        // The panel hides during the show, and UpgradeQualityAfterAnimation makes it active again.
        // The camera turns to the show view in the family map or leaves the leader focus in the
        // hall, and the effect starts when that move finishes.
        this.gameObject.SetActive(false);
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            FocusCameraFromPanelToShowQuality(StartWingQualityShowAnimation);
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            HallScene.instance.CancelFocus(StartWingQualityShowAnimation);
        }

        Singleton<TaskTrigger>.GetInstance().CheckComplete(TASK_CONDITION_MACRO.TASK_CONDITION_WINGS_LEVEL, MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().Level);        
    }

    private void StartWingQualityShowAnimation()
    {
        // Timeline: the effect starts at 0 s, the wing is refreshed at 3 s, and at 5 s the effect
        // stops, the panel returns and the camera goes back. Both timers are one-shot and are
        // scheduled from the same moment.
        SetParticlePosition(upgradeQualityEffect);
        upgradeQualityEffect.gameObject.SetActive(true);
        upgradeQualityEffect.Stop();
        upgradeQualityEffect.Play();

        MonoSingleton<Scheduler>.GetInstance().AddTimer(3.0f, false, UpgradeQualityShowWingInAnimation);
        MonoSingleton<Scheduler>.GetInstance().AddTimer(5.0f, false, UpgradeQualityAfterAnimation);        
    }

    private void UpgradeQualityShowWingInAnimation()
    {
        RefreshAvatar((ushort)MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentWingIdOfQuality());
    }

    private void UpgradeQualityAfterAnimation()
    {
        // Also resets the browse position to the leader's real quality, which the preview buttons
        // may have moved.
        upgradeQualityEffect.Stop();
        upgradeQualityEffect.gameObject.SetActive(false);
        this.gameObject.SetActive(true);

        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            FocusCameraBackToPanel(null);
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {            
            HallScene.instance.FocusLeader(true, null);
        }

        lastShowWingQuality = MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().Quality;
    }

    /// <summary>
    /// 进阶错误
    /// </summary>
    /// <param name="errorCode"></param>
    private void OnUpgradeQualityErrorEvent(int errorCode)
    {
        // Unlike the level error handler, this neither unlocks the screen nor changes any flag; it
        // only shows a tip chosen by the error code.
        switch ((WingsMsgErrorCodeDef)errorCode)
        {
            case WingsMsgErrorCodeDef.WINGS_MSG_DIAMOND_NOT_ENOUGH:
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("PaySupportInfo"));
                break;
            case WingsMsgErrorCodeDef.WINGS_MSG_BAG_NOT_ENOUGH:
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_UPGRADE_USE_DIAMOND4"));
                break;
            default:
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_UPGRADE_QUALITY_ERR"), null, 3.0f);
                break;
        }
    }
    #endregion

    #region particle
    private void SetParticlePosition(ParticleSystem ps)
    {
        // Places the effect 1.05 units above the stand point in the family map, or above the
        // leader mesh in the hall, with the same yaw and with x and z rotation set to 0. In any
        // other state the effect is not moved.
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "FamilyMapState")
        {
            Transform standPointTrans = MonoSingleton<FamilyMapManager>.GetInstance().standPoint;
            Vector3 pos = new Vector3();
            pos.x = standPointTrans.localPosition.x;
            pos.y = standPointTrans.localPosition.y + 1.05f;
            pos.z = standPointTrans.localPosition.z;
            ps.transform.localPosition = pos;

            Vector3 angle = new Vector3();
            angle.y = standPointTrans.localEulerAngles.y;
            ps.transform.localEulerAngles = angle;        
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == "HallState")
        {
            Transform leaderTrans = MonoSingleton<LeaderCharacterManager>.GetInstance().leaderMesh;
            Vector3 pos = new Vector3();
            pos.x = leaderTrans.localPosition.x;
            pos.y = leaderTrans.localPosition.y + 1.05f;
            pos.z = leaderTrans.localPosition.z;
            ps.transform.localPosition = pos;

            Vector3 angle = new Vector3();
            angle.y = leaderTrans.localEulerAngles.y;
            ps.transform.localEulerAngles = angle;                    
        }
    }
    #endregion
}
