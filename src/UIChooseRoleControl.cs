/*
 * Drives the character-selection screen: it pages through the account's roles using the base
 * role-group control, and it deletes, adds and logs in roles. Start wires up the buttons and the
 * base-class callbacks, so changing the page or selection updates the name label. Deleting a role
 * and logging in each lock the screen, send a request, and finish in a server callback that
 * unlocks it. A successful login reply is copied into many managers and into the battle config.
 * GoNext then either enters the newbie dungeon or loads deploy data. Wherever a role's position in
 * the full list is needed, it is computed as (page - 1) * rolesMaxPerPage + index on the page.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 选择角色控制器
/// </summary>
public class UIChooseRoleControl : UIRoleGroupControl
{
    /// <summary>
    /// Parameterless callback type used to notify listeners when the view switches to role creation
    /// or role customisation.
    /// </summary>
    public delegate void ChooseRoleEvent();

    //编辑新角色回调
    public ChooseRoleEvent onSwitchCreateRoleControl;
    //编辑自定义角色回调
    public ChooseRoleEvent onSwitchRoleCustonControl;
    //角色名称显示
    public UILabel nameLabel;
    //返回选服按钮
    public UIEventListener SelectSvrBtn;
    //进入游戏按钮
    public GameObject confirmButton;
    //删除按钮
    public GameObject deleteButton;
    //回到列表
    public GameObject avtButton;
    /// <summary>
    /// Holds the last successful login reply so the whole RoleLoginbySrv sequence reads from the
    /// same message.
    /// </summary>
    private CSPlayerRoleLoginRes mLoginRes;
    public UIStretchExtended modalStretch;
    public Vector3 stretchEndPosition;
    public UIChooseRolePanel chooseRolePanel;
    /// <summary>
    /// Stretch target scale; it defaults to 1, meaning no scaling.
    /// </summary>
    public float stretchEndSize = 1f;
    //点击进入游戏后的锁定间隔
    private float clickChooseRoleInterval = 5f;

    /// <summary>
    /// 初始化角色组
    /// </summary>
    protected override void InitRoleGroup()
    {
        // Takes the role list from LeaderCharacterManager, so m_AllRoles and the manager's leader
        // list must be kept in step; DoDeleteRoleSelectedRole updates both.
        m_AllRoles = MonoSingleton<LeaderCharacterManager>.GetInstance().GetAllRoles();
    }

    /// <summary>
    /// Clears the create-role, change-role, change-page and refresh delegates so that no earlier
    /// subscriber is called again.
    /// </summary>
    void InitializedEvent()
    {
        onSwitchCreateRoleControl = null;
        onChangeCurrentRole = null;
        onChangePage = null;
        onRefresh = null;
    }

    //删除选中的角色
    public void DelectCurrentRole(UIMessageBox mb)
    {
        // Nothing is sent and no lock is taken when no role is selected, so the unlock in
        // DelectCurrentRoleBySrv is only reached after a lock.
        if (CurrentRole != null)
        {
            // The screen stays locked until DelectCurrentRoleBySrv runs, which blocks further
            // input while the delete request is in flight.
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);

            // Builds a delete-role request and sets the selected role's Code as the role id;
            // DelectCurrentRoleBySrv handles the reply.
            CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMDC108);
            var roleReq = msg.stBody.stCSDelRoleReq;
            roleReq.ullRoleID = CurrentRole.Code;
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, DelectCurrentRoleBySrv);
        }
    }

    //服务器删除选中角色
    public void DelectCurrentRoleBySrv(CSMsgResult result, PkgCS.CSPKG msg)
    {
        // Only a successful send whose reply is the matching delete response is processed; any
        // other result falls through to the unlock below.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMDC109)
        {
            // 删除角色错误码
            if (msg.stBody.stCSDelRoleRes.iResult == 0)
            {
                DoDeleteRoleSelectedRole();
            }
            else
            {
                // A nonzero iResult is the server's error code; it is passed into the localized
                // "DeleteRoleFail" text and shown as a tip for 1.5.
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DeleteRoleFail", msg.stBody.stCSDelRoleRes.iResult),
                null, 1.5f);
            }
        }
        // Unlocks on every path, including failure, which releases the lock taken in
        // DelectCurrentRole.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
    }

    //执行删除角色
    private void DoDeleteRoleSelectedRole()
    {
        // Removes the role from the local list first, then removes it from the manager by its
        // position in the full list, (m_CurrentPage - 1) * rolesMaxPerPage + CurrentRoleIndex.
        m_AllRoles.Remove(CurrentRole);
        MonoSingleton<LeaderCharacterManager>.GetInstance().
            RemoveLeader((m_CurrentPage - 1) * rolesMaxPerPage + CurrentRoleIndex);
        //如果将本页角色删除完了，则回到上一页
        int currentPageCnt = m_AllRoles.Count - (CurrentPage - 1) * rolesMaxPerPage;
        // currentPageCnt is the number of roles from the start of the current page to the end of
        // the list. Example with 3 roles per page: 4 roles, one of them alone on page 2. After
        // that role is deleted, 3 - 3 = 0, so the view goes back to page 1 with currentPageCnt set
        // to 1.
        if (currentPageCnt <= 0)
        {
            --CurrentPage;
            currentPageCnt = 1;
        }
        // Re-initialises the group with currentPageCnt - 1 and the (possibly lowered) page.
        // Refresh then updates any listeners.
        Initialized(currentPageCnt - 1, CurrentPage);
        Refresh();
    }

    //添加一个角色
    public void AddRole(MainRoleSerialize.MainRole role)
    {
        // Appends the role and recomputes the count from the current page on, as in the delete
        // path. Example with 3 per page: 5 roles on page 2 gives 5 - 3 = 2, so Initialized
        // receives 1.
        m_AllRoles.Add(role);
        int currentPageCnt = m_AllRoles.Count - (CurrentPage - 1) * rolesMaxPerPage;
        Initialized(currentPageCnt - 1, CurrentPage);
        Refresh();
    }

    //刷新显示
    public void Refresh()
    {
        // Listeners are told whether the manager is currently in the Create view. ChangeRole,
        // added in Start, ignores that flag.
        if (onRefresh != null)
        {
            bool bCreateRole = MonoSingleton<ChooseRoleManager>.GetInstance().currentViewType == ChooseRoleManager.ViewType.Create;
            onRefresh(bCreateRole);
        }
    }

    //确认进入游戏
    public void Confirm(GameObject go)
    {
        // Login is refused with a tip only when there are no leaders and the module is online.
        // When offline, the request is still built, with hero id 0.
        if (MonoSingleton<LeaderCharacterManager>.GetInstance().GetLeaderCnt() == 0 && Singleton<OnlineModule>.GetInstance().IsOnline)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("ChooseNoRole"),
                null, 1.5f);
            return;
        }

        //选人结束锁定一段时间防止连点
        if (confirmButton != null && confirmButton.GetComponent<BoxCollider>() != null)
        {
            // Disables the confirm button's collider. A scheduler timer with
            // clickChooseRoleInterval (5) calls SetEnableChooseRole to turn it back on, which
            // stops repeated taps.
            confirmButton.GetComponent<BoxCollider>().enabled = false;
            MonoSingleton<Scheduler>.GetInstance().AddTimer(clickChooseRoleInterval, false, SetEnableChooseRole);
        }

        // 选择角色锁屏
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);

        // Builds the role-login request. If the computed global index is past the end of
        // m_AllRoles, the hero id is sent as 0 instead of being read from the list.
        CSPKG msg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CSCMDC106);
        CSPlayerRoleLoginReq req = msg.stBody.stCSPlayerRoleLoginReq;
        req.ullHeroID = ((m_CurrentPage - 1) * rolesMaxPerPage + CurrentRoleIndex < m_AllRoles.Count) ? m_AllRoles[(m_CurrentPage - 1) * rolesMaxPerPage + CurrentRoleIndex].Code : 0;
        // Fills the battle-server info in the request before sending.
        Singleton<OnlineModule>.GetInstance().ConstuctBattleInfo(ref req.stBattleSvrInfo);
        // The reply goes to RoleLoginbySrv, which unlocks the screen as its first step.
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, RoleLoginbySrv, true);
        //角色登陆要锁屏，需等到服务器返回再解锁
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Fuzzy);
        return;
    }

    /// <summary>
    /// Timer callback for the anti-double-tap lock. It re-enables the collider and removes its own
    /// timer, but only while the button and collider still exist.
    /// </summary>
    private void SetEnableChooseRole()
    {
        if (confirmButton != null && confirmButton.GetComponent<BoxCollider>() != null)
        {
            confirmButton.GetComponent<BoxCollider>().enabled = true;
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(SetEnableChooseRole);
        }
    }

    /// <summary>
    /// 进入新手副本
    /// </summary>
    private void EnterNewbieDungeon()
    {
        //此处发送进入新手副本请求
        MonoSingleton<DungeonMgr>.GetInstance().EnterDungeon(
            (ushort)Singleton<NewbieGuideDataManager>.GetInstance().GetRoleInitDataConf().dwDungeonID
            , DungeonEnterType.NORMAL);
    }

    //角色登陆服务器
    public void RoleLoginbySrv(CSMsgResult result, PkgCS.CSPKG msg)
    {
        // Unlocks first so that the lock taken in Confirm is released on every reply, including
        // replies ignored by the check below.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();

        //有时候选完角色可能很快退出了
        if (!MonoSingleton<Boot>.HasInstance() || MonoSingleton<Boot>.GetInstance().RootStateMachine == null
            || !(MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is ChooseRoleState))
        {
            // Stops if Boot is gone or the top state is no longer ChooseRoleState, because the
            // rest of this method assumes the selection screen is still active.
            return;
        }

        // Only a successful send whose reply is the matching role-login response runs the login
        // setup. After that block, the snow-effect flag is set for any reply that got past the
        // state check.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMDC107)
        {
            // Logs a login checkpoint. A matching "RoleLoginbySrv1" entry is logged further down
            // once isLogin is set.
            MSDKLog.GetInstance().AddLog(MSDKLog.LogLevel.Info, MSDKLog.LogType.Login, "UIChooseRoleControl.RoleLoginbySrv0");
            if (chooseRolePanel != null)
            {
                // Detaches the panel's role-item listeners before the world is set up, so the list
                // stops reacting.
                chooseRolePanel.RemoveChooseRoleItemListaner();
            }
            mLoginRes = msg.stBody.stCSPlayerRoleLoginRes;

            // Only a value of exactly 1 counts as finished; any other byte leaves the newbie
            // dungeon marked as not finished.
            MonoSingleton<LeaderCharacterManager>.GetInstance().isNewbieDungeonFinish =
                (mLoginRes.bHasPassNewBieDongeoun == 1) ? true : false;

            // 设置角色改名次数
            MonoSingleton<LeaderCharacterManager>.GetInstance().mRenameTimes = mLoginRes.wReNameTimes;

            //登录时也要锁屏因为还在进行角色数据初始化工作
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);
            // Stores the whole reply in OnlineModule before the requests below are sent.
            Singleton<OnlineModule>.GetInstance().SetLoginRes(mLoginRes);
            Singleton<ActivityStoreManager>.GetInstance().SetActivityIsFirstTimeLoginToday(mLoginRes.bIsFirstTimeLoginToday);

            //请求活动开启信息
            ActivityStoreNetwork.ReqActivityStoreOpenCfg();

            //请求成长基金是否有礼包未领取
            Singleton<ActivityFundManager>.GetInstance().ReqActivityFundRedFlag();
            //请求成长基金基本配置信息
            Singleton<ActivityFundManager>.GetInstance().ReqActivityFundConf();

            // 要设置为当前选中
            MonoSingleton<LeaderCharacterManager>.GetInstance().SetCurrentLeader((m_CurrentPage - 1) * rolesMaxPerPage + CurrentRoleIndex);
            // SetCurrentLeader above selects the role at the same global index used in Confirm.
            // LeaderCharacter is read after it, so it refers to the role that was just logged in.
            Character leaderCharacter = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            //登录时从服务器获取头像URL

            MonoSingleton<Boot>.GetInstance().playerSocialAccount.iconUrl = StringHelper.BytesToString(mLoginRes.szPortrait);

            // Leader-specific values are only written when a leader character exists; heart and
            // key are guarded separately by their own null checks.
            if (leaderCharacter != null)
            {
                // 设置玩家已分配重铸/俸降次数 
                leaderCharacter.SkillCost = mLoginRes.dwCurSkillCount;
                // Stores the used count alongside the current count from the same reply.
                leaderCharacter.UseSkillCost = mLoginRes.dwUsedSkillCount;
            }

            // 设置玩家血量
            if (MonoSingleton<LeaderCharacterManager>.GetInstance().mHeart != null)
            {
                // Copies the 16-bit heart value from the reply into the manager's heart counter.
                MonoSingleton<LeaderCharacterManager>.GetInstance().mHeart.CurValue
                    = (int)mLoginRes.wHeart;
            }

            // 设置玩家钥匙
            if (MonoSingleton<LeaderCharacterManager>.GetInstance().mKey != null)
            {
                // The key counter is taken from the reply's ticket field.
                MonoSingleton<LeaderCharacterManager>.GetInstance().mKey.CurValue
                    = (int)mLoginRes.wTicket;
            }
            // Deploy data is unloaded here, and GoNext loads it again unless the newbie dungeon is
            // entered instead.
            MonoSingleton<Deploy.DeployManager>.GetInstance().UnloadData();

            // Initialises newbie guidance after the leader flags above, including
            // isNewbieDungeonFinish, have been set.
            MonoSingleton<NewbieGuideManager>.GetInstance().Initialize();

            //此处要确保leader character 的各项数据存储完毕,放在设置leader character的代码后
            //注：这些数据或许会用到
            Singleton<DiamondStoreMgr>.GetInstance().UnLoadData();
            // Runs after the deploy ability values have been changed, so it processes their final
            // state.
            CommonDeployModifier.FinalizeDic();       //在修改完Deploy配置中各能力值后,统一处理一下端游配置的奇怪数据

            // Passes the reply's idip data block to the idip manager.
            MonoSingleton<IdipMgr>.GetInstance().OnLoginFinish(mLoginRes.stAqIdipData);
            // Notifies the diamond-consume manager that login has finished.
            Singleton<DiamondConsumeMgr>.GetInstance().OnLoginFinish();

            //背包要在队伍信息处理之前初始化
            MonoSingleton<BackpackManager>.GetInstance().SyncBackpack();

            // Requests dungeon area data from the server; the task request follows it.
            DungeonSerialize.GetSerialize().RequestDugeonAreaInfoData();
            //请求任务信息
            MonoSingleton<NewTaskManager>.GetInstance().RequestTaskInfo();
            // Saves the leader before equipment and avatar properties are refreshed on it.
            MonoSingleton<LeaderCharacterManager>.GetInstance().SaveCurrentLeader();
            if (leaderCharacter != null)
            {
                // Passes the reply's role info array by ref together with the leader's equipment
                // list, so equipment and magic weapons are rebuilt from server data.
                MonoSingleton<CharacterManager>.GetInstance().RefreshEquipmentAndMagicWeapon(leaderCharacter, leaderCharacter.EquipmentList, ref mLoginRes.stRoleInfo.astInfo, true);
            }
            if (leaderCharacter != null)
            {
                // Reads LeaderCharacter from the manager again, under the same null guard as the
                // equipment refresh.
                MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.SetAvatarProperty();
            }

            //要在所有能力刷新之后在判断装备是否进阶
            MonoSingleton<LeaderCharacterManager>.GetInstance().RefreshLeaderInfo(mLoginRes.stRoleInfo);
            // Frame info is refreshed from the same role info after the leader refresh.
            Singleton<FrameMgr>.GetInstance().RefreshFrameInfo(mLoginRes.stRoleInfo);
            // Teammate info is initialised before teammate skills are set from the pet-skill
            // block.
            Singleton<OnlineModule>.GetInstance().InitTeammateInfo();
            MonoSingleton<CharacterManager>.GetInstance().InitTeammatesSkills(mLoginRes.stPetSkill);
            // The summon-beast list is refreshed first; the current beast is then chosen from the
            // role info.
            MonoSingleton<SummonBeastManager>.GetInstance().Refresh(mLoginRes.stSummonBeastList.astInfo);
            MonoSingleton<SummonBeastManager>.GetInstance().SetCurrentSummonBeast(mLoginRes.stRoleInfo.astInfo);

            //设置聊天系统配置信息
            ChatRoomManager.isOpenVoice = !TdirManager.IsIOSCheckVersion;

            //请求需求物品信息
            Singleton<AvatarDataManager>.GetInstance().RequestCS_ITEM_CFG_REQ();


            //初始化家族翅膀数据
            MonoSingleton<FamilyWingMgr>.GetInstance();

            //请求家族信息
            Singleton<FamilyManager>.GetInstance().RequestBelongInfoOnInit();

            //请求家族举报信息
            Singleton<FamilyManager>.GetInstance().RequestComplaintInitInfo();

            //初始化符石
            Singleton<RuneMgr>.GetInstance().InitPutOnRune(mLoginRes.stCSPutOnRuneInfoList);

            //检测WebView是否自动弹出
            CheckWebViewAutoOpen(mLoginRes.dwLastLoginTime);

            //初始化UFE参数
            InitUFE();

            // The leader object is re-parented under the manager only when it exists.
            // DontDestroyOnLoad is then applied to it, so the leader outlives the scene change
            // that follows.
            if (null != MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO)
            {
                MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO.transform.parent = MonoSingleton<LeaderCharacterManager>.GetInstance().transform;
            }
            // This call is not null-guarded like the re-parenting above it.
            GameObject.DontDestroyOnLoad(MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO);

            //设置判断是否登录成功标志
            MonoSingleton<Boot>.GetInstance().isLogin = true;
            MSDKLog.GetInstance().AddLog(MSDKLog.LogLevel.Info, MSDKLog.LogType.Login, "UIChooseRoleControl.RoleLoginbySrv1");
            // Awakening info is applied to the current leader and to every character after the
            // leader has been set and saved.
            RefreshJuexingAboutInfo(mLoginRes.stRoleJuexingList);
            // Sets how many diamond upgrades remain from the reply's count.
            MonoSingleton<JuexingManager>.GetInstance().SetLeftDiamondUpgradeCount(mLoginRes.dwCanUseJuexingDiamondCount);

            //限时抽卡活动相关信息初始化
            MonoSingleton<LimitedTimeSweepstakesMgr>.GetInstance().InitFirstInfo(
                (mLoginRes.bSweepstakesFuncOpen >= 1) ? true : false
                , mLoginRes.wSweepstakesLeftCount
                , mLoginRes.ullSweepstakesEndTimes);

            //角色创建时间：用作7天登录奖励活动判断，在7天活动后要将此时间再置为0
            MonoSingleton<LeaderCharacterManager>.GetInstance().RoleCreateTime = mLoginRes.dwRoleCreateTime;

            //请求新手引导信息
            MonoSingleton<NewTaskManager>.GetInstance().RequestNewbieTaskProgress(null);
            // Must run last: it releases the login lock taken above and decides whether to enter
            // the newbie dungeon or load deploy data.
            GoNext();
        }

        #region 临时圣诞 需要在登陆后取得配置全局变量 以便打开特效与修正ui图片
        // Only a constant of exactly 1 turns the Christmas flag on; any other value turns it off.
        if (Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_ID_SNOW_FX) == 1)
        {
            MonoSingleton<Boot>.GetInstance().isChrismas = true;
        }
        else
        {
            MonoSingleton<Boot>.GetInstance().isChrismas = false;
        }
        #endregion
    }

    /// <summary>
    /// 检测webview是否自动弹出
    /// </summary>
    /// <param name="lastLoginTime">用户上次登陆时间</param>
    private void CheckWebViewAutoOpen(uint lastLoginTime)
    {
        // A nonzero constant forces the web view to show automatically. With 0, it shows only when
        // IsCrossDay reports a new day since the last login.
        uint autoOpen = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_AUTO_OPEN_WEBVIEW_FUNCTION);
        if (autoOpen == 0)
        {
            if (IsCrossDay(lastLoginTime))
            {
                MonoSingleton<Boot>.GetInstance().isAutoShowWebView = true;
            }
            else
            {
                MonoSingleton<Boot>.GetInstance().isAutoShowWebView = false;
            }
        }
        else
        {
            MonoSingleton<Boot>.GetInstance().isAutoShowWebView = true;
        }
    }

    /// <summary>
    /// Converts both the last-login time and the server's current second count to dates, then
    /// compares only day and month.
    /// </summary>
    private bool IsCrossDay(uint lastLoginTime)
    {
        System.DateTime lastLoginTimeDateTime = StampToDateTime(lastLoginTime.ToString());
        System.DateTime currentDateTime = StampToDateTime(HeartBeat.Instance.CurrentServerSec.ToString());
        // Example: a last login on the 3rd of one month and a current time on the 4th of the same
        // month gives true. The same day and month gives false.
        if (lastLoginTimeDateTime.Day == currentDateTime.Day && lastLoginTimeDateTime.Month == currentDateTime.Month)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The string gets seven zeros appended, which multiplies the second count by 10,000,000 and
    /// turns it into ticks. Example: "86400" becomes 864000000000 ticks, one day, added to the
    /// epoch start.
    /// </summary>
    private System.DateTime StampToDateTime(string timeStamp)
    {
        // The epoch start is converted through the machine's current time zone before the offset
        // is added.
        System.DateTime dateTimeStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long lTime = long.Parse(timeStamp + "0000000");
        System.TimeSpan timeSpan = new System.TimeSpan(lTime);
        return dateTimeStart.Add(timeSpan);
    }

    private void GoNext()
    {
        MSDKLog.GetInstance().AddLog(MSDKLog.LogLevel.Info, MSDKLog.LogType.Login, "UIChooseRoleControl.GoNext0");
        // Releases the transparent lock taken during login setup.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();

        // Requests the picture notice only if Boot says it has not yet been shown.
        if (!MonoSingleton<Boot>.GetInstance().hasShowNotice)
        {
            ActivityManager.Instance.ReqActivityPicNotice();
        }

        // Deploy data is loaded when the newbie dungeon is finished, when no newbie dungeon is
        // configured (id 0) or on the iOS check version. In every other case, the newbie dungeon
        // is entered instead.
        if (MonoSingleton<LeaderCharacterManager>.GetInstance().IsNewbieDungeonFinish()
            || (Singleton<NewbieGuideDataManager>.GetInstance().GetRoleInitDataConf().dwDungeonID == 0)
            || TdirManager.IsIOSCheckVersion)
        {
            MonoSingleton<Deploy.DeployManager>.GetInstance().LoadData();
        }
        else
        {
            EnterNewbieDungeon();
        }
        MSDKLog.GetInstance().AddLog(MSDKLog.LogLevel.Info, MSDKLog.LogType.Login, "UIChooseRoleControl.GoNext1");
    }

    /// <summary>
    /// UFE 的配置初始化
    /// </summary>
    private void InitUFE()
    {
        UFE.config.gankOptions.gkNormalGankCost = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_NORMAL_GK_COST);
        // The config row is looked up by the leader's quality, so this needs a current leader;
        // RoleLoginbySrv calls it after SetCurrentLeader.
        GankConfigData  confd = Singleton<GankConfigDataManager>.GetInstance().GetGankConfigData(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.GetQuality());
        if (confd != null)
        {
            // Duration is configured in milliseconds and stored in seconds. Example: 1500 becomes
            // 1.5.
            UFE.config.gankOptions.gkDuration = (float)confd.dwDuration / 1000;       //注意这里为了方便策划填配置所以单位为毫秒
            // Percentages are configured in ten-thousandths. Example: 2500 becomes 0.25.
            UFE.config.gankOptions.crystalDropBonusPercent = (float)confd.dwCrystalDropBonusPercent / 10000;
            UFE.config.gankOptions.subSkillCDPercent = (float)confd.dwSubSkillCDPercent / 10000;
            UFE.config.gankOptions.gkRageBonusPercent = (float)confd.dwGankRageBonusPercent / 10000;
            // The rage gained at the start comes from the config row, using the same
            // ten-thousandths scale.
            UFE.config.rageOptions.addRage[(int)RageAddFact.Begin] = (float)confd.dwAddRageStart / 10000;
            UFE.config.gankOptions.gkNormalGankCost = confd.dwGankCost;
        }
        // Rage gained from damage comes straight from the global constant, without scaling.
        UFE.config.rageOptions.addRage[(int)RageAddFact.Endure] = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_DAMAGE_ADD_RAGE);

        // The five gank constants below are copied without scaling.
        UFE.config.gankOptions.atbSpeedBonusPercent = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_GK_CONTRIBUTE);
        UFE.config.gankOptions.gkNormalFactorWeight0 = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_GK_FACTOR_WEIGHT_0);
        UFE.config.gankOptions.gkFactorWeight1 = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_GK_FACTOR_WEIGHT_1);
        UFE.config.gankOptions.gkFactorWeight2 = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_GK_FACTOR_WEIGHT_2);

        UFE.config.gankOptions.gkNewbieDungeonGankCost = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_NEWBIE_DUNGEON_GK_COST);
        UFE.config.gankOptions.gkNewbieDungeonWeight0 = Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_NEWBIE_DUNGEON_GK_FACTOR_WEIGHT_0);

        // Summon-beast costs for normal play and for the newbie dungeon are cast to int.
        UFE.config.normalSummonBeastCost = (int)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_NORMAL_SUMMON_BEAST_COST);
        UFE.config.newbieDungeonSummonBeastCost = (int)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_NEWBIE_DUNGEON_SUMMON_BEAST_COST);

        // Any nonzero constant turns the FPS display on.
        UFE.config.DisplayFPS = (Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_SHOW_FPS) == 0) ? false : true;
        UFE.config.ATBGaugueMax = (int)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_ATB_BAR);
        // Speed constants are configured in hundredths. Example: 150 becomes a multiplier of 1.5.
        UFE.config.FastFightSpeed = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_FAST_MODE_SPEED) / 100;
        UFE.config.AutoFightSpeed = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_AUTO_MODE_SPEED) / 100;

        // Bullet-time desaturation and brightness are also stored in hundredths.
        UFE.config.BulletTimeInfo.desaturateFactor = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_BULLET_TIME_DESATURATE) / 100;
        UFE.config.BulletTimeInfo.brightness = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_BULLET_TIME_BRIGHTNESS) / 100;

        // These three flags are on for any nonzero constant.
        UFE.config.gankOptions.gankUnlimited = (Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_INFINITE_GK_TIME) != 0);
        UFE.config.gankOptions.clearAllCD = (Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_SKILL_CD_MODE) != 0);
        UFE.config.rageOptions.showRageLog = (Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_RAGE_LOG) != 0);

        // Each dungeon type gets its own fight speed, all converted from hundredths. Example: 200
        // becomes 2.
        UFE.config.NormalDungeonFightSpeed = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_NORMAL_DUNGEON_FIGHT_SPEED) / 100;
        UFE.config.ArenaDungeonFightSpeed = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_ARENA_DUNGEON_FIGHT_SPEED) / 100;
        UFE.config.PVPTrialDungeonFightSpeed = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_PVP_TRIAL_DUNGEON_FIGHT_SPEED) / 100;
        UFE.config.TrialDungeonFightSpeed = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_TRIAL_DUNGEON_FIGHT_SPEED) / 100;
        UFE.config.TrialActivityDungeonFightSpeed = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_TRIAL_ACTIVITY_DUNGEON_FIGHT_SPEED) / 100;
        UFE.config.AnimalDungeonFightSpeed = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_ANIMAL_DUNGEON_FIGHT_SPEED) / 100;
        UFE.config.WorldBossDungeonFightSpeed = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_WORLD_BOSS_DUNGEON_FIGHT_SPEED) / 100;
        UFE.config.DailyActivityDungeonFightSpeed = (float)Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(CONF_CONSTANT_VALUE_ID_MACRO.CONF_CONSTANT_VALUE_DAILY_ACTIVITY_DUNGEON_FIGHT_SPEED) / 100;
    }

    /// <summary>
    /// 切换外形
    /// </summary>
    private void SwitchChangeImageScene(GameObject go)
    {
        // Switches the manager to the Custom view first. It then passes currentRole and the Avatar
        // on the scene's selected role to the custom control, and notifies
        // onSwitchRoleCustonControl last.
        MonoSingleton<ChooseRoleManager>.GetInstance().ChangeViewType(ChooseRoleManager.ViewType.Custom);
        MonoSingleton<ChooseRoleManager>.GetInstance().RoleCustomControl.RefreshData(currentRole, MonoSingleton<ChooseRoleManager>.GetInstance().chooseRoleScene.SelectedRole.GetComponent<Avatar>());
        if (onSwitchRoleCustonControl != null)
        {
            onSwitchRoleCustonControl();
        }
    }

    /// <summary>
    /// 切换到创建人物
    /// </summary>
    public void SwitchCreateRoleScene()
    {
        // The create-role control is pre-initialised before the view type changes to Create;
        // listeners are notified after both steps.
        MonoSingleton<ChooseRoleManager>.GetInstance().CreateRoleControl.PreInitialize();
        MonoSingleton<ChooseRoleManager>.GetInstance().ChangeViewType(ChooseRoleManager.ViewType.Create);

        if (onSwitchCreateRoleControl != null)
        {
            onSwitchCreateRoleControl();
        }
    }

    void Start()
    {
        // Sets the name label for the initial view before any callbacks are hooked up.
        bool bCreateRole = MonoSingleton<ChooseRoleManager>.GetInstance().currentViewType == ChooseRoleManager.ViewType.Create;
        ChangeRole(bCreateRole);
        // The delete button gets its click handler but stays hidden here.
        UIEventListener.Get(deleteButton).onClick = DeleteOnClick;
        deleteButton.SetActive(false);
        UIEventListener.Get(confirmButton).onClick = Confirm;
        SelectSvrBtn.onClick = BackClickHandler;
        // ChangeRole is subscribed to both selection and refresh events, so the name label follows
        // either kind of change.
        onChangeCurrentRole += ChangeRole;
        onRefresh += ChangeRole;
        // Returning from the create-role control calls Refresh, which shows a newly added role.
        MonoSingleton<ChooseRoleManager>.GetInstance().CreateRoleControl.onBackChooseRole += Refresh;
    }

    /// <summary>
    /// 改变人物
    /// </summary>
    private void ChangeRole(bool bIsCreateRole)
    {
        // The flag is not used; the label shows the selected role's name, or an empty string when
        // no role is selected.
        if (CurrentRole == null)
        {
            nameLabel.text = string.Empty;
        }
        else
        {
            nameLabel.text = CurrentRole.RoleName;
        }
    }

    /// <summary>
    /// 删除
    /// </summary>
    /// <param name="go"></param>
    private void DeleteOnClick(GameObject go)
    {
        // With no selection, only a notice is shown. Otherwise an OK/Cancel box is shown with
        // DelectCurrentRole as its callback.
        if (CurrentRole == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DeleteRoleNone"));
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DeleteRoleConfirm"),
                UIMessageBox.Type.OKCancel, DelectCurrentRole);
        }
    }

    /// <summary>
    /// 点击回到默认界面
    /// </summary>
    /// <param name="go"></param>
    private void BackClickHandler(GameObject go)
    {
        // Cancels the login through OnlineModule with true, to go back to server selection.
        Singleton<OnlineModule>.GetInstance().CancelLogin(true);
    }
    
    /// <summary>
    /// 刷新觉醒等相关内容显示信息
    /// </summary>
    /// <param name="juexingInfoList">玩家所有角色的觉醒信息</param>
    private void RefreshJuexingAboutInfo(CSRoleJuexingList juexingInfoList)
    {
        //要刷新玩家当前选中角色的觉醒配置信息
        Character curLeader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        // Iterates up to wRoleLens, the count the reply declares, rather than the array length,
        // and skips null entries.
        for (int i = 0; i < juexingInfoList.wRoleLens; ++i)
        {
            CSJuexingDetail curJuexingDetail = juexingInfoList.astRoles[i];
            // Applies the awakening level and bless value to the leader when an entry's role id
            // matches the leader's code.
            if ((curJuexingDetail != null) && (curLeader.code == curJuexingDetail.ullRoleID))
            {
                MonoSingleton<CharacterManager>.GetInstance().SetCharacterJuexingInfo(curLeader, (uint)curJuexingDetail.wJuexingLevel, curJuexingDetail.dwBlessVal);
            }
        }
        //刷新玩家所有角色的觉醒配置信息
        ListView<Character> allCharacterList = MonoSingleton<CharacterManager>.GetInstance().GetAllCharacter();
        // Matches every character against every entry, so the work grows with characters ×
        // entries. Example: 5 characters and 4 entries make 20 comparisons.
        for (int i = 0; i < allCharacterList.Count; ++i)
        {
            for (int j = 0; j < juexingInfoList.wRoleLens; ++j)
            {
                CSJuexingDetail curJuexingDetail = juexingInfoList.astRoles[j];
                if ((curJuexingDetail != null) && (allCharacterList[i].code == curJuexingDetail.ullRoleID))
                {
                    MonoSingleton<CharacterManager>.GetInstance().SetCharacterJuexingInfo(allCharacterList[i], (uint)curJuexingDetail.wJuexingLevel, curJuexingDetail.dwBlessVal);
                }
            }
        }
    }
}
