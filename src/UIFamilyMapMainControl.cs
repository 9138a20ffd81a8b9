/*
 * Runs the main overlay of the family map scene. OnPreInitialize binds the button handlers and
 * subscribes to events from the map, family, task, wing and team-activity managers and from the
 * leader character. OnDispose detaches those event handlers, with each one guarded by a null or
 * HasInstance check. Most clicks turn on a sub-control of UIFamilyManager and then call
 * SwitchMainControlEnable(false) to hide this one. Dancing is a small flow: a click shows a
 * countdown animation, and a timer later sends the start request. PlayerDanceEvent then switches
 * the dance label between START_DANCE and STOP_DANCE, and other handlers read that label text as
 * the current dance state.
 */
using System;
using Assets.Scripts.Common;
using PkgData;
using PkgCS;
using UnityEngine;

public class UIFamilyMapMainControl : UIBaseControl
{
    [SerializeField]
    public UIFamilyMapFollowTargetPanel followTargetPanel;
    [SerializeField]
    public UIFamilyMapClickShowPanel clickShowPanel;
    private float mZoomScale = 1.2f;
    private GameObject mLastZoomGameObject;
    private float MIN_PICKUP_DIS = 10f;
    public UIEventListener backButton;
    public UIEventListener familyBossBtn;
    public UIEventListener myFamilyBtn;
    public UIEventListener familyListBtn;
    public UIEventListener danceBtn;
    public UIEventListener awardBtn;
    public UIEventListener backpatBtn;
    public UIEventListener TeamInviteBtn;
    public UIEventListener teamBtn;
    public UILabel danceLabel;
    public UILabel danceTipsLabel;
    public GameObject danceDotMsgTips;
    public GameObject danceTipsGo;
    public GameObject joyStick;
    public Animator countDownAni;

    public UIEventListener FwingUpgradeBtn;
    public GameObject FwingInitNotice;
    public GameObject FwingDotMsgTips;
    /// <summary>
    /// Set only by OnFWingUpgrade. It tells OpenFWingUpgradePanel(CharacterFamilyWingInfo) whether
    /// a base-info answer came from the button, which opens the panel, or from the query in
    /// OnPreInitialize, which only updates the red dot. It is cleared again once the panel opens.
    /// </summary>
    private bool clickedWingUpgrade = false;

    /// <summary>
    /// Title widgets matched by index to FamilyMapManager.npcPoints in OnControlEnable;
    /// OnNPCTitleClick maps a clicked title back to the point it follows.
    /// </summary>
    public UIFollowTarget[] npcTarget;
    public UIEventListener btn10;
    public UIEventListener btn30;
    public UIEventListener btn50;

    private FamilyMapManager mapMananger;
    private UIFamilyManager uiFamilyMananger;
    /// <summary>
    /// Leader character code read in OnPreInitialize. OnPlayerDance reacts only to events for this
    /// id and ignores every event while it is zero.
    /// </summary>
    private ulong myRoleId;
    /// <summary>
    /// Absolute end of the dance countdown, in the units of UITools.Now(0). ShowCountDown subtracts
    /// the current time from it and reads the difference as seconds.
    /// </summary>
    private ulong countDownTime = 0;
    private ulong endTime = 0;
    public UIGridExtended btnList;
    private bool selfDance = false;
    public UIEventListener QuickHideOrShowTaskEvent;
    private BaseGoods m_showAwardItem;
    public UIFamilyMapTopBar topBar;
    public UILabel FamilyCreateTip;
    public GameObject FamilyCreateGo;

    /// <summary>
    /// Dance phase as this control sees it. OnDanceBtnClick shows the "not open" tip only while the
    /// phase is eNone, and ShowCountDown moves it to eCount once a countdown is on screen.
    /// </summary>
    private enum curDanceSpan
    {
        eNone,
        eCount,
        eIng,
    }

    /// <summary>
    /// Reset to eNone in OnPreInitialize.
    /// </summary>
    private curDanceSpan m_danceSpan = curDanceSpan.eNone;
    /// <summary>
    /// Resource path that RegisterPanel loads when the quick task panel has to be created.
    /// </summary>
    private string familyTaskPanelPath = "UIPrefabs/Hall/FamilyTaskTips";

    private UIFamilyTaskPanel mFamilyTaskPanel;
    /// <summary>
    /// Wanted visibility of the quick task panel. QuickHideOrShowTask toggles it, ShowQuickTask2
    /// sets it directly, and RefreshQuickTask applies it again whenever the task manager allows the
    /// panel.
    /// </summary>
    private bool mFamilyTaskVisible = true;

    public GameObject m_ChrisObj;

