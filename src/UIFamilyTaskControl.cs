/*
 * A Unity panel for the family task the task manager currently points at. In OnIntializeRepeat it
 * finds the matching Task, fills the name, description, target and reward list from task config
 * data, then chooses which buttons show, their labels and the confirm button's click handler from
 * the task's state. Update keeps the daily-reset countdown and, for unsubmitted goods tasks, the
 * remaining-time text ticking every frame. The click handlers send accept or commit requests
 * through NewTaskManager and hand the screen to the NPC dialog control or the item-submit control.
 * Because the confirm handler is reassigned per state, what the button does depends on the last
 * OnIntializeRepeat.
 */
using Assets.Scripts.Common;
using PkgCS;
using System;
using UnityEngine;
/// <summary>
/// 家族任务：已经接取任务的页面
/// </summary>
public class UIFamilyTaskControl : UIBaseControl
{
    /// <summary>
    /// 任务名称，描述，类型，目标，奖励描述
    /// </summary>
    public UILabel mTaskName;
    public UILabel mTaskDesp;
    public UILabel mTaskDetailType;
    public UILabel mTaskTarget;
    public UILabel mTaskAwardDesp;
    public UIEventListener mConfirmAccept;
    public UIEventListener mCancelAccept;
    public GameObject mBtnAcept;
    /// <summary>
    /// Text for the action button when it is enabled; taskStateNoLabel below holds the text used
    /// when it is disabled.
    /// </summary>
    public UILabel taskStateYesLabel;
    public UILabel taskStateNoLabel;
    /// <summary>
    /// Shows finished-today count against the daily limit, or the daily limit alone for tasks not
    /// yet accepted.
    /// </summary>
    public UILabel taskDoneTimesLabel;
    /// <summary>
    /// For the three in-progress states this label is rewritten every frame by Update with the
    /// countdown to the next 05:00 reset.
    /// </summary>
    public UILabel taskResetLabel;
    /// <summary>
    /// Shown only in the submitted state, where the other three buttons are hidden; its click runs
    /// OnCancelTask, so it just closes the panel.
    /// </summary>
    public UIEventListener tomorrowRevBtn;

    /// <summary>
    /// Set only in OnIntializeRepeat when an entry's ID matches mCurTaskID; if none matches it
    /// keeps its earlier value.
    /// </summary>
    public Task mCurSelectedTask;
    /// <summary>
    /// Config data for the selected task; can be null, in which case the daily limit and finish
    /// type stay 0.
    /// </summary>
    private NewTaskData mCurSelectedTaskData;

    //道具列表
    public Transform awardList;



    /// <summary>
    /// Pool ID returned by AddPrefab in OnInitialize, later passed to GetPrefabInstance to spawn
    /// one award item per reward.
    /// </summary>
    private int mCommonAwardItemPathID;
    private string mCommonAwardItemPath = "UIPrefabs/Task/TaskAwardItem";

    public UIFamilyTaskControl()
    {

    }

    protected override void OnPreInitialize()
    {

    }

