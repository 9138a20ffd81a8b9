using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The role's daily tasks: one entry per row of the daily task table with today's progress, the
/// activity points gathered today (awardValue), the chests claimed, and when the day's tasks
/// start over. The server tells the state when the manager starts, when asked again after the day
/// turned (InvalidateCache), and pushes it when progress changes. It opens the hall screen where a
/// task is worked on.
/// </summary>
public class DailyTaskManager : BaseTaskManager<DailyTaskManager>
{
    /// <summary>The day's tasks came anew (at the start or after the day turned).</summary>
    public event BaseTaskManagerDelegate SyncCompleteEvent;
    /// <summary>Progress or activity points changed within the day.</summary>
    public event BaseTaskManagerDelegate ValueChangeEvent;

    private uint mAwardValue;
    private ulong mNextFreshTime;
    private ListView<ulong> mAwardedIDs = new ListView<ulong>();

    /// <summary>Activity points gathered today.</summary>
    public uint awardValue
    {
        get { return mAwardValue; }
    }

    /// <summary>When the day's tasks start over (server seconds since 1970).</summary>
    public ulong nextFreshTime
    {
        get { return mNextFreshTime; }
    }

    protected override void Init()
    {
        base.Init();
        MonoSingleton<SSNetwork>.GetInstance().RegisterServerNotification(CSCMDID.CSCMD_DAILY_TASK_INFO_RES, OnInfoRes);
        RequestDailyTaskInfo();
    }

    /// <summary>Whether the chest of an id was claimed today.</summary>
    public bool HasAward(ulong id)
    {
        return mAwardedIDs.Contains(id);
    }

    /// <summary>The chest of an id was claimed (the server granted it).</summary>
    public void Reward(ulong id)
    {
        if (!mAwardedIDs.Contains(id))
        {
            mAwardedIDs.Add(id);
        }
        NotifyChange();
    }

    /// <summary>The chests reached and not claimed yet.</summary>
    public override uint GetTipCount()
    {
        uint count = 0;
        ListView<LivenessAwardConf> awards = Singleton<DailyTaskDataManager>.GetInstance().GetAwardList();
        for (int i = 0; i < awards.Count; i++)
        {
            if (mAwardValue >= awards[i].dwLiveness && !HasAward(awards[i].wID))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>The day turned: today's state is asked of the server again.</summary>
    public void InvalidateCache()
    {
        RequestDailyTaskInfo();
    }

    private void RequestDailyTaskInfo()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_DAILY_TASK_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnInfoRes);
    }

    /// <summary>The reply or a push: the entries are rebuilt from the table and the progress.</summary>
    private void OnInfoRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSDailyTaskInfoRes == null || msg.stBody.stCSDailyTaskInfoRes.iResult != 0)
        {
            ssLogger.LogError(string.Format("Daily task info failed: {0}", result));
            return;
        }
        CSDailyTaskInfoRes res = msg.stBody.stCSDailyTaskInfoRes;
        bool newDay = res.ullNextFreshTime != mNextFreshTime;
        mAwardValue = res.dwLiveness;
        mNextFreshTime = res.ullNextFreshTime;
        mAwardedIDs.Clear();
        for (int i = 0; res.awAwardID != null && i < res.awAwardID.Length; i++)
        {
            mAwardedIDs.Add(res.awAwardID[i]);
        }
        mTaskList.Clear();
        ListView<DailyTaskConf> rows = Singleton<DailyTaskDataManager>.GetInstance().GetTaskList();
        for (int i = 0; i < rows.Count; i++)
        {
            DailyTaskItem item = new DailyTaskItem();
            item.data = rows[i];
            item.id = rows[i].dwID;
            item.title = StringHelper.BytesToString(rows[i].szTitle);
            item.completeCondition = (TASK_CONDITION_MACRO)rows[i].dwCompleteCondition;
            item.triggerCondition = (UNLOCK_TYPE_MACRO)rows[i].dwUnlockType;
            item.totalValue = rows[i].dwTotal;
            for (int j = 0; res.astTask != null && j < res.astTask.Length; j++)
            {
                if (res.astTask[j] != null && res.astTask[j].dwTaskID == rows[i].dwID)
                {
                    item.currentValue = res.astTask[j].dwProgress;
                }
            }
            item.state = item.currentValue >= item.totalValue ? BaseTaskItem.State.Completed : BaseTaskItem.State.Incomplete;
            mTaskList.Add(item);
        }
        if (newDay)
        {
            if (SyncCompleteEvent != null)
            {
                SyncCompleteEvent();
            }
        }
        else if (ValueChangeEvent != null)
        {
            ValueChangeEvent();
        }
        NotifyChange();
    }

    /// <summary>
    /// Opens the hall screen where the player works on the task: the dungeon screen for dungeon,
    /// tower, arena and exploration tasks, the smithy for equipment tasks, the heroes (deploy)
    /// screen for hero and skill tasks. Other tasks have no screen to go to.
    /// </summary>
    public void JumpToFinishTask(ulong id)
    {
        DailyTaskItem item = GetBaseTaskItem(id) as DailyTaskItem;
        if (item == null)
        {
            return;
        }
        switch (item.completeCondition)
        {
            case TASK_CONDITION_MACRO.TCM_CHAPTER:
            case TASK_CONDITION_MACRO.TCM_MAIN_CHAPTER_FIRST_PASS:
            case TASK_CONDITION_MACRO.TCM_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_DUNGEON_FIRST_PASS_COUNT:
            case TASK_CONDITION_MACRO.TCM_CHAPTER_AND_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_GOLD_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_TOPOFTOWER:
            case TASK_CONDITION_MACRO.TCM_COMPLETE_COUNT_CHAPTER:
            case TASK_CONDITION_MACRO.TCM_COMPLETE_COUNT_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_COMPLETE_COUNT_MANY_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_ARENA:
            case TASK_CONDITION_MACRO.TCM_EXPLORATION:
                MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.BattleHall);
                break;
            case TASK_CONDITION_MACRO.TCM_EQUIP_STRENGTHEN:
            case TASK_CONDITION_MACRO.TCM_EQUIP_ADVANCE:
                MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Smithy);
                break;
            case TASK_CONDITION_MACRO.TCM_PROPERTY:
            case TASK_CONDITION_MACRO.TCM_EVOLUTION:
            case TASK_CONDITION_MACRO.TCM_ADVANCE:
            case TASK_CONDITION_MACRO.TCM_PET_STRENGTHEN:
            case TASK_CONDITION_MACRO.TCM_PET_STRENGTHEN_ANY_LEVEL:
            case TASK_CONDITION_MACRO.TCM_PET_JINJIE:
            case TASK_CONDITION_MACRO.TCM_CHARACTER_ORDER:
            case TASK_CONDITION_MACRO.TCM_SKILL_UPGRADE:
                MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Deploy);
                break;
        }
    }
}