    protected override void OnPreInitialize()
    {
        // Read before PlayerDanceEvent is subscribed below, so OnPlayerDance always has the id to
        // compare against.
        myRoleId = LeaderCharacterManager.GetInstance().LeaderCharacter.mCode;
        selfDance = false;
        familyBossBtn.onClick = OnFamilyBossBtnClick;
        backButton.onClick = OnBackBtnClick;
        myFamilyBtn.onClick = OnMyFamilyBtnClick;
        familyListBtn.onClick = OnFamilyListBtnClick;
        danceBtn.onClick = OnDanceBtnClick;
        awardBtn.onClick = OnOpenAward;
        backpatBtn.onClick = OnOpenBackpat;
        teamBtn.onClick = OnHandleTeamBtn;
        // When TdirManager.IsIOSCheckVersion is set, the team button is hidden for the whole life
        // of this control.
        if (TdirManager.IsIOSCheckVersion)
        {
            teamBtn.gameObject.SetActive(false);
        }

        // Temporary members get no family boss button. The stop branch of OnDanceBtnClick applies
        // the same status rule when it restores the buttons.
        if (Singleton<FamilyManager>.GetInstance().status == FAMILY_STATUS_TYPE.FAMILY_TEMPORARY_MEMBER)
        {
            familyBossBtn.gameObject.SetActive(false);
        }
        else
        {
            familyBossBtn.gameObject.SetActive(true);
        }

        // Lays the grid out again after the visibility changes above.
        if(btnList)
        {
            btnList.Reposition();
        }

        // The listener is attached even when TeamInviteBtn is null, because
        // RefreshTeamInviteBtnVisible checks for null itself. The first refresh then applies the
        // current invite count.
        var teamInvite = Singleton<TeamActivityMgr>.GetInstance().TeamInvite;
        teamInvite.OnInviteListChanged += RefreshTeamInviteBtnVisible;
        if (TeamInviteBtn != null)
        {
            RefreshTeamInviteBtnVisible();
            TeamInviteBtn.onClick = HandleTeamInviteBtnClick;
        }
        // The flag is cleared before the wing manager's success event is subscribed. The answer to
        // the QueryBaseInfo call below is therefore treated as a background check and only updates
        // the red dot.
        this.clickedWingUpgrade = false;
        FamilyWingMgr.GetInstance().onLoadBaseInfoSuccessEvent += this.OpenFWingUpgradePanel;
        // Subscribe first, then refresh at once, so the toggle button starts out matching the task
        // manager's current state.
        MonoSingleton<NewTaskManager>.GetInstance().RefreshQuickTaskEvent += RefreshQuickTask;
        RefreshQuickTask();
        FwingUpgradeBtn.onClick = OnFWingUpgrade;
        FwingInitNotice.SetActive(false);
        // The first-wing notice needs three things: the leader has no wing yet (Level 0), the
        // leader meets the upgrade manager's MinRoleLevel, and the dungeon named by the first
        // parameter of the READY_FAMILY_WING unlock config has a nonzero star count. This is the
        // same gate that OpenFWingUpgradePanel applies when the button is pressed.
        if (FamilyWingMgr.GetInstance().GetLeaderWingInfo().Level == 0 && 
            LeaderCharacterManager.GetInstance().LeaderCharacter.Level >= FamilyWingMgr.GetInstance().GetUpgradeMgr().MinRoleLevel)
        {
            UnlockConf cfg = Singleton<UnlockDataManager>.GetInstance().GetData((uint)UNLOCK_ID_MACRO.READY_FAMILY_WING);
            if (cfg != null)
            {
                ushort dungeonID = (ushort)cfg.Param[0];
                DungeonInfo instanceInfo = Singleton<DungeonDataManager>.GetInstance().GetDungeonInfo(dungeonID);
                // A dungeon id with no DungeonInfo counts as 0 stars, so the notice stays hidden.
                ushort star = (instanceInfo != null) ? DungeonSerialize.GetSerialize().GetDungeonStar(instanceInfo.wArea, instanceInfo.bGroup, instanceInfo.bGroupIndex, (byte)instanceInfo.bDifficulty) : ((ushort)0);
                if (star != 0)
                    this.FwingInitNotice.SetActive(true);
            }
        }
        // Starts hidden. OpenFWingUpgradePanel turns it on if the background answer shows that a
        // money level-up or a quality upgrade is possible now.
        FwingDotMsgTips.SetActive(false);

        FamilyWingMgr.GetInstance().QueryBaseInfo(false);

        // Each of the three buttons passes its own fixed value to FamilyMapManager.TestWorldBoss.
        btn10.onClick = TestHandler1;
        btn30.onClick = TestHandler2;
        btn50.onClick = TestHandler3;

        // Called directly so the NPC title widgets are bound to their map points as soon as the
        // control is set up.
        OnControlEnable();
        // Dance UI starts idle: tips and countdown animation hidden, dance button shown, dot
        // cleared.
        danceTipsGo.SetActive(false);
        danceBtn.gameObject.SetActive(true);
        danceDotMsgTips.gameObject.SetActive(false);
        countDownAni.gameObject.SetActive(false);
        // Cached so that OnDispose detaches from the same instance, and so that
        // PlayBigBoxAGEAction and GetDanceCoinReward can read its award notices.
        mapMananger = MonoSingleton<FamilyMapManager>.GetInstance();
        mapMananger.PlayerLeaveMapEvent += OnPlayerLeaveMap;
        mapMananger.PlayerCreatedEvent += OnPlayerCreated;
        mapMananger.PlayerDanceEvent += OnPlayerDance;
        mapMananger.ClickPlayerEvent += OnPlayerClick;
        mapMananger.ClickNPCEvent += OnNPCClick;
        MonoSingleton<NewTaskManager>.GetInstance().ShowAwardEvent += TaskFinishShowAward;
        Singleton<FamilyManager>.GetInstance().familyShowFollowPanelEvent += ShowFllowTargetPanel;
        Singleton<FamilyManager>.GetInstance().familyTaskPanelEvent += ShowQuickTask2;
        Character character = LeaderCharacterManager.GetInstance().LeaderCharacter;
        // A rise in the leader's fight value shows the growth popup, but only while the family map
        // is the top state (see HandleFightValueIncrease).
        character.onCharacterRoleFightValueIncrease += HandleFightValueIncrease;

        uiFamilyMananger = MonoSingleton<UIFamilyManager>.GetInstance();
        uiFamilyMananger.EnableJoyStickEvent += OnEnableJoyStickEvent;

        m_danceSpan = curDanceSpan.eNone;

        if (null != QuickHideOrShowTaskEvent)
        {
            QuickHideOrShowTaskEvent.onClick = QuickHideOrShowTask;
        }

        // Coin rewards update the tip label, and the final reward also plays the coin box action.
        MonoSingleton<FamilyMapManager>.GetInstance().PlayerRewardCoinActionEvent += GetDanceCoinReward;
        MonoSingleton<FamilyMapManager>.GetInstance().PlayerFinalRewardEvent += GetDanceFinalReward;
        TeamActivityMgr teamActivity = Singleton<TeamActivityMgr>.GetInstance();
        teamActivity.OnTeamActivityListChange += RefreshHaveTeamActivity;
        btnList.Reposition();

        // The answer arrives through OnTeamActivityListChange, which runs RefreshHaveTeamActivity
        // to set the team button's red flag.
        teamActivity.Network.RequestTeamActivityList();

        // Sends OPEN_BUY_MONEY_PANEL notifications to the top bar's money click handler.
        this.RegisterNotification("OPEN_BUY_MONEY_PANEL", OpenBuyMoneyPanel);


        // Temporary members see the create-family tip. Update then rewrites its text every frame
        // with the remaining time.
        if (Singleton<FamilyManager>.GetInstance().status == FAMILY_STATUS_TYPE.FAMILY_TEMPORARY_MEMBER)
        {
            this.FamilyCreateTip.gameObject.SetActive(true);
            this.FamilyCreateGo.SetActive(true);
        }
        else
        {
            this.FamilyCreateTip.gameObject.SetActive(false);
            this.FamilyCreateGo.SetActive(false);
        }

        // m_ChrisObj is shown only while Boot reports isChrismas.
        if (MonoSingleton<Boot>.GetInstance().isChrismas)
        {
            m_ChrisObj.SetActive(true);
        }
        else
        {
            m_ChrisObj.SetActive(false);
        }
    }