    protected override void OnInitialize()
    {
        // Initial handler only; OnIntializeRepeat replaces it with the commit or put-on-goods
        // handler depending on the task state.
        mConfirmAccept.onClick = OnAcceptTask;
        mCancelAccept.onClick = OnCancelTask;
        // The submitted-state button reuses the cancel handler: no request is sent, the panel
        // closes and the NPC dialog returns.
        tomorrowRevBtn.onClick = OnCancelTask;
        mCommonAwardItemPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mCommonAwardItemPath, 1u);

    }

    protected override void OnIntializeRepeat()
    {
        // The loop has no break, so if several entries share the ID the last one wins.
        ListView<Task> taskList = MonoSingleton<NewTaskManager>.GetInstance().GetTaskCollection().GetTaskList();
        for (int i = 0; i < taskList.Count; i++)
        {
            if (taskList[i].taskID == MonoSingleton<NewTaskManager>.GetInstance().mCurTaskID)
            {
                mCurSelectedTask = taskList[i];
                mCurSelectedTaskData = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(mCurSelectedTask.taskID);
            }
        }

        // Draws text and rewards only if the control is already enabled; the state-specific setup
        // below runs either way.
        RefreshAcceptTaskPanelHandler();

        uint mAwardNumDaily = 0;
        UInt16 wFinishType = 0;
        UInt16 wClassificationType = 0;
        uint doneTimes = mCurSelectedTask.finishTimes;
        if (mCurSelectedTaskData != null)
        {
            mAwardNumDaily = mCurSelectedTaskData.dwMaxDailyFinishCnt;
            wFinishType = mCurSelectedTaskData.wFinishType;
            wClassificationType = mCurSelectedTaskData.wClassificationName;

        }
        // Not-submitted state: mTaskDetailType is not set here because RefreshTaskEndTime writes
        // it every frame from Update.
        if (mCurSelectedTask.curState == taskState.TASK_STATE_NOT_SUBMIT)
        {
            this.taskDoneTimesLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_HAVE_DONE_TIME", doneTimes, mAwardNumDaily));
            this.taskResetLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_RESET_TIME_COUNTDOWN", GetDeltaTimeToRefreshTask()));
            mBtnAcept.gameObject.SetActive(true);
            mConfirmAccept.gameObject.SetActive(true);
            mCancelAccept.gameObject.SetActive(true);
            tomorrowRevBtn.gameObject.SetActive(false);
            // Only goods-submission tasks with classification 0 get an active button wired to
            // OnPutOnGoods; any other task in this state shows a disabled button with the "doing"
            // text.
            if(wClassificationType==0 && (mCurSelectedTaskData!=null&&mCurSelectedTaskData.wFinishType==(int)NEW_TASK_FINISH_TYPE.NTFT_SUBMIT_GOODS))
            {
                mBtnAcept.GetComponent<UIBaseButton>().SetEnable(true, true);
                taskStateYesLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_PUT_ON_PROP"));
                mConfirmAccept.onClick = OnPutOnGoods;
            }
            else
            {
                mBtnAcept.GetComponent<UIBaseButton>().SetEnable(false, false);
                taskStateNoLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_DOING"));

            }

        }
        else if (mCurSelectedTask.curState == taskState.TASK_STATE_GOT_SUBMIT)
        {
            // Submitted state hides accept, confirm and cancel and shows only tomorrowRevBtn.
            this.taskDoneTimesLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_HAVE_DONE_TIME", doneTimes, mAwardNumDaily));
            this.taskResetLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_RESET_TIME_COUNTDOWN", GetDeltaTimeToRefreshTask()));
            mTaskDetailType.text = MonoSingleton<NewTaskManager>.GetInstance().GetFinishType((NEW_TASK_FINISH_TYPE)wFinishType);
            mBtnAcept.GetComponent<UIBaseButton>().SetEnable(false, false);
            taskStateNoLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_FINISH_AND_PUT_ON_PROP"));
            mBtnAcept.gameObject.SetActive(false);
            mConfirmAccept.gameObject.SetActive(false);
            mCancelAccept.gameObject.SetActive(false);
            tomorrowRevBtn.gameObject.SetActive(true);

        }
        else if (mCurSelectedTask.curState == taskState.TASK_STATE_GOT_SUCCEEDED)
        {

            // Succeeded state always enables the button; goods-submission tasks commit via
            // OnFinishTaskAndPutOnGoods, others via OnCommitTask, which also opens the NPC dialog.
            this.taskDoneTimesLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_HAVE_DONE_TIME", doneTimes, mAwardNumDaily));
            this.taskResetLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_RESET_TIME_COUNTDOWN", GetDeltaTimeToRefreshTask()));
            mTaskDetailType.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_TYPE_3"));
            mBtnAcept.gameObject.SetActive(true);
            mConfirmAccept.gameObject.SetActive(true);
            mCancelAccept.gameObject.SetActive(true);
            tomorrowRevBtn.gameObject.SetActive(false);
            if (wClassificationType==0 && (mCurSelectedTaskData!=null&&mCurSelectedTaskData.wFinishType == (int)NEW_TASK_FINISH_TYPE.NTFT_SUBMIT_GOODS) )
            {
                mBtnAcept.GetComponent<UIBaseButton>().SetEnable(true, true);
                taskStateYesLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_FINISH_AND_PUT_ON_PROP"));
                mConfirmAccept.onClick = OnFinishTaskAndPutOnGoods;
            }
            else
            {
                mBtnAcept.GetComponent<UIBaseButton>().SetEnable(true, true);
                taskStateYesLabel.text = Localization.instance.Get(Localization.instance.Get("NEW_TASK_CAN_SUBMIT"));
                mConfirmAccept.onClick = OnCommitTask;

            }

        }
        else if (mCurSelectedTask.curState == taskState.TASK_STATE_CAN_ACCEPT)
        {
            // Not-yet-accepted states show a static reset text instead of the countdown, and
            // Update does not refresh it for them.
            this.taskDoneTimesLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_ONE_TIME", mAwardNumDaily));
            this.taskResetLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_RESET_TIME"));
            mTaskDetailType.text = MonoSingleton<NewTaskManager>.GetInstance().GetFinishType((NEW_TASK_FINISH_TYPE)wFinishType);
            mBtnAcept.GetComponent<UIBaseButton>().SetEnable(true, true);
            taskStateYesLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_ACCEPT"));
            mBtnAcept.gameObject.SetActive(true);
            mConfirmAccept.gameObject.SetActive(true);
            mCancelAccept.gameObject.SetActive(true);
            tomorrowRevBtn.gameObject.SetActive(false);
            
            mConfirmAccept.onClick = OnAcceptTask;
        }
        else if (mCurSelectedTask.curState == taskState.TASK_STATE_CANNOT_ACCEPT)
        {
            // The button stays visible but disabled, and onClick is not reassigned, so it keeps
            // whichever handler was last set.
            this.taskDoneTimesLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_ONE_TIME", mAwardNumDaily));
            this.taskResetLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_RESET_TIME"));
            mTaskDetailType.text = MonoSingleton<NewTaskManager>.GetInstance().GetFinishType((NEW_TASK_FINISH_TYPE)wFinishType);
            mBtnAcept.GetComponent<UIBaseButton>().SetEnable(false, false);
            taskStateNoLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_CANNOT_ACCEPT"));
            mBtnAcept.gameObject.SetActive(true);
            mConfirmAccept.gameObject.SetActive(true);
            mCancelAccept.gameObject.SetActive(true);
            tomorrowRevBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 距离刷新重置时间
    /// </summary>
    /// <returns>The delta time to refresh task.</returns>
    private string GetDeltaTimeToRefreshTask()
    {
        //先获取当前角色日常任务刷新时间
        DateTime dtStart = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the whole-number value by 10,000,000, the TimeSpan
        // ticks per second, so UITools.Now() is treated as seconds since 1970.
        long timeTricks = long.Parse(UITools.Now() + "0000000");
        TimeSpan toNow = new TimeSpan(timeTricks);
        // dtStart is the epoch moved to local time, so dateTimeSvr and the reset hour below are in
        // local time.
        DateTime dateTimeSvr = dtStart.Add(toNow);
        DateTime nextDay;
        // Daily reset is at 05:00: at 03:20 the target is 05:00 the same day, at 14:00 it is 05:00
        // the next day.
        if (dateTimeSvr.Hour >= 0 && dateTimeSvr.Hour < 5)
        {
            nextDay = new DateTime(dateTimeSvr.Year, dateTimeSvr.Month, dateTimeSvr.Day, 5, 0, 0);
        }
        else
        {
            DateTime dateTimeTomorrow = dateTimeSvr.AddDays(1);
            nextDay = new DateTime(dateTimeTomorrow.Year, dateTimeTomorrow.Month, dateTimeTomorrow.Day, 5, 0, 0);
        }
        //计算当前人物距离每日任务刷新时间
        ulong curSec = HeartBeat.Instance.CurrentServerSec;
        // Reset moment expressed as seconds since dtStart, compared against the heartbeat's server
        // seconds rather than the Now() value used above.
        ulong nextFreshSec = (ulong)((nextDay - dtStart).TotalSeconds);
        string time;
        if (nextFreshSec > curSec)
        {
            ulong dTime = nextFreshSec - curSec;
            // Example: dTime 3725 gives hh 1, mm floor(125/60)=2, ss 3725-120-3600=5, formatted
            // "01:02:05".
            int hh = Mathf.FloorToInt((float)dTime / 60f / 60f);
            int mm = Mathf.FloorToInt(((float)dTime - 3600f * hh) / 60f);
            int ss = Mathf.FloorToInt((float)dTime - 60f * mm - 3600f * hh);
            time = hh.ToString().PadLeft(2, '0') + ":" + mm.ToString().PadLeft(2, '0') + ":" + ss.ToString().PadLeft(2, '0');
        }
        else
        {
            // Once the reset moment is reached or passed the label shows zeros until the state
            // changes.
            time = "00:00:00";
        }

        return time;
    }

    void Update()
    {
        // Every frame for an unsubmitted task, the detail label is rebuilt with the time left
        // before the task expires.
        if (mCurSelectedTask != null)
        {
            if (mCurSelectedTask.curState == taskState.TASK_STATE_NOT_SUBMIT)
            {
                RefreshTaskEndTime();
            }
        }
        // Same three states that got the countdown in OnIntializeRepeat; the accept/cannot-accept
        // states keep their static reset text.
        if (mCurSelectedTask != null && (mCurSelectedTask.curState == taskState.TASK_STATE_GOT_SUCCEEDED
            || (mCurSelectedTask.curState == taskState.TASK_STATE_NOT_SUBMIT) || (mCurSelectedTask.curState == taskState.TASK_STATE_GOT_SUBMIT)))
        {
                    
            this.taskResetLabel.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_RESET_TIME_COUNTDOWN", GetDeltaTimeToRefreshTask()));
        }
    }
    /// <summary>
    /// 刷新任务结束时间
    /// </summary>
    private void RefreshTaskEndTime()
    {

        if (mCurSelectedTask == null)
        {
            return;
        }
        ulong curSec = HeartBeat.Instance.CurrentServerSec;
        ulong acceptTime = mCurSelectedTask.acceptTime;
        ulong lastTime;
        // Reads mCurSelectedTaskData directly; the caller only reaches here for a non-null task in
        // the not-submitted state.
        ulong countDown = mCurSelectedTaskData.dwCountDown;

        // Example: acceptTime 1000, countDown 600 and curSec 1300 give endTime 1600 and 300
        // seconds left, shown as "00:05:00".
        ulong endTime = acceptTime + countDown;
        mTaskDetailType.text = Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_TYPE_2"));
       
        // Non-goods tasks show only the type text with no time line.
        if (mCurSelectedTaskData.wFinishType == (int)NEW_TASK_FINISH_TYPE.NTFT_SUBMIT_GOODS)
        {
            // Strict comparison: when endTime equals curSec the else branch runs with lastTime 0,
            // which formats to the same zeros.
            if (endTime < curSec)
            {
                mTaskDetailType.text = mTaskDetailType.text + "\n" + "00:00:00";
            }
            else
            {
                mTaskDetailType.text = mTaskDetailType.text + "\n";
                lastTime = endTime - curSec;
                int hh = Mathf.FloorToInt((float)lastTime / 60f / 60f);
                int mm = Mathf.FloorToInt(((float)lastTime - 3600f * hh) / 60f);
                int ss = Mathf.FloorToInt((float)lastTime - 60f * mm - 3600f * hh);
                mTaskDetailType.text = mTaskDetailType.text + hh.ToString().PadLeft(2, '0') + ":" + mm.ToString().PadLeft(2, '0') + ":" + ss.ToString().PadLeft(2, '0');
            }

        }
        
    }
    protected override void OnDispose()
    {

    }

    /// <summary>
    /// 当界面可见时，刷新任务面板
    /// </summary>
    private void RefreshAcceptTaskPanelHandler()
    {
        // controlEnabled gates the redraw so a hidden panel does not rebuild its labels and reward
        // items.
        if (controlEnabled)
        {
            RefreshAcceptTaskPanel();
        }
    }

    private void RefreshAcceptTaskPanel()
    {
        // Looks the data up again by mCurTaskID; if nothing is found the method returns and the
        // labels keep the previous task's text.
        NewTaskData datData = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID((uint)MonoSingleton<NewTaskManager>.GetInstance().mCurTaskID);
        if (datData == null)
        {
            return;
        }
        mTaskName.text = StringHelper.BytesToString(datData.szTaskTitle);
        mTaskDesp.text = StringHelper.BytesToString(datData.szTaskDesc);
        string requirementStr = MonoSingleton<NewTaskManager>.GetInstance().GetRequirementStr(mCurSelectedTask);
        // Target text is always shown; a non-empty requirement string from the task manager is
        // appended on a new line.
        if (string.IsNullOrEmpty(requirementStr))
        {
            mTaskTarget.text = StringHelper.BytesToString(datData.szTaskDst);
        }
        else
        {
            mTaskTarget.text = StringHelper.BytesToString(datData.szTaskDst);
            mTaskTarget.text += "\n";
            mTaskTarget.text += requirementStr;
            
        }

        ListView<AwardData> taskAwardDataList = Singleton<TaskConfigDataManager>.GetInstance().GetTaskAwardsDataByID(mCurSelectedTask.taskID);

        BaseGoods[] mUITooltipItemList = BaseGoodsUtil.Transform(taskAwardDataList, false);
        // Only an empty, non-null array shows the text reward description; a null result goes to
        // the else branch and leaves the list cleared and empty.
        if (mUITooltipItemList != null && mUITooltipItemList.Length == 0)
        {
            mTaskAwardDesp.gameObject.SetActive(true);
            awardList.gameObject.SetActive(false);
            mTaskAwardDesp.text = UITools.TransformText(StringHelper.BytesToString(datData.szTaskAwardDesp));
        }
        else
        {
            mTaskAwardDesp.gameObject.SetActive(false);
            awardList.gameObject.SetActive(true);
            // Always frees child 0, so the loop ends only because FreePrefab removes the child
            // from awardList.
            while (awardList.childCount != 0)
            {
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(awardList.GetChild(0).gameObject);
            }
            if (mUITooltipItemList != null)
            {
                for (int i = 0; i < mUITooltipItemList.Length; i++)
                {
                    int probility = taskAwardDataList[i].probility;
                    // Item is parented under awardList using the pool ID registered in
                    // OnInitialize.
                    GameObject itemObj = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mCommonAwardItemPathID, awardList, true, true, true, true);
                    if (itemObj != null)
                    {
                        UIDragScrollView drogScrollView = itemObj.GetComponent<UIDragScrollView>();
                        if(drogScrollView!=null)
                        {
                            // Lets dragging an award item scroll the award list instead of being
                            // swallowed by the item.
                            drogScrollView.scrollView = awardList.GetComponent<UIScrollView>();
                        }
                        UICommAwardItem taskAwardItem = itemObj.GetComponent<UICommAwardItem>();
                        taskAwardItem.RefreshContentByBaseGood(mUITooltipItemList[i]);
                    }
                }
            }
            // Lays out the newly added items in the grid, then scrolls the list back to its start.
            awardList.GetComponent<UIGridExtended>().Reposition();
            awardList.GetComponent<UIScrollView>().ResetPosition(false);
        }
    }

    /// <summary>
    /// 接取任务
    /// </summary>
    /// <param name="go"></param>
    private void OnAcceptTask(GameObject go)
    {
        // Sends the accept request with the manager's current task ID and version, then closes the
        // family task view and reopens the NPC dialog.
        if (null != mConfirmAccept)
        {
            MonoSingleton<NewTaskManager>.GetInstance().RequestAcceptTask((uint)MonoSingleton<NewTaskManager>.GetInstance().mCurTaskID, (uint)MonoSingleton<NewTaskManager>.GetInstance().mCurTaskVersion);
            //关闭整个模块到已接取任务列表界面
            MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.UIFamilyTask);
            //打开npc对话界面
            MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl.controlEnabled = true;
            // The cast requires familyTaskNPCControl to be a UIFamilyNPCTaskControl, otherwise it
            // throws InvalidCastException.
            UIFamilyNPCTaskControl control = (UIFamilyNPCTaskControl)(MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl);
            control.ResetShow();
        }

    }

    /// <summary>
    /// 提交任务 -> 放入道具
    /// </summary>
    /// <param name="go"></param>
    private void OnPutOnGoods(GameObject go)
    {
        // Hands over to the item-submit control: enables it, hides this panel and the main family
        // control, then asks FamilyManager for the list of task items to choose from.
        MonoSingleton<UIFamilyManager>.GetInstance().myFamilySubmitTaskControl.controlEnabled = true;
        this.controlEnabled = false;
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
        Singleton<FamilyManager>.GetInstance().RequestTaskItemInfoList();

    }

    /// <summary>
    /// 完成可接受任务并提交->放入道具
    /// </summary>
    /// <param name="go"></param>
    private void OnFinishTaskAndPutOnGoods(GameObject go)
    {
        // Commits the task and hides this panel without opening any other control.
        MonoSingleton<NewTaskManager>.GetInstance().RequestCommitTask(mCurSelectedTask.taskID, mCurSelectedTask.taskVersion);
        this.controlEnabled = false;
    }

    /// <summary>
    /// 提交任务
    /// </summary>
    /// <param name="go"></param>
    private void OnCommitTask(GameObject go)
    {

        // Commits the selected task's ID and version, hides this panel, then reopens and resets
        // the NPC dialog.
        MonoSingleton<NewTaskManager>.GetInstance().RequestCommitTask(mCurSelectedTask.taskID, mCurSelectedTask.taskVersion);
        this.controlEnabled = false;
        //打开npc对话界面
        MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl.controlEnabled = true;
        UIFamilyNPCTaskControl control = (UIFamilyNPCTaskControl)(MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl);
        control.ResetShow();
    }

    /// <summary>
    /// 不接受任务，关闭界面
    /// </summary>
    /// <param name="go"></param>
    private void OnCancelTask(GameObject go)
    {
        // Sends no request; only returns from the family task view to the NPC dialog.
        if (null != mCancelAccept)
        {
            //关闭整个模块到已接取任务列表界面
            MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.UIFamilyTask);
            //打开npc对话界面
            MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl.controlEnabled = true;
            UIFamilyNPCTaskControl control = (UIFamilyNPCTaskControl)(MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl);
            control.ResetShow();
        }
    }
}
