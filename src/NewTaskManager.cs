using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The role's tasks: fetched from the server at login, accepted, handed in and given up here.
/// Screens hear of changes through the events; the task screens share the task being looked at
/// (mCurTaskID, mCurTaskVersion).
/// </summary>
public class NewTaskManager : MonoSingleton<NewTaskManager>
{
    public delegate void TaskDelegate();
    public delegate void ShowAwardDelegate(int listLength, CommonRandomReward[] awardList);
    public delegate void NewbieTaskProgressDelegate(bool success);

    /// <summary>The task list or a task's state changed.</summary>
    public event TaskDelegate TaskChangeEvent;
    /// <summary>A task's progress changed.</summary>
    public event TaskDelegate TaskProcessChangeEvent;
    /// <summary>A give-up finished.</summary>
    public event TaskDelegate TaskGiveUpEndEvent;
    /// <summary>What the quick task panel shows changed.</summary>
    public event TaskDelegate RefreshQuickTaskEvent;
    /// <summary>A handed-in task gave awards.</summary>
    public event ShowAwardDelegate ShowAwardEvent;

    /// <summary>The task the task screen shows.</summary>
    public int mCurTaskID;
    public int mCurTaskVersion;

    private TaskCollection mTaskCollection = new TaskCollection();

    public TaskCollection GetTaskCollection()
    {
        return mTaskCollection;
    }

    public int GetTaskListCount()
    {
        return mTaskCollection.GetTaskList().Count;
    }

    /// <summary>The task of an id and version, or null.</summary>
    public Task GetTaskInfoByTaskID(uint taskID, uint version)
    {
        return mTaskCollection.GetTask(taskID, version);
    }