    /// <summary>
    /// Every frame for temporary members, writes the formatted end time of belongInfo.limitTime
    /// into the create tip. Other statuses leave the label alone, since OnPreInitialize hid it for
    /// them.
    /// </summary>
    private void Update()
    {
        if (Singleton<FamilyManager>.GetInstance().status == FAMILY_STATUS_TYPE.FAMILY_TEMPORARY_MEMBER)
        {
            FamilyCreateTip.text = StringHelper.GetFormatEndTime(Singleton<FamilyManager>.GetInstance().belongInfo.limitTime);
        }
    }


        /// <summary>
        /// Ignores the notification parameters and forwards the request to the top bar with a null
        /// sender; nothing happens when no top bar is assigned.
        /// </summary>
        private void OpenBuyMoneyPanel(object[] param)
    {
        if ((null != topBar))
        {
            topBar.MoneyClickHandler(null);
        }
    }

    /// <summary>
    /// HasRedFlag returns whether the team button needs its red flag and also outputs a delay. The
    /// flag is written to the button's UITipButton.extraFlag.
    /// </summary>
    private void RefreshHaveTeamActivity()
    {
        float delayTime;
        bool hasRedFlag =  Singleton<TeamActivityMgr>.GetInstance().HasRedFlag(out delayTime);
        if (null != teamBtn && null != teamBtn.gameObject)
        {
            UITipButton _tipBtn = teamBtn.gameObject.GetComponent<UITipButton>();
            if(null != _tipBtn)
            {
                _tipBtn.extraFlag = hasRedFlag;
            }
        }

        // 需要重新修正一下红点
        if(hasRedFlag == false)
        {
            // With no flag now, this method reschedules itself as a one-shot timer after the
            // returned delay, so the dot can appear later. Removing the timer first keeps calls
            // from the list event and from the timer from stacking duplicate timers.
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(RefreshHaveTeamActivity);
            MonoSingleton<Scheduler>.GetInstance().AddTimer(delayTime, false, RefreshHaveTeamActivity);
        }
    }

    /// <summary>
    /// Detaches every event handler that OnPreInitialize added. The HasInstance and null checks
    /// keep teardown from reaching managers that are already gone. OnControlDisable runs before the
    /// base dispose.
    /// </summary>
    protected override void OnDispose()
    {
        if (mapMananger != null)
        {
            mapMananger.PlayerLeaveMapEvent -= OnPlayerLeaveMap;
            mapMananger.PlayerCreatedEvent -= OnPlayerCreated;
            mapMananger.PlayerDanceEvent -= OnPlayerDance;
            mapMananger.ClickPlayerEvent -= OnPlayerClick;
            mapMananger.ClickNPCEvent -= OnNPCClick;
        }
        if (uiFamilyMananger != null)
        {
            uiFamilyMananger.EnableJoyStickEvent -= OnEnableJoyStickEvent;
        }
        if (MonoSingleton<NewTaskManager>.HasInstance())
        {
            MonoSingleton<NewTaskManager>.GetInstance().ShowAwardEvent -= TaskFinishShowAward;

        }
        if (Singleton<FamilyManager>.HasInstance())
        {
            Singleton<FamilyManager>.GetInstance().familyShowFollowPanelEvent -= ShowFllowTargetPanel;
            Singleton<FamilyManager>.GetInstance().familyTaskPanelEvent -= ShowQuickTask2;
        }
        if (Singleton<TeamActivityMgr>.HasInstance() && Singleton<TeamActivityMgr>.GetInstance().TeamInvite != null)
        {
            Singleton<TeamActivityMgr>.GetInstance().TeamInvite.OnInviteListChanged -= RefreshTeamInviteBtnVisible;
        }
        if (FamilyWingMgr.HasInstance())
        {
            var instance = FamilyWingMgr.GetInstance();
            instance.onLoadBaseInfoSuccessEvent -= this.OpenFWingUpgradePanel;
        }
        if (MonoSingleton<NewTaskManager>.HasInstance())
        {
            MonoSingleton<NewTaskManager>.GetInstance().RefreshQuickTaskEvent -= RefreshQuickTask;
        }
        if (MonoSingleton<LeaderCharacterManager>.HasInstance())
        {
            Character character = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            character.onCharacterRoleFightValueIncrease -= HandleFightValueIncrease;
        }
        if (MonoSingleton<FamilyMapManager>.HasInstance())
        {
            MonoSingleton<FamilyMapManager>.GetInstance().PlayerRewardCoinActionEvent -= GetDanceCoinReward;
            MonoSingleton<FamilyMapManager>.GetInstance().PlayerFinalRewardEvent -= GetDanceFinalReward;
        }
        if(Singleton<TeamActivityMgr>.HasInstance())
        {
            TeamActivityMgr _mgr = Singleton<TeamActivityMgr>.GetInstance();
            _mgr.OnTeamActivityListChange -= this.RefreshHaveTeamActivity;
        }

        OnControlDisable();
        base.OnDispose();
    }

    /// <summary>
    /// Flips the wanted visibility of the quick task panel and applies it.
    /// </summary>
    public void QuickHideOrShowTask(GameObject go)
    {
        mFamilyTaskVisible = !mFamilyTaskVisible;
        SetQuickTaskBtn(mFamilyTaskVisible);
    }

