/*
 * Builds and drives the daily task panel. It has a row of liveness award items, created once from
 * DailyTaskDataManager's award list, and a task list rebuilt from DailyTaskManager on each
 * Refresh, sorted and marked locked or unlocked from the leader's level, phase and passed
 * dungeons. Refresh must run RefreshTask before RefreshAward, because the task pass sums the
 * liveness of unlocked tasks into enabledAwardValue, which the award items then read. A claim runs
 * from an award item click through the confirm panel to a network request, and the response
 * applies the configured and server-sent rewards, shows them and marks the award taken. Update
 * counts down to the next daily reset.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using System;
using UnityEngine;

public class UIDailyTaskControl : UIBaseControl
{
    public delegate void DailyTaskDelegate();

    private readonly string mItemPrefabPath = "UIPrefabs/DailyTask/UIDailyTaskAwardItem";
    /// <summary>
    /// Pool handle returned by AddPrefab in OnInitialize; every award item instance is taken
    /// through it.
    /// </summary>
    private int mPrefabID;

    public Transform awardList;
    /// <summary>
    /// Award items in the same order as DailyTaskDataManager's award list; RefreshAward and the
    /// newbie guide lookup walk it.
    /// </summary>
    private ListView<UIDailyTaskAwardItem> mAwardItemList;

    public Transform taskList;
    private readonly string mTaskItemPrefabPath = "UIPrefabs/DailyTask/UIDailyTaskItem";
    private int mTaskPrefabID;
    private UIGridExtended mTaskGrid;
    private UIScrollView mTaskScrollView;

    public UILabel currentValueLabel;

    public UILabel nextFreshTimeLabel;
    /// <summary>
    /// Server second of the next daily reset, copied from DailyTaskManager only in Refresh; Update
    /// counts down to it.
    /// </summary>
    private ulong nextFreshTime;

    /// <summary>
    /// Raised at the end of AwardComplete, after a successful claim has been applied and shown.
    /// </summary>
    public event DailyTaskDelegate AwardEvent;

    /// <summary>
    /// Rewards sent by the server in the last successful award response; AwardComplete applies them
    /// once and then sets this back to null.
    /// </summary>
    private TaskReward[] mTaskReward;

    public UIDailyTaskAwardPanel awardPanel;

    /// <summary>
    /// Sum of the liveness points of every task that RefreshTask found unlocked, reset to 0 in
    /// Refresh and passed to each award item in RefreshAward. Example: unlocked tasks worth 10 and
    /// 15 plus a locked one worth 20 give 25.
    /// </summary>
    private uint enabledAwardValue;

    //缓存等级经验信息
    private UILevelUpControl.PropertyData cacheFromData;

    protected override void OnInitialize()
    {
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath);
        mTaskPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mTaskItemPrefabPath);

        mAwardItemList = new ListView<UIDailyTaskAwardItem>();
        ListView<LivenessAwardConf> awardList = Singleton<DailyTaskDataManager>.GetInstance().GetAwardList();
        if (awardList != null)
        {
            int awardItemCount = awardList.Count;
            for (int i = 0; i < awardItemCount; i++)
            {
                // Each instance is parented under the field this.awardList, while the local
                // awardList declared above holds the configuration entries.
                UIDailyTaskAwardItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, this.awardList).GetComponent<UIDailyTaskAwardItem>();
                if (item != null)
                {
                    item.Initialize(awardList[i].wID, awardList[i].dwLiveness);
                    item.AwardItemEvent += ShowAwardPanel;
                    mAwardItemList.Add(item);
                    // Only the last award item has its arrow hidden.
                    if (i == awardItemCount - 1)
                    {
                        item.arrow.SetActive(false);
                    }
                }
            }
        }
        // Lays out the award grid once all items are added; it also runs when the configured list
        // is null, on an empty grid.
        this.awardList.GetComponent<UIGridExtended>().Reposition();

        mTaskGrid = taskList.GetComponent<UIGridExtended>();
        mTaskScrollView = taskList.GetComponent<UIScrollView>();
        taskList.GetComponent<UIPanel>().EnableScrollStrategy();
        // Each time the task grid finishes repositioning, the scroll view is reset, so a rebuilt
        // list starts from its beginning.
        mTaskGrid.CompleteEvent += TaskGridRepositionHandler;

        // These two subscriptions are removed again in OnDispose and in OnDestroy.
        MonoSingleton<DailyTaskManager>.GetInstance().SyncCompleteEvent += DailyTaskManagerSyncHandler;
        MonoSingleton<DailyTaskManager>.GetInstance().ValueChangeEvent += DailyTaskManagerValueChangeHandler;

        awardPanel.Initialize();
        // Confirming in the award panel starts the network claim for that award id.
        awardPanel.ConfirmEvent += AwardItemClickHandler;
    }
    private void RefreshAwardList()
    {

    }

    /// <summary>
    /// Closes any open award panel whenever the control is disabled.
    /// </summary>
    protected override void OnControlDisable()
    {
        awardPanel.Close();
    }

    /// <summary>
    /// Sorts in place with this precedence: entries that are not DailyTaskItem first, then tasks
    /// whose isUnlock is true before those where it is false, then completed before not completed.
    /// Among tasks that are not unlocked, those with a dungeon trigger come first, then lower
    /// ACParam[0] first, with the pair comparing equal if either has null data. Among unlocked
    /// tasks, lower id comes first. Example: two unlocked, uncompleted tasks with ids 7 and 3 end
    /// up ordered 3, 7.
    /// </summary>
    private void Sort(ListView<BaseTaskItem> list)
    {
        list.Sort((BaseTaskItem a, BaseTaskItem b) =>
        {
            DailyTaskItem m = a as DailyTaskItem;
            DailyTaskItem n = b as DailyTaskItem;

            if (m == null && n == null)
            {
                return 0;
            }
            if (m == null)
            {
                return -1;
            }
            if (n == null)
            {
                return 1;
            }

            // Once past this pair of checks, both tasks share the same isUnlock value, so the else
            // branch further down only ever sees two unlocked tasks.
            if (m.isUnlock == false && n.isUnlock == true)
            {
                return 1;
            }
            else if (m.isUnlock == true && n.isUnlock == false)
            {
                return -1;
            }

            //任务已完成状态，排在前面
            if (m.state == BaseTaskItem.State.Completed && n.state != BaseTaskItem.State.Completed)
            {
                return -1;
            }
            else if (m.state != BaseTaskItem.State.Completed && n.state == BaseTaskItem.State.Completed)
            {
                return 1;
            }

            //未解锁任务按条件排序
            if (m.isUnlock == false && n.isUnlock == false)
            {
                //按不同的解锁类型排序
                if (m.triggerCondition == UNLOCK_TYPE_MACRO.UE_UNLOCK_DUNGEON && n.triggerCondition != UNLOCK_TYPE_MACRO.UE_UNLOCK_DUNGEON)
                {
                    return -1;
                }
                else if (n.triggerCondition == UNLOCK_TYPE_MACRO.UE_UNLOCK_DUNGEON && m.triggerCondition != UNLOCK_TYPE_MACRO.UE_UNLOCK_DUNGEON)
                {
                    return 1;
                }
                else
                {
                    //同一解锁类型按要求排序
                    if (m.data != null && n.data != null && m.data.ACParam[0] < n.data.ACParam[0])
                    {
                        return -1;
                    }
                    else if (m.data != null && n.data != null && m.data.ACParam[0] > n.data.ACParam[0])
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            else
            {
                //任务已解锁则按照ID顺序排序
                if (a.id < b.id)
                {
                    return -1;
                }
                else if (a.id > b.id)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        });
    }

    /// <summary>
    /// Handler for DailyTaskManager.ValueChangeEvent, ignored while the control is disabled. It
    /// updates award items and existing task rows in place without rebuilding or re-sorting them,
    /// so enabledAwardValue keeps the sum from the last Refresh.
    /// </summary>
    private void DailyTaskManagerValueChangeHandler()
    {
        if (controlEnabled)
        {
            RefreshAward();
            RefreshTaskText();
        }
    }

    /// <summary>
    /// 每日任务日期同步，并且刷新后回调
    /// </summary>
    private void DailyTaskManagerSyncHandler()//这里是每日任务刷新的方法
    {
        // Handler for SyncCompleteEvent; it rebuilds the whole panel, including nextFreshTime, but
        // only while the control is enabled.
        if (controlEnabled)
        {
            ssLogger.Log("每日任务日期过期自动刷新面板");
            Refresh();
        }
    }

    private void TaskGridRepositionHandler()
    {
        mTaskScrollView.ResetPosition();
    }

    /// <summary>
    /// Every repeated initialization rebuilds the panel through Refresh.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        Refresh();
    }

    /// <summary>
    /// Order matters here: enabledAwardValue must be zeroed before RefreshTask adds to it, and
    /// RefreshAward must come after it so the award items see the new sum.
    /// </summary>
    private void Refresh()
    {
        nextFreshTime = MonoSingleton<DailyTaskManager>.GetInstance().nextFreshTime;

        enabledAwardValue = 0;

        RefreshTask();
        RefreshAward();
    }

    /// <summary>
    /// 刷新任务列表
    /// </summary>
    private void RefreshTask()
    {
        // Returns every existing row to the pool; the loop relies on FreePrefab detaching the
        // child from taskList, since childCount is its only exit condition.
        while (taskList.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(taskList.GetChild(0).gameObject);
        }
        ListView<BaseTaskItem> list = MonoSingleton<DailyTaskManager>.GetInstance().GetBaseTaskList();
        if (list == null)
        {
            return;
        }
        // Sorts the list object returned by the manager in place, so rows are created in Sort's
        // order.
        Sort(list);
        int listCount = list.Count;
        for (int i = 0; i < listCount; i++)
        {
            DailyTaskItem item = list[i] as DailyTaskItem;
            // Entries without data get no row and add nothing to enabledAwardValue.
            if (item == null || item.data == null)
            {
                continue;
            }
            UIDailyTaskItem uiTaskItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mTaskPrefabID, taskList).GetComponent<UIDailyTaskItem>();
            if (uiTaskItem == null)
            {
                continue;
            }
            // locked is worked out here from the leader's current level, phase and passed
            // dungeons, not from the isUnlock flag that Sort used.
            bool locked = false;
            string lockString = null;
            switch (item.triggerCondition)
            {
                case UNLOCK_TYPE_MACRO.UE_UNLOCK_LEVEL:
                    // The task unlocks once Level reaches ACParam[0]. With ACParam[0] at 20, a
                    // level 19 leader sees it locked, while at level 20 it unlocks and its
                    // liveness is added.
                    if (MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level < item.data.ACParam[0])
                    {
                        lockString = Localization.instance.Get("ReachLevelAndUnlock", item.data.ACParam[0]);
                        locked = true;
                    }
                    else
                    {
                        enabledAwardValue += item.data.dwAwardLiveness;
                    }
                    break;
                case UNLOCK_TYPE_MACRO.UE_UNLOCK_PHASE:
                    if (MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Phase < item.data.ACParam[0])
                    {
                        lockString = Localization.instance.Get("ReachClassAndUnlock", item.data.ACParam[0]);
                        locked = true;
                    }
                    else
                    {
                        enabledAwardValue += item.data.dwAwardLiveness;
                    }
                    break;
                case UNLOCK_TYPE_MACRO.UE_UNLOCK_DUNGEON:
                    // Here ACParam[0] holds a dungeon id, cast to ushort for both lookups; a
                    // missing DungeonInfo still locks the task, just with no lock text.
                    if (DungeonSerialize.GetSerialize().IsDungeonPassed((ushort)item.data.ACParam[0]) == false)
                    {
                        DungeonInfo dungeonInfo = Singleton<DungeonDataManager>.GetInstance().GetDungeonInfo((ushort)item.data.ACParam[0]);
                        if (dungeonInfo != null)
                        {
                            lockString = Localization.instance.Get("ReachDungeonAndUnlock", dungeonInfo.wArea, StringHelper.BytesToString(dungeonInfo.szDisplayName));
                        }
                        else
                        {
                            lockString = null;
                        }
                        locked = true;
                    }
                    else
                    {
                        enabledAwardValue += item.data.dwAwardLiveness;
                    }
                    break;
                // Any other trigger condition counts as unlocked and adds its liveness.
                default:
                    enabledAwardValue += item.data.dwAwardLiveness;
                    break;
            }
            uiTaskItem.Refresh(item.id, item.completeCondition, item.title, item.currentValue, item.totalValue, item.data.dwAwardLiveness, locked, lockString);
        }
        // The grid is laid out once, after all rows are added.
        mTaskGrid.Reposition();
    }

    private void RefreshTaskText()
    {
        // Recomputes lock state for the rows already in the grid, finding each task again by the
        // id stored in its row; rows whose task the manager no longer returns are left unchanged.
        int count = taskList.childCount;
        for (int i = 0; i < count; i++)
        {
            UIDailyTaskItem uiTaskItem = taskList.GetChild(i).GetComponent<UIDailyTaskItem>();
            if (uiTaskItem == null)
            {
                continue;
            }
            DailyTaskItem item = MonoSingleton<DailyTaskManager>.GetInstance().GetBaseTaskItem(uiTaskItem.id) as DailyTaskItem;
            if (item == null || item.data == null)
            {
                continue;
            }
            bool locked = false;
            string lockString = null;
            // Same lock rules as RefreshTask, but with no default case and no change to
            // enabledAwardValue.
            switch (item.triggerCondition)
            {
                case UNLOCK_TYPE_MACRO.UE_UNLOCK_LEVEL:
                    if (MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level < item.data.ACParam[0])
                    {
                        lockString = Localization.instance.Get("ReachLevelAndUnlock", item.data.ACParam[0]);
                        locked = true;
                    }
                    break;
                case UNLOCK_TYPE_MACRO.UE_UNLOCK_PHASE:
                    if (MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Phase < item.data.ACParam[0])
                    {
                        lockString = Localization.instance.Get("ReachClassAndUnlock", item.data.ACParam[0]);
                        locked = true;
                    }
                    break;
                case UNLOCK_TYPE_MACRO.UE_UNLOCK_DUNGEON:
                    if (DungeonSerialize.GetSerialize().IsDungeonPassed((ushort)item.data.ACParam[0]) == false)
                    {
                        DungeonInfo dungeonInfo = Singleton<DungeonDataManager>.GetInstance().GetDungeonInfo((ushort)item.data.ACParam[0]);
                        if (dungeonInfo != null)
                        {
                            lockString = Localization.instance.Get("ReachDungeonAndUnlock", dungeonInfo.wArea, StringHelper.BytesToString(dungeonInfo.szDisplayName));
                        }
                        else
                        {
                            lockString = null;
                        }
                        locked = true;
                    }
                    break;
            }
            uiTaskItem.Refresh(item.id, item.completeCondition, item.title, item.currentValue, item.totalValue, item.data.dwAwardLiveness, locked, lockString);
        }
    }

    /// <summary>
    /// Shows the manager's current liveness and passes it to each award item, together with whether
    /// that award was already claimed and the enabledAwardValue sum.
    /// </summary>
    private void RefreshAward()
    {
        int count = mAwardItemList.Count;
        uint currentAwardValue = MonoSingleton<DailyTaskManager>.GetInstance().awardValue;
        currentValueLabel.text = Localization.instance.Get("ActiveValue", currentAwardValue);
        for (int i = 0; i < count; i++)
        {
            UIDailyTaskAwardItem item = mAwardItemList[i];
            bool aleady = MonoSingleton<DailyTaskManager>.GetInstance().HasAward(item.id);
            item.Refresh(currentAwardValue, aleady, enabledAwardValue);
        }
    }
    private void AwardItemClickHandler(ulong id)
    {
        RequestAward(id);
    }

    /// <summary>
    /// The claim panel opens only when the server has unlocked the liveness activity; otherwise the
    /// click does nothing.
    /// </summary>
    private void ShowAwardPanel(ulong id)
    {
        //每日积分活动
        if (MonoSingleton<Boot>.GetInstance().IsServerUnlock(ActivityBattleID.ACTIVITY_BATTLE_ID_LIVENESS))
        {
            awardPanel.Show(id);
        }
    }

    /// <summary>
    /// Locks the screen until ResponseAward unlocks it; only the low 16 bits of id are sent as the
    /// award id.
    /// </summary>
    private void RequestAward(ulong id)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
        CSPKG package = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_GET_LIVENESS_AWARD_REQ);
        CSGetLivenessAwardReq reqMsg = package.stBody.stCSGetLivenessAwardReq;
        reqMsg.wLivenessAwardID = (ushort)id;

        // Snapshots level and experience before sending, so AwardComplete can compare against the
        // state after an experience reward; if levelUpControl is null, cacheFromData keeps
        // whatever value it had before.
        UILevelUpControl levelUpControl = MonoSingleton<UICommonManager>.GetInstance().levelUpControl;
        if (null != levelUpControl)
        {
            levelUpControl.SyncUnlock();
            cacheFromData = levelUpControl.CreatePropertyData();
        }

        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref package, ResponseAward);
    }

    private void ResponseAward(CSMsgResult result, CSPKG msg)
    {
        // The screen is unlocked first, so it is freed on every outcome, including network errors
        // and the early return below.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMD_GET_LIVENESS_AWARD_RES)
        {
            CSGetLivenessAwardRes resMsg = msg.stBody.stCSGetLivenessAwardRes;
            if (resMsg == null)
            {
                ssLogger.LogError("res is null");
                return;
            }
            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, resMsg.iResult));
            // Result 0 is success; the server reward list is stored before AwardComplete because
            // that method consumes it.
            if (resMsg.iResult == 0)
            {
                ssLogger.Log("ResponseAward" + resMsg.wLivenessAwardID);
                mTaskReward = resMsg.astReward;
                AwardComplete(resMsg.wLivenessAwardID);
                MonoSingleton<NewbieGuideManager>.GetInstance().CheckSkipCondition(NewbieGuideSkipConditionType.FinishOneDailyTaskPackage);
            }
            else if (resMsg.iResult == 10900)
            {
                // This result code shows the DungeonDeny tip; any other nonzero result is only
                // logged.
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"), null, 1.5f);
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }
    }
    /// <summary>
    /// Applies a successful claim: closes the panel, turns the configured award entries and the
    /// server-sent rewards into goods and pet lists, shows them, then tells DailyTaskManager the
    /// award is taken and refreshes the award row. If the award configuration is missing it returns
    /// early, without marking the award and leaving mTaskReward set.
    /// </summary>
    private void AwardComplete(ulong id)
    {
        awardPanel.Close();
        LivenessAwardConf awardConf = Singleton<DailyTaskDataManager>.GetInstance().GetAward(id);
        if (awardConf == null)
        {
            return;
        }
        ListView<BaseGoods> awardGoodsList = new ListView<BaseGoods>();
        ListView<BaseGoods> awardPetList = new ListView<BaseGoods>();

        int count = awardConf.astAward.Length;
        for (int i = 0; i < count; i++)
        {
            LivenesAwardItem item = awardConf.astAward[i];
            if (item == null || item.dwType == 0)
            {
                continue;
            }
            // Equipment and hero entries in the configuration are skipped here; money, diamond and
            // hero point entries only go to the goods list, while item and avatar entries are also
            // added to the backpack.
            switch ((DungeonAwardType)item.dwType)
            {
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_EQUIP:
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_HERO:
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_MONEY:
                    awardGoodsList.Add(new MoneyGoods(item.dwNum));
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_DIAMON:
                    awardGoodsList.Add(new DiamondGoods(item.dwNum));
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_HEROPOINT:
                    awardGoodsList.Add(new HeartGoods(item.dwNum));
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_ITEM:
                    BaseItem baseItem = new BaseItem(item.dwID, item.dwNum);
                    MonoSingleton<BackpackManager>.GetInstance().AddGoods(baseItem);
                    awardGoodsList.Add(baseItem);
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_AVATAR:
                    AvatarItem avatarItem = BaseGoodsUtil.CreateAvatarItem(item.dwID, (AvatarPartType)item.dwParam);
                    // An avatar is added and shown only when it is not already owned.
                    if (avatarItem != null && avatarItem.data != null && avatarItem.data.own == false)
                    {
                        MonoSingleton<BackpackManager>.GetInstance().AddGoods(avatarItem);
                        awardGoodsList.Add(avatarItem);
                    }
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_EXP:
                    // Experience goes to the leader first, so CreatePropertyData below reads the
                    // new state; the level-up view is shown only when both the cached snapshot
                    // from RequestAward and the new one exist.
                    MonoSingleton<CharacterManager>.GetInstance().AddExp(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter, item.dwNum, false);

                    UILevelUpControl levelUpControl = MonoSingleton<UICommonManager>.GetInstance().levelUpControl;
                    if (null != levelUpControl)
                    {
                        levelUpControl.SyncUnlock();
                        UILevelUpControl.PropertyData toData = levelUpControl.CreatePropertyData();

                        if (null != cacheFromData && null != toData)
                        {
                            levelUpControl.Refresh(cacheFromData, toData);
                            levelUpControl.Show();
                        }
                    }
                    awardGoodsList.Add(new ExpGoods(item.dwNum));
                    break;
                default:
                    break;
            }
        }

        if (mTaskReward != null)
        {
            count = mTaskReward.Length;
            for (int i = 0; i < count; i++)
            {
                TaskReward item = mTaskReward[i];
                if (item == null || item.wType == 0)
                {
                    continue;
                }
                // Pets are added and shown in the pet list, and equipment in the goods list; items
                // are added to the backpack only when their config wType is 15, and they appear in
                // neither list.
                switch ((GoodsType)item.wType)
                {
                    case GoodsType.GOODS_TYPE_PET:
                        MonoSingleton<CharacterManager>.GetInstance().AddCharacter(item.stInfo.stPetData, true);
                        Character character = MonoSingleton<CharacterManager>.GetInstance().GetCharacterByID(item.stInfo.stPetData.wResID);
                        if (character != null)
                        {
                            awardPetList.Add(character);
                        }
                        break;
                    case GoodsType.GOODS_TYPE_EQUIP:
                        Equipment equip = MonoSingleton<BackpackManager>.GetInstance().AddEquipment(item.stInfo.stEquip);
                        if (equip != null)
                        {
                            awardGoodsList.Add(equip);
                        }
                        break;
                    case GoodsType.GOODS_TYPE_ITEM:
                        ItemPropertyConf cfg = Singleton<ItemDataManager>.GetInstance().GetItemData(item.stInfo.stItem.dwId);
                        if (cfg != null && cfg.wType == 15)
                        {
                            MonoSingleton<BackpackManager>.GetInstance().AddBaseItem(item.stInfo.stItem);
                        }
                        break;
                }

            }
            // Cleared so the same server rewards are not applied again by a later call.
            mTaskReward = null;
        }


        UIBaseControl awardShowControl = MonoSingleton<UIHallManager>.GetInstance().awardShowControl;
        awardShowControl.CustomMethod(new object[] { 1, awardGoodsList, awardPetList });


        // Reward(id) runs before RefreshAward, which reads HasAward for every award item.
        MonoSingleton<DailyTaskManager>.GetInstance().Reward(id);

        RefreshAward();

        if (AwardEvent != null)
        {
            AwardEvent();
        }
    }
    /// <summary>
    /// Shows one bubble tip per configured award entry, made of a localized prefix plus the amount,
    /// or the name of an item, equipment, avatar or hero built from the entry id. Entries of type
    /// 0, unknown types and avatars that cannot be created show nothing.
    /// </summary>
    private void AddAwardTip(LivenessAwardConf conf)
    {
        int count = conf.astAward.Length;
        for (int i = 0; i < count; i++)
        {
            LivenesAwardItem item = conf.astAward[i];
            if (item == null || item.dwType == 0)
            {
                continue;
            }
            switch ((DungeonAwardType)item.dwType)
            {
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_MONEY:
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetGold") + item.dwNum, null, 1.5f);
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_DIAMON:
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetDiamond") + item.dwNum, null, 1.5f);
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_HEROPOINT:
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetStrength") + item.dwNum, null, 1.5f);
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_ITEM:
                    BaseItem baseItem = new BaseItem(item.dwID);
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetProps") + baseItem.name + "x" + item.dwNum, null, 1.5f);
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_AVATAR:
                    AvatarItem avatarItem = BaseGoodsUtil.CreateAvatarItem(item.dwID, (AvatarPartType)item.dwParam);
                    if (avatarItem == null)
                    {
                        continue;
                    }
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetHyun") + avatarItem.name, null, 1.5f);
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_EQUIP:
                    Equipment equipment = new Equipment(item.dwID);
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetEquipment") + equipment.name, null, 1.5f);
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_HERO:
                    Character hero = new Character(item.dwID, 1, 1, null, 1);
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetCompanion") + hero.name, null, 1.5f);
                    break;
                case DungeonAwardType.ITEM_TYPE_EXPLORATION_AWARD_EXP:
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetExperience") + item.dwNum, null, 1.5f);
                    break;
            }
        }
    }

    /// <summary>
    /// Each frame, while the server time has not passed nextFreshTime, the remaining time is shown
    /// as hours, minutes and seconds. For 3725 seconds left, hh is 1, mm is (3725 - 3600) / 60 = 2
    /// and ss is 3725 - 120 - 3600 = 5, giving 01:02:05.
    /// </summary>
    private void Update()
    {
        ulong curTime = HeartBeat.Instance.CurrentServerSec;
        if (curTime <= nextFreshTime)
        {
            ulong seconds = nextFreshTime - curTime;
            // Hours are not wrapped at 24, and PadLeft only adds padding, so 100 hours shows as
            // 100.
            ulong hh = (uint)Mathf.FloorToInt(seconds / (60 * 60));
            ulong mm = (uint)Mathf.FloorToInt((seconds - hh * 60 * 60) / 60);
            ulong ss = (seconds - mm * 60 - hh * 60 * 60);
            string tempTime = hh.ToString().PadLeft(2, '0') + ":" + mm.ToString().PadLeft(2, '0') + ":" + ss.ToString().PadLeft(2, '0');
            nextFreshTimeLabel.text = tempTime;
        }
        else
        {
            // Once the reset time has passed, the label keeps its last text and every frame asks
            // the manager to invalidate its cache, until Refresh loads a later nextFreshTime.
            ssLogger.Log("每日任务面板过期了");
            //刷新每日任务数据时使数据缓存无效
            MonoSingleton<DailyTaskManager>.GetInstance().InvalidateCache();
        }
    }

    /// <summary>
    /// Removes the manager subscriptions made in OnInitialize.
    /// </summary>
    protected override void OnDispose()
    {
        MonoSingleton<DailyTaskManager>.GetInstance().SyncCompleteEvent -= DailyTaskManagerSyncHandler;
        MonoSingleton<DailyTaskManager>.GetInstance().ValueChangeEvent -= DailyTaskManagerValueChangeHandler;
    }
    private void OnDestroy()
    {
        // Unsubscribes only if a DailyTaskManager instance exists.
        if (MonoSingleton<DailyTaskManager>.HasInstance())
        {
            MonoSingleton<DailyTaskManager>.GetInstance().SyncCompleteEvent -= DailyTaskManagerSyncHandler;
            MonoSingleton<DailyTaskManager>.GetInstance().ValueChangeEvent -= DailyTaskManagerValueChangeHandler;
        }
    }

    /// <summary>
    /// For the newbie guide, returns the first award item whose completeState object is active, or
    /// null when none is or the list was never built.
    /// </summary>
    public GameObject GetNewbieGuideAwardButton()
    {
        if (mAwardItemList != null)
        {
            int itemCount = mAwardItemList.Count;
            for (int i = 0; i < itemCount; ++i)
            {
                UIDailyTaskAwardItem item = mAwardItemList[i];
                if (item != null && item.completeState != null && item.completeState.activeSelf == true)
                {
                    return item.gameObject;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the panel's confirm button for the newbie guide, or null when there is no panel.
    /// </summary>
    public GameObject GetNewbieGuideAwardConfirmButton()
    {
        if (null != awardPanel)
        {
            return awardPanel.confirmButton;
        }
        return null;
    }
}