    /// <summary>Tracks a task in the quick task panel, or stops tracking it.</summary>
    public void SetTaskShowState(uint taskID, bool show)
    {
        ListView<Task> list = mTaskCollection.GetTaskList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].taskID == taskID)
            {
                list[i].m_isShowInPanel = show;
            }
        }
        if (RefreshQuickTaskEvent != null)
        {
            RefreshQuickTaskEvent();
        }
    }

    /// <summary>Whether the quick task panel has a tracked task in progress to show.</summary>
    public bool GetIsShowInPanel()
    {
        ListView<Task> list = mTaskCollection.GetTaskList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].m_isShowInPanel && TaskCollection.IsHeld(list[i].curState) && list[i].curState != taskState.TASK_STATE_GOT_SUBMIT)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The accepted task the role holds from the same group as a task row (another task of that
    /// group), or null when the row has no group or none is held.
    /// </summary>
    public Task GetSameGroupTask(NewTaskData data)
    {
        if (data == null || data.dwGroupID == 0)
        {
            return null;
        }
        ListView<Task> list = mTaskCollection.GetTaskList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].taskID == data.wTaskID || !TaskCollection.IsHeld(list[i].curState))
            {
                continue;
            }
            NewTaskData other = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(list[i].taskID);
            if (other != null && other.dwGroupID == data.dwGroupID)
            {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The progress of a task's counted targets, one "current/target" a line, or empty when its
    /// row has none.
    /// </summary>
    public string GetRequirementStr(Task task)
    {
        if (task == null)
        {
            return string.Empty;
        }
        NewTaskData data = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(task.taskID);
        if (data == null)
        {
            return string.Empty;
        }
        string str = string.Empty;
        for (int i = 0; i < data.astFinishRequirement.Length; i++)
        {
            NewTaskRequirement req = data.astFinishRequirement[i];
            if (req == null || req.dwPara2 == 0)
            {
                continue;
            }
            uint cur = i < task.progress.Length ? task.progress[i] : 0u;
            if (str.Length != 0)
            {
                str += "\n";
            }
            str += cur + "/" + req.dwPara2;
        }
        return str;
    }

    /// <summary>The shown name of a finish type (Localization key NEW_TASK_FINISH_TYPE_&lt;n&gt;).</summary>
    public string GetFinishType(NEW_TASK_FINISH_TYPE type)
    {
        return Localization.instance.Get("NEW_TASK_FINISH_TYPE_" + (int)type);
    }

    /// <summary>Asks for all tasks of the role (at login).</summary>
    public void RequestTaskInfo()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_TASK_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnTaskInfoRes);
    }

    private void OnTaskInfoRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTaskInfoRes == null || msg.stBody.stCSTaskInfoRes.iResult != 0)
        {
            ssLogger.LogError(string.Format("Task info failed: {0}", result));
            return;
        }
        mTaskCollection.Clear();
        CSTaskInfo[] infos = msg.stBody.stCSTaskInfoRes.astTaskInfo;
        for (int i = 0; infos != null && i < infos.Length; i++)
        {
            if (infos[i] != null)
            {
                mTaskCollection.SetTask(ToTask(infos[i]));
            }
        }
        NotifyTaskChange();
    }

    /// <summary>Asks for the progress of the newbie tasks; the callback (may be null) hears whether it came.</summary>
    public void RequestNewbieTaskProgress(NewbieTaskProgressDelegate callback)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_NEWBIE_TASK_PROGRESS_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate(CSMsgResult result, CSPKG res)
        {
            bool ok = result == CSMsgResult.Success && res != null && res.stBody.stCSNewbieTaskProgressRes != null
                && res.stBody.stCSNewbieTaskProgressRes.iResult == 0;
            if (!ok)
            {
                ssLogger.LogError(string.Format("Newbie task progress failed: {0}", result));
            }
            if (callback != null)
            {
                callback(ok);
            }
        });
    }

    public void RequestAcceptTask(uint taskID, uint version)
    {
        SendOperate(CSCMDID.CSCMD_TASK_ACCEPT_REQ, taskID, version);
    }

    public void RequestCommitTask(uint taskID, uint version)
    {
        SendOperate(CSCMDID.CSCMD_TASK_COMMIT_REQ, taskID, version);
    }

    public void RequestGiveUpTask(uint taskID, uint version)
    {
        SendOperate(CSCMDID.CSCMD_TASK_GIVEUP_REQ, taskID, version);
    }

    /// <summary>
    /// The player confirmed that a task's countdown finished: the task states are asked for
    /// again, so the task it ended shows its new state.
    /// </summary>
    public void ConfirmFallTaskSuc()
    {
        RequestTaskInfo();
    }

    private void SendOperate(CSCMDID cmd, uint taskID, uint version)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(cmd);
        msg.stBody.stCSTaskOperateReq.dwTaskID = taskID;
        msg.stBody.stCSTaskOperateReq.dwVersion = version;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate(CSMsgResult result, CSPKG res)
        {
            OnOperateRes(cmd, result, res);
        });
    }

    private void OnOperateRes(CSCMDID cmd, CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSTaskOperateRes == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"), null);
            return;
        }
        CSTaskOperateRes res = msg.stBody.stCSTaskOperateRes;
        if (res.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("CommErrCode_" + res.iResult), null);
            return;
        }
        if (res.stTaskInfo != null)
        {
            mTaskCollection.SetTask(ToTask(res.stTaskInfo));
        }
        NotifyTaskChange();
        if (cmd == CSCMDID.CSCMD_TASK_GIVEUP_REQ && TaskGiveUpEndEvent != null)
        {
            TaskGiveUpEndEvent();
        }
        if (cmd == CSCMDID.CSCMD_TASK_COMMIT_REQ && res.astAward != null && res.astAward.Length != 0 && ShowAwardEvent != null)
        {
            ShowAwardEvent(res.astAward.Length, res.astAward);
        }
    }

    private void NotifyTaskChange()
    {
        if (TaskChangeEvent != null)
        {
            TaskChangeEvent();
        }
        if (TaskProcessChangeEvent != null)
        {
            TaskProcessChangeEvent();
        }
        if (RefreshQuickTaskEvent != null)
        {
            RefreshQuickTaskEvent();
        }
    }

    /// <summary>A task from the server's record, keeping the tracking choice of the one it replaces.</summary>
    private Task ToTask(CSTaskInfo info)
    {
        Task task = new Task();
        task.taskID = info.dwTaskID;
        task.taskVersion = info.dwVersion;
        task.curState = (taskState)info.bState;
        task.acceptTime = info.ullAcceptTime;
        task.finishTimes = info.dwFinishTimes;
        task.statusID = info.adwStatusID ?? new uint[0];
        task.statusNum = task.statusID.Length;
        task.progress = info.adwProgress ?? new uint[0];
        NewTaskData data = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(info.dwTaskID);
        task.type = data == null ? taskType.TASK_TYPE_OTHER : (taskType)data.wTaskType;
        Task old = mTaskCollection.GetTask(info.dwTaskID, info.dwVersion);
        if (old != null)
        {
            task.m_isShowInPanel = old.m_isShowInPanel;
        }
        return task;
    }
}