    /// <summary>
    /// The toggle button's enabled state is the opposite of the panel's visibility.
    /// </summary>
    private void SetQuickTaskBtn(bool visible)
    {
        if (QuickHideOrShowTaskEvent != null && QuickHideOrShowTaskEvent.gameObject != null)
        {
            UIBaseButton _baseBtn = QuickHideOrShowTaskEvent.gameObject.GetComponent<UIBaseButton>();
            if (_baseBtn != null)
            {
                _baseBtn.SetEnable(!visible, true);
            }
        }

        if (visible)
        {
            // Showing creates the panel lazily. It also covers the case where the panel's
            // GameObject was destroyed, which Unity's null comparison detects.
            if (mFamilyTaskPanel == null || mFamilyTaskPanel.gameObject == null)
            {
                RegisterPanel(ref mFamilyTaskPanel, familyTaskPanelPath);
            }
            // Switches only to a panel that is inactive, so repeated show calls do not switch
            // again.
            if (mFamilyTaskPanel != null && mFamilyTaskPanel.gameObject != null && !mFamilyTaskPanel.gameObject.activeSelf)
            {
                SwitchPanel(mFamilyTaskPanel);
            }
        }
        else
        {
            // Hiding unregisters the panel and drops the reference, so the next show builds a new
            // one.
            UnRegisterPanel(ref mFamilyTaskPanel);
            mFamilyTaskPanel = null;
        }
    }
    /// <summary>
    /// The task manager's GetIsShowInPanel decides whether the toggle button exists at all. When it
    /// does not, the panel is hidden but mFamilyTaskVisible is kept, so the user's choice comes
    /// back with the button.
    /// </summary>
    private void RefreshQuickTask()
    {
        if (QuickHideOrShowTaskEvent != null && QuickHideOrShowTaskEvent.gameObject != null)
        {
            if (MonoSingleton<NewTaskManager>.GetInstance().GetIsShowInPanel())
            {
                QuickHideOrShowTaskEvent.gameObject.SetActive(true);
                SetQuickTaskBtn(mFamilyTaskVisible);
            }
            else
            {
                QuickHideOrShowTaskEvent.gameObject.SetActive(false);
                SetQuickTaskBtn(false);
            }
        }
    }

    /// <summary>
    /// Binds each title widget to follow its NPC point, using Camera.main as the world camera and
    /// UIFamilyManager's uiCamera for the UI. The loop runs over the point count and skips indices
    /// past npcTarget or null slots. For example, 6 points and 4 titles bind titles 0 to 3, and
    /// points 4 and 5 get no title. Returns early when the map manager has no points.
    /// </summary>
    protected override void OnControlEnable()
    {
        Transform[] npcPoints = MonoSingleton<FamilyMapManager>.GetInstance().npcPoints;
        if (npcPoints == null) return;
        Camera camera = MonoSingleton<UIFamilyManager>.GetInstance().uiCamera;

        for (int i = 0; i < npcPoints.Length; i++)
        {
            if (i < npcTarget.Length && npcTarget[i] != null)
            {
                npcTarget[i].gameCamera = Camera.main;
                npcTarget[i].uiCamera = camera;
                npcTarget[i].target = npcPoints[i];
                UIEventListener _listener = npcTarget[i].GetComponent <UIEventListener>();
                if(_listener != null)
                {
                    _listener.onClick = OnNPCTitleClick;
                }

            }
        }
    }

    private void OnEnableJoyStickEvent(bool enable)
    {
        // An enable request is ignored while the leader is dancing, which is detected by a visible
        // dance button labelled STOP_DANCE. This keeps the joystick hidden during a dance. Disable
        // requests always pass.
        if (danceBtn != null && danceLabel != null && danceBtn.gameObject.activeSelf && danceLabel.text == Localization.instance.Get("STOP_DANCE") && enable == true)
        {
            return;
        }
        if (joyStick != null)
        {
            joyStick.SetActive(enable);
        }
    }

    /// <summary>
    /// The popup needs both the in-map info (for isSocialFriend) and the family member info; if
    /// either is missing, nothing opens.
    /// </summary>
    private void OnPlayerClick(ulong roleId)
    {
        FamilyInMapMemberInfo clickMemberInfo = MonoSingleton<FamilyMapManager>.GetInstance().GetInMapInfoByRoleID(roleId);
        FamilyMemberInfo memberInfo = Singleton<FamilyManager>.GetInstance().GetFamilyMemberInfo(roleId);
        if (clickMemberInfo != null && clickShowPanel != null && memberInfo != null)
        {
            clickShowPanel.gameObject.SetActive(true);
            clickShowPanel.RefreshContent(memberInfo,clickMemberInfo.isSocialFriend);
        }
    }

    /// <summary>
    /// Turns a click on a title widget into the same dispatch as clicking the NPC that the widget
    /// follows.
    /// </summary>
    private void OnNPCTitleClick(GameObject title)
    {
        if (title != null)
        {
            UIFollowTarget followTarget = title.GetComponent<UIFollowTarget>();
            if(followTarget != null && followTarget.target != null)
            {
                OnNPCClick(followTarget.target.gameObject);
            }
        }
    }

    /// <summary>
    /// Dispatch is by the NPC GameObject's name. Shop, task and interNPC open their own control.
    /// Notice, mail and building disable this control and open the shared CommonNPCTalk dialog with
    /// localized title and content plus a follow-up callback. activityNPC and any other name do
    /// nothing. Each handled NPC also plays its own voice line.
    /// </summary>
    private void OnNPCClick(GameObject npc)
    {
        switch (npc.name)
        {
            case "interNPC":
                OnInteralNPCBtnClick(npc);
                Singleton<FMODSoundManager>.GetInstance().PlayVoiceGlobalData(GlobalVoiceEnum.GVE_Familytask_NaughtyChild_1);
                break;
            case "shopNPC":
                OnFamilyShopBtnClick(npc);
                Singleton<FMODSoundManager>.GetInstance().PlayVoiceGlobalData(GlobalVoiceEnum.GVE_Familytask_Seller_1);
                break;
            case "taskNPC":
                OnFamilyTaskClick(npc);
                Singleton<FMODSoundManager>.GetInstance().PlayVoiceGlobalData(GlobalVoiceEnum.GVE_Familytask_Receptionist_1);
                break;
            case "noticeNPC":
                Singleton<FMODSoundManager>.GetInstance().PlayVoiceGlobalData(GlobalVoiceEnum.GVE_Familytask_Referee_1);
                MonoSingleton<UIFamilyManager>.GetInstance().commonNPCControl.controlEnabled = true;
                MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
                ((CommonNPCTalk)MonoSingleton<UIFamilyManager>.GetInstance().commonNPCControl).Refresh(Localization.instance.Get("FAMILY_NPC_NOTICE_TITLE"), Localization.instance.Get("FAMILY_NPC_NOTICE_CONTENT"), 100, OnNoticeNPC);
                break;
            case "activityNPC":
                break;
            case "mailNPC":
                Singleton<FMODSoundManager>.GetInstance().PlayVoiceGlobalData(GlobalVoiceEnum.GVE_Familytask_MailBoy_1);
                MonoSingleton<UIFamilyManager>.GetInstance().commonNPCControl.controlEnabled = true;

                MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
                ((CommonNPCTalk)MonoSingleton<UIFamilyManager>.GetInstance().commonNPCControl).Refresh(Localization.instance.Get("FAMILY_NPC_MAIL_TITLE"), Localization.instance.Get("FAMILY_NPC_MAIL_CONTENT"), 80, OnOpenMail);
                break;
            case "buildingNPC":
                Singleton<FMODSoundManager>.GetInstance().PlayVoiceGlobalData(GlobalVoiceEnum.GVE_Familytask_BuildingManager_1);
                MonoSingleton<UIFamilyManager>.GetInstance().commonNPCControl.controlEnabled = true;
                MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
                ((CommonNPCTalk)MonoSingleton<UIFamilyManager>.GetInstance().commonNPCControl).Refresh(Localization.instance.Get("FAMILY_NPC_BUILDING_TITLE"), Localization.instance.Get("FAMILY_NPC_BUILDING_CONTENT"), 81, OnOpenBuilding);
                break;
            default: break;
        }
    }


    private void TestHandler1(GameObject go)
    {
        MonoSingleton<FamilyMapManager>.GetInstance().TestWorldBoss(10);
    }
    private void TestHandler2(GameObject go)
    {
        MonoSingleton<FamilyMapManager>.GetInstance().TestWorldBoss(30);

    }
    private void TestHandler3(GameObject go)
    {
        MonoSingleton<FamilyMapManager>.GetInstance().TestWorldBoss(50);

    }
    private void OnBackBtnClick(GameObject go)
    {
        // Leaving is possible only once the map manager reports masterCreated; earlier clicks are
        // ignored.
        if (MonoSingleton<FamilyMapManager>.GetInstance().masterCreated)
        {
            Singleton<FamilyManager>.GetInstance().BackToHall(UIHallManager.ViewType.BattleHall, UIBattleFailLinkItem.LinkType.ToHall, null, HallScene.HallType.FamilyMap);
        }
    }

    private void OnHideOtherBtnClick(GameObject go)
    {
        MonoSingleton<FamilyMapManager>.GetInstance().EnableOtherPlayers(false);
    }

    private void OnShowOtherBtnClick(GameObject go)
    {
        MonoSingleton<FamilyMapManager>.GetInstance().EnableOtherPlayers(true);
    }

    private void OnMyFamilyBtnClick(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().myFamilyTabControl.controlEnabled = true;
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
    }

    private void OnFamilyBossBtnClick(GameObject go)
    {
        if (CheckFamilyBossUnlock())
            MonoSingleton<UIFamilyManager>.GetInstance().ChangeViewType(UIFamilyManagerViewType.FamilyBossView);
    }

    /// <summary>
    /// The required leader level is the first parameter of the FAMILY_WORLD_BOSS unlock config.
    /// FamilyManager.CheckLeaderLevel decides using that level and the unlock tip. A missing config
    /// returns false, so the boss view stays closed.
    /// </summary>
    private bool CheckFamilyBossUnlock()
    {
        UnlockConf data = Singleton<UnlockDataManager>.GetInstance().GetData((uint)UNLOCK_ID_MACRO.FAMILY_WORLD_BOSS);
        if (data != null)
        {
            uint level = data.Param[0];
            string tip = Singleton<UnlockDataManager>.GetInstance().GetUnlockTip(UNLOCK_ID_MACRO.FAMILY_WORLD_BOSS);
            return Singleton<FamilyManager>.GetInstance().CheckLeaderLevel(level, tip);
        }
        return false;
    }

    private void OnFamilyListBtnClick(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().familyListTabControl.controlEnabled = true;
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
    }

    private void OnDanceBtnClick(GameObject go)
    {
        // The label text is the dance state, and OnPlayerDance sets it. Start does not send a
        // request right away. It hides the navigation buttons and the joystick and shows the
        // countdown animation. RemoveCountAnimation sends the start request after 3 seconds.
        if (danceLabel.text == Localization.instance.Get("START_DANCE"))
        {
            // In the eNone phase the "not open" tip is shown, but the start flow still goes ahead.
            if (m_danceSpan == curDanceSpan.eNone)
            {
                danceTipsGo.SetActive(true);
                danceTipsLabel.text = Localization.instance.Get("DANCE_ACTIVITY_NOT_OPEN_AT_THIS_MOMENT");
            }
            selfDance = true;
            myFamilyBtn.gameObject.SetActive(false);
            familyListBtn.gameObject.SetActive(false);
            backButton.gameObject.SetActive(false);
            FwingUpgradeBtn.gameObject.SetActive(false);
            familyBossBtn.gameObject.SetActive(false);
            countDownAni.gameObject.SetActive(true);
            MonoSingleton<Scheduler>.GetInstance().AddTimer(3f, false, RemoveCountAnimation);
            Singleton<FMODSoundManager>.GetInstance().PlayOneShotSound(SoundEnum.GENERAL_GAMESTART);
            if (joyStick != null)
            {
                joyStick.SetActive(false);
            }
        }
        else if (danceLabel.text == Localization.instance.Get("STOP_DANCE"))
        {

            if (m_danceSpan == curDanceSpan.eNone)
            {
                danceTipsGo.SetActive(false);
            }
            MonoSingleton<FamilyMapManager>.GetInstance().RequestPlayerStopDance();
            selfDance = false;
            myFamilyBtn.gameObject.SetActive(true);
            familyListBtn.gameObject.SetActive(true);
            backButton.gameObject.SetActive(true);
            FwingUpgradeBtn.gameObject.SetActive(true);
            familyBossBtn.gameObject.SetActive(Singleton<FamilyManager>.GetInstance().status != FAMILY_STATUS_TYPE.FAMILY_TEMPORARY_MEMBER);
        }
        // Runs after either branch, and also when the label matches neither text.
        btnList.Reposition();
    }

    private void OnOpenAward(GameObject go)
    {
        // With no task to show, a 1.5 second bubble tip appears and the task info control stays
        // closed.
        if (!MonoSingleton<NewTaskManager>.GetInstance().GetTaskCollection().IsThereTaskForShow())
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NEW_TASK_NO_TASK_FOR_SHOW"), null, 1.5f);
            return;
        }
        MonoSingleton<UIFamilyManager>.GetInstance().familyTaskInfoTabControl.controlEnabled = true;
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
    }

    private void OnOpenBackpat(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().OpenBackPack();
    }

    /// <summary>
    /// Locks the screen with a NETWORK lock and marks the query as user-requested. The answer comes
    /// back through onLoadBaseInfoSuccessEvent into OpenFWingUpgradePanel(CharacterFamilyWingInfo),
    /// which unlocks the screen.
    /// </summary>
    private void OnFWingUpgrade(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, "FWING_INFO_QUERYING");
        this.clickedWingUpgrade = true;
        MonoSingleton<FamilyWingMgr>.GetInstance().QueryBaseInfo(false);
    }

    /// <summary>
    /// Opens the wing upgrade control directly, without the level and dungeon-star gates of the
    /// overload below.
    /// </summary>
    void OpenFWingUpgradePanel(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
        MonoSingleton<UIFamilyManager>.GetInstance().familyWingUpgradeControl.controlEnabled = true;
    }

    /// <summary>
    /// Handles every base-info answer and unlocks the screen first, including after background
    /// queries.
    /// </summary>
    private void OpenFWingUpgradePanel(CharacterFamilyWingInfo info)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        // Background answer: the dot is set if either a money level-up or a quality upgrade is
        // possible now. The reasons text is discarded, and this path never clears the dot.
        if (!this.clickedWingUpgrade)
        {
            string reasons = string.Empty;
            if (FamilyWingMgr.GetInstance().CanUpgradeLevelNow(WingsUpType.WINGS_UPTYPE_MONEY, ref reasons) ||
                FamilyWingMgr.GetInstance().CanUpgradeQualityNow(ref reasons))
            {
                FwingDotMsgTips.SetActive(true);
            }
            return;
        }

        // For a requested answer, a leader below MinRoleLevel gets a 3 second tip naming that
        // level instead of the panel.
        if (LeaderCharacterManager.GetInstance().LeaderCharacter.Level < FamilyWingMgr.GetInstance().GetUpgradeMgr().MinRoleLevel)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_ROLE_LEVEL_NOT_ENOUGH", FamilyWingMgr.GetInstance().GetUpgradeMgr().MinRoleLevel), null, 3f);
            return;
        }

        // Same star gate as in OnPreInitialize. Without the config the gate is skipped, and a
        // dungeon with no info counts as 0 stars and blocks.
        UnlockConf cfg = Singleton<UnlockDataManager>.GetInstance().GetData((uint)UNLOCK_ID_MACRO.READY_FAMILY_WING);
        if (cfg != null)
        {
            ushort dungeonID = (ushort)cfg.Param[0];
            DungeonInfo instanceInfo = Singleton<DungeonDataManager>.GetInstance().GetDungeonInfo(dungeonID);
            ushort star = (instanceInfo != null) ? DungeonSerialize.GetSerialize().GetDungeonStar(instanceInfo.wArea, instanceInfo.bGroup, instanceInfo.bGroupIndex, (byte)instanceInfo.bDifficulty) : (ushort)0;
            if (star == 0)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Singleton<UnlockDataManager>.GetInstance().GetUnlockTip(UNLOCK_ID_MACRO.READY_FAMILY_WING), null, 3f);
                return;
            }
        }

        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
        MonoSingleton<UIFamilyManager>.GetInstance().familyWingUpgradeControl.controlEnabled = true;
        // Once the panel is open, the flag is cleared and both the first-wing notice and the red
        // dot are hidden.
        this.clickedWingUpgrade = false;
        this.FwingInitNotice.SetActive(false);
        this.FwingDotMsgTips.SetActive(false);
    }


    /// <summary>
    /// Raised through FamilyManager.familyShowFollowPanelEvent.
    /// </summary>
    public void ShowFllowTargetPanel()
    {
        if (followTargetPanel)
        {
            followTargetPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Handler for FamilyManager.familyTaskPanelEvent. It sets the visibility instead of toggling
    /// it, and unlike RefreshQuickTask it does not check GetIsShowInPanel.
    /// </summary>
    public void ShowQuickTask2(bool show)
    {
        mFamilyTaskVisible = show;
        SetQuickTaskBtn(mFamilyTaskVisible);
    }

    public void HideFollowTargetPanel()
    {
        if (followTargetPanel)
        {
            followTargetPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the notice box with the family background image and turns the joystick off.
    /// ComfirmNotice turns this control back on when the box is confirmed.
    /// </summary>
    private void OnNoticeNPC()
    {
        UINoticeBox mbx = MonoSingleton<UICommonManager>.GetInstance().noticeBoxControl.ShowMessage((CommonBoxPriority)3, null, null, "LoadingBg/family2", null, ComfirmNotice, null, null);
        MonoSingleton<UIFamilyManager>.GetInstance().EnableJoyStick(false);
    }


    private void ComfirmNotice(UINoticeBox nb)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(true);
    }


    /// <summary>
    /// Closes the follow target panel first. The mail tab opens only when Boot.IsServerUnlock
    /// passes for BATTLE_ID_EMAIL. It then syncs the mail list, turns the joystick off, and opens
    /// the GETABLE tab when MailManager reports MST_GETABLE, otherwise the COMMON tab.
    /// </summary>
    private void OnOpenMail()
    {
        this.HideFollowTargetPanel();
        if (MonoSingleton<Boot>.GetInstance().IsServerUnlock(ActivityBattleID.BATTLE_ID_EMAIL, true))
        {
            Singleton<MailManager>.GetInstance().syncMailList();
            MonoSingleton<UIFamilyManager>.GetInstance().hallMailTabControl.controlEnabled = true;
            MonoSingleton<UIFamilyManager>.GetInstance().EnableJoyStick(false);
            UIHallMailTabControl.ViewType mailTabIndex = (Singleton<MailManager>.GetInstance().GetOpenMailType() == MailShownType.MST_GETABLE) ? UIHallMailTabControl.ViewType.GETABLE : UIHallMailTabControl.ViewType.COMMON;
            MonoSingleton<UIFamilyManager>.GetInstance().hallMailTabControl.ChangeViewType(mailTabIndex);
        }
    }


    private void OnOpenBuilding()
    {
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
        MonoSingleton<UIFamilyManager>.GetInstance().buildingManangeControl.controlEnabled = true;
    }


    private void OnFamilyShopBtnClick(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().myFamilyShopControl.controlEnabled = true;
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
    }

    private void OnFamilyTaskClick(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl.controlEnabled = true;
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
    }

    private void OnInteralNPCBtnClick(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().interalNPCControl.controlEnabled = true;
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
    }

    /// <summary>
    /// Removes the leaving player's follow entry, keyed by role code.
    /// </summary>
    private void OnPlayerLeaveMap(ulong code)
    {
        followTargetPanel.DeleteRole(code);
    }

    /// <summary>
    /// A follow entry is created only when the spawned object has a HeadPoint child and character
    /// data is present; the head point is the anchor the entry follows.
    /// </summary>
    private void OnPlayerCreated(Character characterData, GameObject obj)
    {
        Transform headTransform = obj.transform.FindChild("HeadPoint");
        if (headTransform == null) return;

        if (characterData == null) return;

        if (followTargetPanel != null)
        {
            followTargetPanel.InitRole(characterData, headTransform);
        }

    }

    /// <summary>
    /// Only the value 1 sets the label to START_DANCE; any other value leaves the label as it is.
    /// The grid is repositioned in every case.
    /// </summary>
    private void SetDanceUI(byte bCanDancing)
    {
        if (bCanDancing == 1 && danceBtn != null && danceLabel != null)
        {
            danceLabel.text = Localization.instance.Get("START_DANCE");
        }
        btnList.Reposition();
    }

    /// <summary>
    /// Leader events only. The start flag sets STOP_DANCE and hides the joystick, and the end flag
    /// sets START_DANCE and shows it again. OnDanceBtnClick and OnEnableJoyStickEvent read this
    /// label as the dance state.
    /// </summary>
    private void OnPlayerDance(ulong roleID, EDanceFlag danceflag)
    {
        if (myRoleId == 0) return;
        if (roleID == myRoleId)
        {
            if (danceflag == EDanceFlag.start)
            {
                if (danceBtn != null)
                {
                    danceBtn.gameObject.SetActive(true);
                    if (danceLabel != null)
                    {
                        danceLabel.text = Localization.instance.Get("STOP_DANCE");
                    }
                }
                if (joyStick != null)
                {
                    joyStick.SetActive(false);
                }
            }
            else if (danceflag == EDanceFlag.end)
            {
                if (danceBtn != null)
                {
                    danceBtn.gameObject.SetActive(true);
                    if (danceLabel != null)
                    {
                        danceLabel.text = Localization.instance.Get("START_DANCE");
                    }
                }
                if (joyStick != null)
                {
                    joyStick.SetActive(true);
                }
            }
        }
    }


    /// <summary>
    /// Stores the absolute end time. If it is still ahead, the dance button is shown, its
    /// TweenScale is stopped, and ShowCountDown starts on a repeating 1 second timer.
    /// </summary>
    private void OnDanceCountDown(ulong countDownTime)
    {
        this.countDownTime = countDownTime;
        ulong now = UITools.Now(0);
        if (now < countDownTime)
        {
            danceBtn.gameObject.SetActive(true);
            TweenScale tweenScale = danceBtn.GetComponent<TweenScale>();
            if (tweenScale != null)
            {
                tweenScale.enabled = false;
            }
            MonoSingleton<Scheduler>.GetInstance().AddTimer(1.0f, true, ShowCountDown);
        }
    }

    /// <summary>
    /// Each tick computes the remaining seconds and shows them only when under one hour. For
    /// example, 125 seconds gives Minutes 2 and Seconds 5 for DANCE_COUNT_DOWN and sets eCount,
    /// while 3700 seconds has Hours 1 and leaves the label unchanged.
    /// </summary>
    private void ShowCountDown()
    {
        ulong now = UITools.Now(0);
        if (now < countDownTime)
        {
            now = countDownTime - now;
            TimeSpan ts = TimeSpan.FromSeconds(now);
            if (ts.Days < 1 && ts.Hours < 1)
            {
                danceTipsGo.SetActive(true);
                m_danceSpan = curDanceSpan.eCount;
                danceTipsLabel.text = Localization.instance.Get("DANCE_COUNT_DOWN", ts.Minutes, ts.Seconds);
            }
        }
        else
        {
            // Once the end time has been reached, the repeating timer removes itself and hides the
            // tips.
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(ShowCountDown);
            danceTipsGo.SetActive(false);
        }
    }

    /// <summary>
    /// 移除开始倒计时动画
    /// </summary>
    private void RemoveCountAnimation()
    {
        // The start request is sent only after the 3 second countdown animation. The timer was
        // added as one-shot, and the removal makes sure it does not fire again.
        MonoSingleton<FamilyMapManager>.GetInstance().RequestPlayerStartDance();
        countDownAni.gameObject.SetActive(false);
        MonoSingleton<Scheduler>.GetInstance().RemoveTimer(RemoveCountAnimation);
    }

    /// <summary>
    /// Restores only the family, list and back buttons and shows the event-finished text; the wing
    /// and boss buttons are left as they are.
    /// </summary>
    private void SetDanceOverUI()
    {
        myFamilyBtn.gameObject.SetActive(true);
        familyListBtn.gameObject.SetActive(true);
        backButton.gameObject.SetActive(true);
        danceTipsLabel.text = Localization.instance.Get("DANCE_EVENT_FINISH");
        danceTipsLabel.gameObject.SetActive(true);
        btnList.Reposition();
    }
    /// <summary>
    /// GetDanceFinalReward clears this flag, and PlayBigBoxAGEAction sets it after showing the
    /// rewards, so each final award notice opens the reward panel once.
    /// </summary>
    private bool isBigBoxPlayed = false;
    /// <summary>
    /// The reward panel opens only for a final award notice that has a positive count, a list, and
    /// a first entry with nonzero wType.
    /// </summary>
    private void PlayBigBoxAGEAction()
    {
        if (!isBigBoxPlayed && null != mapMananger &&
            Singleton<UIFamilyManagerRegister>.GetInstance().familyRewardGoodsPanel != null &&
            mapMananger.finalAwardNtf != null && mapMananger.finalAwardNtf.iAwardNum > 0 && mapMananger.finalAwardNtf.astAwardList != null
            && mapMananger.finalAwardNtf.astAwardList[0] != null && mapMananger.finalAwardNtf.astAwardList[0].wType != 0)
        {
            Singleton<UIFamilyManagerRegister>.GetInstance().familyRewardGoodsPanel.controlEnabled = true;
            Singleton<UIFamilyManagerRegister>.GetInstance().familyRewardGoodsPanel.RefreshContent(mapMananger.finalAwardNtf.iAwardNum, mapMananger.finalAwardNtf.astAwardList);
            isBigBoxPlayed = true;
        }

    }

    /// <summary>
    /// Shows used and total award counts from the last notice. For example, 3 used of 10 formats
    /// DANCE_AWARD_COUNT with 3 and 10.
    /// </summary>
    private void GetDanceCoinReward()
    {
        if (danceTipsLabel != null && null != mapMananger && mapMananger.lastAwardNtf != null)
        {
            danceTipsLabel.text = Localization.instance.Get("DANCE_AWARD_COUNT", mapMananger.lastAwardNtf.nUsedAwardCount, mapMananger.lastAwardNtf.nTotalAwardCount);
            danceTipsLabel.gameObject.SetActive(true);
        }
    }

    private void GetDanceFinalReward()
    {
        // The action path is built from the COIN_BOX family constant. For example, 7 gives
        // "Actions/Scene/PVE_7/CoinBox", played at the map's midPoint with this object as the
        // second argument.
        uint actionID = FamilyConstDataManager.GetInstance().GetConstantValue(FAMILY_CONST_TYPE.FAMILY_CONST_COIN_BOX);
        isBigBoxPlayed = false;
        AGE.ActionManager.Instance.PlayAction(string.Format("Actions/Scene/PVE_{0}/CoinBox", actionID), true, false, MonoSingleton<FamilyMapManager>.GetInstance().midPoint.gameObject, this.gameObject);
        GetDanceCoinReward();
    }

    /// <summary>
    /// Task rewards reuse the same reward goods panel as the dance final award.
    /// </summary>
    private void TaskFinishShowAward(int listLength, CommonRandomReward[] awardList)
    {
        Singleton<UIFamilyManagerRegister>.GetInstance().familyRewardGoodsPanel.controlEnabled = true;
        Singleton<UIFamilyManagerRegister>.GetInstance().familyRewardGoodsPanel.RefreshContent(listLength, awardList);
    }
    
    /// <summary>
    /// The invite button is visible only while at least one invite is pending.
    /// </summary>
    private void RefreshTeamInviteBtnVisible()
    {
        if (TeamInviteBtn != null)
        {
            TeamInviteBtn.gameObject.SetActive(Singleton<TeamActivityMgr>.GetInstance().TeamInvite.GetInviteDatas().Count > 0);
        }
    }

    /// <summary>
    /// Routes by the name of the top state in Boot's root state machine: hall state to the hall
    /// manager, family map state to the family manager. Any other state does nothing.
    /// OnHandleTeamBtn routes the same way.
    /// </summary>
    private void HandleTeamInviteBtnClick(GameObject go)
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == typeof(HallState).Name)
        {
            MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.TeamInvite);
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == typeof(FamilyMapState).Name)
        {
            MonoSingleton<UIFamilyManager>.GetInstance().ChangeViewType(UIFamilyManagerViewType.TeamInvite);
        }
    }

    private void OnHandleTeamBtn(GameObject go)
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == typeof(HallState).Name)
        {
            MonoSingleton<UIHallManager>.GetInstance().ChangeToTeamActivity();
        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopStateName() == typeof(FamilyMapState).Name)
        {
            MonoSingleton<UIFamilyManager>.GetInstance().ChangeToTeamActivity();
        }
    }

    /// <summary>
    /// The growth popup is shown only while the top state is FamilyMapState and
    /// fightValueIncreaseControl is a UIFightValueGrowControl; otherwise the increase is ignored.
    /// </summary>
    private void HandleFightValueIncrease(uint oldValue, uint newValue)
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() != null && MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
        {
            FamilyMapState state = MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() as FamilyMapState;
            if (state != null)
            {
                UIFightValueGrowControl control = MonoSingleton<UIFamilyManager>.GetInstance().fightValueIncreaseControl as UIFightValueGrowControl;
                if (control != null)
                {
                    control.controlEnabled = true;
                    control.RefreshContent(oldValue, newValue);
                }
            }
        }
    }
}
