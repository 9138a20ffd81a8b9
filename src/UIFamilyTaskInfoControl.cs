/*
 * Runs a family task panel made of a task list grouped by task type and a detail pane for one
 * selected task. OnInitialize registers pooled row and reward prefabs and subscribes to three
 * NewTaskManager events, and OnDispose removes them. Task-list changes and reopening rebuild the
 * whole list through RefreshTaskInfoPanelHandler, progress changes redraw only the details, and a
 * finished give-up reselects the collection's first task. Rebuilding the list, clicking a row and
 * ResetTaskSelect each store a task in mCurSelectTask and mCurSelectTaskData, then call
 * RefreshTaskContent, which runs SwitchTaskState before it fills labels, statuses and goods.
 * Update then ticks the two countdown labels from server time, using the status countdown cached
 * by RefreshTaskContent.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;


/// <summary>
/// The refresh paths read the Inspector-assigned transforms and labels below without null checks.
/// Only the all-task, back and give-up buttons are checked before they are wired.
/// </summary>
public class UIFamilyTaskInfoControl : UIBaseControl
{
    /// <summary>
    /// Parent of every list row. It carries the UIGridExtended and UIScrollView that OnInitialize
    /// fetches.
    /// </summary>
    public Transform taskList;
    public Transform taskInfoDetails;
    public Transform taskGiveItem;
    public Transform taskAwardItem;
    /// <summary>
    /// Parent of the pooled status rows that RefreshTaskContent rebuilds for the selected task.
    /// </summary>
    public Transform taskStatusList;
    UIScrollView mScrollView;

    /// <summary>
    /// OnInitialize registers each prefab path with UIResourcesPool once. The int beside it keeps
    /// the returned ID, which GetPrefabInstance needs later.
    /// </summary>
    private string mtaskInfoItemPath = "UIPrefabs/Family/FamilyTaskListItem";
    int mtaskInfoPrefabID;

    private string mtaskInfoRootItemPath = "UIPrefabs/Family/FamilyTaskListRootItem";
    int mtaskInfoRootItemPrefabID;

    private string mtaskInfoChildrenItemPath = "UIPrefabs/Family/FamilyTaskListChildrenItem";
    int mtaskInfoChildrenItemPrefabID;


    string mCommonAwardItemPath = "UIPrefabs/Task/TaskAwardItem";
    int mCommonAwardItemPathID;

    string mTaskstatusItemPath = "UIPrefabs/Status/StatusItem";
    int mTaskstatusItemID;


    private uint mtaskID = 1;
    public GameObject mMainPanel;
    public GameObject mNoTask;

    public UILabel mTaskName;
    public UILabel mTaskTarget;
    public UILabel mTaskRealTarget;
    public UILabel mTaskDesp;
    public UILabel mCountDownTime;

    public UILabel mStatusCountDownTime;

    public UIEventListener mBtnAll;
    public UIEventListener mBtnMainLine;
    public UIEventListener mBtnFamily;
    public UIEventListener mBtnMaster;
    public UIEventListener mBtnGiveUpTask;

    /// <summary>
    /// Holds the same UIScrollView as mScrollView. Each child row's UIDragScrollView gets this one,
    /// so dragging a row scrolls the list.
    /// </summary>
    private UIScrollView mScollView;
    /// <summary>
    /// Selected task and its config record. Every selection path sets both together, and the detail
    /// and timer code reads both.
    /// </summary>
    private Task mCurSelectTask;
    private PkgCS.NewTaskData mCurSelectTaskData;
    public UIEventListener mBackBtn;
    /// <summary>
    /// Seconds added to the task's acceptTime to get the status end time. Only RefreshTaskContent
    /// sets it, from the first status entry.
    /// </summary>
    private ulong mStatusCountDownTimeValue;

    public UILabel mTaskAwardDesp;

    public UILabel mStatusCountDownOver;
    public UILabel mDespCOuntDownOver;
    public UILabel mCannotAccept;

    public UITable mTaskInfoDetailTable;

    public GameObject taskGoodsObj;
    public GameObject taskStatusObj;


	BaseGoods m_showAwardItem;
	public UILabel m_showFallItem;
    public GameObject m_timeIconObj;
    public GameObject m_statusTimeIconObj;

	protected override void OnPreInitialize()
	{
	}

    protected override void OnInitialize()
    {
        mScrollView = taskList.GetComponent<UIScrollView>();

        // After each list Reposition the grid raises CompleteEvent, and GridRepositionComplete
        // then resets the scroll position.
        taskList.GetComponent<UIGridExtended>().CompleteEvent += GridRepositionComplete;

        mtaskInfoPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mtaskInfoItemPath);
        mtaskInfoRootItemPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mtaskInfoRootItemPath);
        mtaskInfoChildrenItemPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mtaskInfoChildrenItemPath);

        mCommonAwardItemPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mCommonAwardItemPath);

        mTaskstatusItemID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mTaskstatusItemPath);


        // The manager is a singleton that outlives this control. OnDispose must remove these same
        // three handlers, or the events would keep calling into a disposed panel.
        MonoSingleton<NewTaskManager>.GetInstance().TaskChangeEvent += RefreshTaskInfoPanelHandler;
        MonoSingleton<NewTaskManager>.GetInstance().TaskProcessChangeEvent += RefreshTaskContent;
        MonoSingleton<NewTaskManager>.GetInstance().TaskGiveUpEndEvent += ResetTaskSelect;

        if (mBtnAll != null)
        {
            mBtnAll.onClick = AllTaskHandler;
            mBtnMainLine.onClick = MainLineTaskHandler;
            mBtnFamily.onClick = FamilyTaskHandler;
            mBtnMaster.onClick = MasterTaskHandler;
        }

        if (mBackBtn != null)
        {
            mBackBtn.onClick = BackToMainScene;
        }

        if (mBtnAll != null)
        {
            mBtnAll.GetComponent<UIBaseButton>().SetEnable(false, true);
        }

        if (mBtnGiveUpTask != null)
        {
            mBtnGiveUpTask.onClick = GiveUpTask;
        }

        // The family tab gets the opposite SetEnable argument pair from the other tabs, which
        // marks it as the current tab.
        mBtnMainLine.GetComponent<UIBaseButton>().SetEnable(false, true);
        mBtnFamily.GetComponent<UIBaseButton>().SetEnable(true, false);
        mBtnMaster.GetComponent<UIBaseButton>().SetEnable(false, true);

        mScollView = taskList.GetComponent<UIScrollView>();
    }
    /// <summary>
    /// Tapping the all, main-line or master tab only shows a "not open" tip for 1.5 seconds. The
    /// family handler below does nothing.
    /// </summary>
    void AllTaskHandler(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("TASK_SYSTEM_NOT_OPEN"), null, 1.5f);
    }
    void MainLineTaskHandler(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("TASK_SYSTEM_NOT_OPEN"), null, 1.5f);
    }
    void FamilyTaskHandler(GameObject go)
    {
    }
    void MasterTaskHandler(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("TASK_SYSTEM_NOT_OPEN"), null, 1.5f);
    }

    void BackToMainScene(GameObject go)
    {
        if (mBackBtn)
        {
            // Hands control back by turning this tab's control off and re-enabling the family main
            // control.
            MonoSingleton<UIFamilyManager>.GetInstance().familyTaskInfoTabControl.controlEnabled = false;
            MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(true);
        }
    }

    void GiveUpTask(GameObject go)
    {
        if (mCurSelectTask != null)
        {
            // The request sends the task version as well as the ID. The panel redraws later,
            // through TaskGiveUpEndEvent and TaskChangeEvent, not here.
            MonoSingleton<NewTaskManager>.GetInstance().RequestGiveUpTask(mCurSelectTask.taskID, mCurSelectTask.taskVersion);
        }
    }



    protected override void OnIntializeRepeat()
    {

        // Each time the control is shown again, the list is rebuilt from the manager's current
        // data.
        RefreshTaskInfoPanelHandler();


    }

    protected override void OnDispose()
    {
        MonoSingleton<NewTaskManager>.GetInstance().TaskChangeEvent -= RefreshTaskInfoPanelHandler;
        MonoSingleton<NewTaskManager>.GetInstance().TaskProcessChangeEvent -= RefreshTaskContent;
        MonoSingleton<NewTaskManager>.GetInstance().TaskGiveUpEndEvent -= ResetTaskSelect;
    }

    void RefreshTaskInfoPanelHandler()
    {
        // Unity's overloaded null check catches a destroyed component, because the event can still
        // fire after destruction. Disabled controls skip the rebuild.
        if (this != null && controlEnabled)
        {
            // With no tasks, only the empty-state object shows and the list is left as it was.
            if (MonoSingleton<NewTaskManager>.GetInstance().GetTaskListCount() == 0)
            {
                mMainPanel.SetActive(false);
                mNoTask.SetActive(true);
            }
            else
            {
                mMainPanel.SetActive(true);
                mNoTask.SetActive(false);
                RefreshTaskInfoPanel();
            }
        }

    }

    /// <summary>
    /// reset the first to be selected default.
    /// </summary>
    public void ResetTaskSelect()
    {
        // Picks index 0 of the whole collection, which may not be the first row shown in the list.
        // The row highlights are not changed here.
        mCurSelectTask = MonoSingleton<NewTaskManager>.GetInstance().GetTaskCollection().GetTaskByIndex(0);
        if (mCurSelectTask != null)
        {
            mCurSelectTaskData = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(mCurSelectTask.taskID);
            RefreshTaskContent();
        }
    }

    /// <summary>
    /// Compares two tasks by state.
    /// </summary>
    static int CompareByTaskState(Task x, Task y)
    {
        // Sorts by descending curState: a higher state returns -1 and so comes first.
        if (x.curState > y.curState)
        {
            return -1;
        }
        else if (x.curState == y.curState)
        {
            return 0;
        }

        return 1;
    }


    /// <summary>
    /// 交换分组中的两个任务 (entries i and j of the list)
    /// </summary>
    void Swap(ListView<Task> list, int i, int j)
    {
        Task temp = list[i];
        list[i] = list[j];
        list[j] = temp;
    }


    /// <summary>
    /// 按照状态从小到排序
    /// </summary>
    void BubbleSort(ListView<Task> a)
    {
        // Bubble sort by ascending curState that records the last swap position, so each pass
        // stops where the list is already sorted. Example with states [3,1,2]: the first pass
        // swaps twice to give [1,2,3] and sets length to 2; the second pass makes no swap, so
        // length becomes 0 and the loop ends. Equal states are never swapped.
        int i, j;
        int length = a.Count;
        while (length > 0)
        {
            j = length;
            length = 0;
            for (i = 1; i < j; i++)
            {
                if (a[i - 1].curState > a[i].curState)
                {
                    Swap(a, i - 1, i); length = i;
                }
            }
        }
    }

    /// <summary>
    /// Refreshs the task info panel.
    /// </summary>
    void RefreshTaskInfoPanel(uint id = 1, bool isOpen = true)
    {
        // Always frees child 0, so the loop ends only once FreePrefab has taken every child off
        // taskList.
        while (taskList.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(taskList.GetChild(0).gameObject);
        }

        TaskCollection taskCollection = MonoSingleton<NewTaskManager>.GetInstance().GetTaskCollection();

        bool first = true;


        // Walks the integer values from 0 up to the enum's name count minus one, exclusive. With
        // six names, for example, values 0 to 4 are visited.
        int typenum = System.Enum.GetNames(typeof(taskType)).Length - 1;
        for (taskType i = 0; i < (taskType)typenum; ++i)
        {
            if (i == taskType.TASK_TYPE_OTHER || i == taskType.TASK_TYPE_INVALID)
            {
                continue;
            }

            // One root header row per task type is created before that type's task rows, so
            // headers and tasks alternate in the grid order.
            GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mtaskInfoRootItemPrefabID, taskList, true, true, true).gameObject;

            UIFamilyTaskInfoRootItem taskRootItem = go.GetComponent<UIFamilyTaskInfoRootItem>();
            taskRootItem.id = (uint)i;
            taskRootItem.Init();
            // The open and close callbacks each rebuild the whole list. Each root's isOpen decides
            // whether its tasks are listed.
            taskRootItem.OpenTaskListBtnDelegate = OpenTaskListBtnClick;
            taskRootItem.CloseTaskListBtnDelegate = CloseTaskListBtnClick;

            taskRootItem.RefreshItem(Task.GetTaskTypeNameStatic(i));


            // if the root item is open ,find
            // the child item
            if (taskRootItem.isOpen)
            {
                // Only an open root lists its tasks. A type with no list still keeps its header
                // row.
                childItemTaskList = taskCollection.GetTaskListByType(i);
                if (childItemTaskList == null)
                {
                    continue;
                }


                // 按照状态排序
                BubbleSort(childItemTaskList);

                // The list returned by the collection is sorted in place before it is walked. The
                // list order is therefore lowest curState first.
                for (int j = 0; j < childItemTaskList.Count; ++j)
                {
                    // 支线任务和系列任务 只显示已开启的任务
                    if (i == taskType.TASK_TYPE_PART || i == taskType.TASK_TYPE_LINE)
                    {
                        if (childItemTaskList[j].curState != taskState.TASK_STATE_NOT_SUBMIT)
                        {
                            continue;
                        }
                    }
                    else if ((childItemTaskList[j].curState == taskState.TASK_STATE_GOT_SUBMIT && childItemTaskList[j].finishTimes >= Singleton<TaskConfigDataManager>.GetInstance().MaxFinishTimes(childItemTaskList[j].taskID)) || childItemTaskList[j].curState == taskState.TASK_STATE_CANNOT_ACCEPT)
                    {
                        // Other task types hide a submitted task that has reached its configured
                        // MaxFinishTimes, and any task that cannot be accepted.
                        continue;
                    }
                    else
                    {
                        // A task is also hidden when GetSameGroupTask returns another task for its
                        // config.
                        if (MonoSingleton<NewTaskManager>.GetInstance().GetSameGroupTask(Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(childItemTaskList[j].taskID)) != null)
                        {
                            continue;
                        }
                    }

                    GameObject taskItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mtaskInfoChildrenItemPrefabID, taskList, true, true, true).gameObject;
                    UIFamilyTaskInfoItem taskInfoItem = taskItem.GetComponent<UIFamilyTaskInfoItem>();

                    // Every row shares ItemSelectChange, which finds the clicked row through the
                    // GameObject it is passed.
                    UIEventListener.Get(taskItem).onClick = ItemSelectChange;
                    // the first to be selected
                    if (first)
                    {
                        // The first row that passes the filters becomes the selection on every
                        // rebuild. If no row passes, mCurSelectTask keeps its earlier value.
                        first = false;
                        taskInfoItem.selected = true;
                        // Fetches the manager's task by both ID and version instead of using the
                        // list entry directly.
                        mCurSelectTask = MonoSingleton<NewTaskManager>.GetInstance().GetTaskInfoByTaskID(childItemTaskList[j].taskID, childItemTaskList[j].taskVersion);
                        if (mCurSelectTask != null)
                        {
                            mCurSelectTaskData = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(mCurSelectTask.taskID);
                        }

                        RefreshTaskContent();
                    }
                    else
                    {
                        taskInfoItem.selected = false;
                    }

                    taskInfoItem.RefreshContent(childItemTaskList[j]);

                    // Dragging a row scrolls the list.
                    taskItem.GetComponent<UIDragScrollView>().scrollView = mScollView;
                }

            }
        }

        // The Reposition raises CompleteEvent, so GridRepositionComplete runs after the new rows
        // are laid out.
        taskList.GetComponent<UIGridExtended>().Reposition();

    }


    void OpenTaskListBtnClick(uint id)
    {
        ssLogger.Log("这里有日志啊    ");
        // The id and open flag are passed on, but the rebuild reads each root's own isOpen state.
        RefreshTaskInfoPanel(id, true);
    }

    void CloseTaskListBtnClick(uint id)
    {
        ssLogger.Log("这里有日志");
        RefreshTaskInfoPanel(id, false);
    }



    /// <summary>
    /// Items the select change.
    /// </summary>
    void ItemSelectChange(GameObject go)
    {
        // Root header rows have no UIFamilyTaskInfoItem and are skipped. Among the task rows, only
        // the clicked one ends up selected.
        Transform parent = go.transform.parent;
        for (int i = 0; i < parent.GetChildCount(); ++i)
        {
            UIFamilyTaskInfoItem infoItem = parent.GetChild(i).GetComponent<UIFamilyTaskInfoItem>();
            if (infoItem != null && parent.GetChild(i) != null)
            {
                if (parent.GetChild(i).gameObject != go)
                {
                    infoItem.selected = false;
                }
                else
                {
                    infoItem.selected = true;
                }
                infoItem.SetSelectedState();
            }
        }

        // The new selection comes from the task already bound to the clicked row.
        mCurSelectTask = go.GetComponent<UIFamilyTaskInfoItem>().task;
        if (mCurSelectTask != null)
        {
            mCurSelectTaskData = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(mCurSelectTask.taskID);
        }

        RefreshTaskContent();

    }
    /// <summary>
    /// Refreshs the task content.
    /// </summary>
    void RefreshTaskContent()
    {
        // Unity's destroyed-object check, because TaskProcessChangeEvent can fire after the panel
        // is destroyed.
        if (this == null)
        {
            return;
        }

        if (mCurSelectTask == null)
        {
            return;
        }

        // SwitchTaskState runs first, so target labels, buttons and timer visibility match the
        // state before the rest of the pane is filled.
        SwitchTaskState(mCurSelectTask.curState);

        // Builds a title such as "[TypeName]   Title" from the task type name and the config title
        // bytes.
        mTaskName.text = "[" + mCurSelectTask.GetTaskTypeName() + "]   " + StringHelper.BytesToString(mCurSelectTaskData.szTaskTitle);


        // A zero daily limit shows the plain description. Otherwise the localized done/max line
        // for today is appended after a blank line.
        uint maxFinishTimes = mCurSelectTaskData.dwMaxDailyFinishCnt;
        uint finishTimes = mCurSelectTask.finishTimes;
        if (maxFinishTimes == 0)
        {
            mTaskDesp.text = StringHelper.BytesToString(mCurSelectTaskData.szTaskDesc);
        }
        else
        {
            mTaskDesp.text = StringHelper.BytesToString(mCurSelectTaskData.szTaskDesc) + "\n\n" + Localization.instance.Get(Localization.instance.Get("FAMILY_TASK_EVERYDAY_HAVE_DONE_TIME", finishTimes, maxFinishTimes));
        }

        ListView<PkgCS.NewTaskStatusData> statusList = Singleton<TaskConfigDataManager>.GetInstance().GetStatusListByTaskID(mCurSelectTask.taskID);

        // Always frees child 0, so the loop ends only once FreePrefab has taken every status row
        // off taskStatusList.
        while (taskStatusList.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(taskStatusList.GetChild(0).gameObject);
        }

        if (statusList != null)
        {
            for (int i = 0; i < statusList.Count; ++i)
            {
                GameObject prefabInstance = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mTaskstatusItemID, taskStatusList, true, true, true);

                if (prefabInstance != null)
                {
                    UITaskStatus status = prefabInstance.GetComponent<UITaskStatus>();
                    status.RefreshStatus(StringHelper.BytesToString(statusList[i].szIcon), UITools.TransformText(StringHelper.BytesToString(statusList[i].szDesc)));
                }
            }


        }


        taskStatusList.GetComponent<UIGridExtended>().Reposition();


        // Only the first status supplies the status countdown. When there is none, the previous
        // value stays in place.
        if (statusList != null && statusList.Count > 0 && statusList[0] != null)
        {
            mStatusCountDownTimeValue = statusList[0].dwCountDown;

        }

        // Only a non-null, empty status list hides the status block. A null list leaves it shown.
        if (statusList != null && statusList.Count == 0)
        {
            taskStatusObj.SetActive(false);
        }
        else
        {
            taskStatusObj.SetActive(true);
        }


        // 填充奖励物品（接收任务，需要准备的物品）

        ListView<AwardData> rewardGoodList = Singleton<TaskConfigDataManager>.GetInstance().GetTaskGoodsDataByID(mCurSelectTask.taskID);

        // Converts the config entries of goods needed for the task into BaseGoods for the shared
        // award-item prefab.
        BaseGoods[] goods = BaseGoodsUtil.Transform(rewardGoodList);

        while (taskGiveItem.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(taskGiveItem.GetChild(0).gameObject);
        }

        if (goods != null)
        {
            for (int j = 0; j < goods.Length; ++j)
            {

                GameObject goodItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mCommonAwardItemPathID, taskGiveItem, true, true, true);


                if (goodItem != null)
                {
                    UICommAwardItem item = goodItem.GetComponent<UICommAwardItem>();
                    item.RefreshContentByBaseGood(goods[j]);
                }
            }

            // The goods block is shown or hidden only when the conversion returned an array.
            if (goods.Length == 0)
            {
                taskGoodsObj.SetActive(false);
            }
            else
            {
                taskGoodsObj.SetActive(true);
            }
        }

        taskGiveItem.GetComponent<UIGridExtended>().Reposition();


        // 完成之后的奖励（任务完成，奖励的物品）

        ListView<AwardData> awardGoodList = Singleton<TaskConfigDataManager>.GetInstance().GetTaskAwardsDataByID(mCurSelectTask.taskID);

        goods = BaseGoodsUtil.Transform(awardGoodList);

        // An empty award array swaps the item grid for the text award description from config. A
        // null array keeps the grid, with its old rows freed.
        if (goods != null && goods.Length == 0)
        {
            mTaskAwardDesp.gameObject.SetActive(true);
            taskAwardItem.gameObject.SetActive(false);
            mTaskAwardDesp.text = UITools.TransformText(StringHelper.BytesToString(mCurSelectTaskData.szTaskAwardDesp));
        }
        else
        {
            mTaskAwardDesp.gameObject.SetActive(false);
            taskAwardItem.gameObject.SetActive(true);
            while (taskAwardItem.childCount != 0)
            {
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(taskAwardItem.GetChild(0).gameObject);
            }

            if (goods != null)
            {
                for (int j = 0; j < goods.Length; ++j)
                {

                    GameObject goodItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mCommonAwardItemPathID, taskAwardItem, true, true, true);

                    if (goodItem != null)
                    {
                        UICommAwardItem item = goodItem.GetComponent<UICommAwardItem>();

                        item.RefreshContentByBaseGood(goods[j]);
                    }
                }

            }

            taskAwardItem.GetComponent<UITable>().Reposition();
        }

        // Pulls the detail scroll view back inside its bounds, because the pane's content height
        // changes with each task.
        mTaskInfoDetailTable.GetComponent<UIScrollView>().RestrictWithinBounds();

        mTaskInfoDetailTable.Reposition();





    }


	// 切换任务状态
	void SwitchTaskState(taskState state)
	{
		// Copies the config into a local so the checks below stay consistent within one call.
		PkgCS.NewTaskData currentTaskData = mCurSelectTaskData;

		// The drop list is rebuilt from scratch for each selected task.
		m_dropList.Clear();
		// Each status ID gives a status record with two show-award slots.
		for (int i = 0; i < mCurSelectTask.statusNum; ++i)
		{
			for (int j = 0; j < 2; ++j)
			{
				PkgCS.NewTaskStatusData statusData = Singleton<TaskConfigDataManager>.GetInstance().GetStatuDataByStatuID(mCurSelectTask.statusID[i]);
				// A missing status record, or a slot with ID 0, adds no entry.
				if (statusData == null || statusData.astShowAward[j].dwId == 0)
				{
					continue;
				}

				// m_tempDropInfo is a field reused across slots, so curNum and name keep earlier
				// values when they are not set. Adding the struct stores a copy.
				m_tempDropInfo.type = statusData.astShowAward[j].wType;
				m_tempDropInfo.id = statusData.astShowAward[j].dwId;
				m_tempDropInfo.param = statusData.astShowAward[j].dwPara;

				if (currentTaskData != null && statusData != null)
				{
					BaseGoods dropGoods = BaseGoodsUtil.CreateBaseGoods((PkgCS.GoodsType)statusData.astShowAward[j].wType, statusData.astShowAward[j].dwId, 1);
					// Type 3 counts backpack ITEM stock, and every other type counts EQUIPMENT
					// stock.
					if (statusData.astShowAward[j].wType == 3)
					{
						m_tempDropInfo.curNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(statusData.astShowAward[j].dwId, BaseGoods.GoodsType.ITEM);
						if (dropGoods != null)
						{
							m_tempDropInfo.name = dropGoods.name;
						}
					}
					else
					{
						m_tempDropInfo.curNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(statusData.astShowAward[j].dwId, BaseGoods.GoodsType.EQUIPMENT);
						if (dropGoods != null)
						{
							m_tempDropInfo.name = dropGoods.name;
						}
					}
				}

				// An equal entry is added only once.
				if (!m_dropList.Contains(m_tempDropInfo))
				{
					m_dropList.Add(m_tempDropInfo);
				}
			}
		}

		// The drop line starts hidden. Only states whose requirement string is empty can show it
		// again.
		m_showFallItem.gameObject.SetActive(false);

		string requirementStr;
		switch (state)
		{
		// 任务开启状态
		case taskState.TASK_STATE_NOT_SUBMIT:
			// The give-up button appears only when the config's bCanAbort is 1.
			if (currentTaskData != null && currentTaskData.bCanAbort == 1)
			{
				mBtnGiveUpTask.gameObject.SetActive(true);
			}
			else
			{
				mBtnGiveUpTask.gameObject.SetActive(false);
			}

			mCannotAccept.gameObject.SetActive(false);

			// The same pattern is repeated for NOT_SUBMIT, CAN_ACCEPT and CANNOT_ACCEPT. An empty
			// requirement string shows the config target plus the drop line. A non-empty one shows
			// the target with the requirement underneath and hides the drop line.
			requirementStr = MonoSingleton<NewTaskManager>.GetInstance().GetRequirementStr(mCurSelectTask);
			if (string.IsNullOrEmpty(requirementStr))
			{
				if (m_dropList.Count != 0)
				{
					string dropStr = string.Empty;
					m_showFallItem.text = string.Empty;
					for (int k = 0; k < m_dropList.Count; ++k)
					{
						// Each entry becomes the name then the backpack count, each wrapped in an
						// NGUI colour tag closed by [-].
						dropStr += "[DD5D04]" + m_dropList[k].name + "[-]" + "   " + "[220D00]" + m_dropList[k].curNum + "[-]" + "  ";
					}
					m_showFallItem.text = dropStr;
					m_showFallItem.gameObject.SetActive(true);
				}
				else
				{
					m_showFallItem.gameObject.SetActive(false);
				}

				if (mTaskTarget != null && currentTaskData != null)
				{
					mTaskTarget.text = StringHelper.BytesToString(currentTaskData.szTaskDst);
					mTaskRealTarget.text = string.Empty;
				}
			}
			else
			{
				if (currentTaskData != null)
				{
					mTaskTarget.text = StringHelper.BytesToString(currentTaskData.szTaskDst);
				}
				mTaskRealTarget.text = requirementStr;
				m_showFallItem.gameObject.SetActive(false);
			}

            // In this state both countdowns are visible. Update keeps them ticking for finish
            // types 1 and 3.
            SetStatusTimeShowOrHide(true);
			SetTimeShowOrHide(true);
            mStatusCountDownOver.gameObject.SetActive(false);
            mDespCOuntDownOver.gameObject.SetActive(false);
			break;

        case taskState.TASK_STATE_LIMITED:
            if (currentTaskData != null && currentTaskData.bCanAbort == 1)
            {
                mBtnGiveUpTask.gameObject.SetActive(true);
            }
            else
            {
                mBtnGiveUpTask.gameObject.SetActive(false);
            }


            mCannotAccept.gameObject.SetActive(false);

            // LIMITED replaces the target with a localized failure text and shows the "over"
            // labels instead of the timers.
            string str = Localization.instance.Get("NEW_TASK_FAILURE_TARGET");

            mTaskTarget.text = str;
            mTaskRealTarget.text = string.Empty;

            SetStatusTimeShowOrHide(false);
            SetTimeShowOrHide(false);
            mStatusCountDownOver.gameObject.SetActive(true);
            mDespCOuntDownOver.gameObject.SetActive(true);
            break;

		// 任务开放状态
		case taskState.TASK_STATE_CAN_ACCEPT:
			// A task that can be accepted never offers give-up, and its timers stay hidden.
			mBtnGiveUpTask.gameObject.SetActive(false);
			mCannotAccept.gameObject.SetActive(false);

			requirementStr = MonoSingleton<NewTaskManager>.GetInstance().GetRequirementStr(mCurSelectTask);
			if (string.IsNullOrEmpty(requirementStr))
			{
				if (m_dropList.Count != 0)
				{
					string dropStr = string.Empty;
					m_showFallItem.text = string.Empty;
					for (int k = 0; k < m_dropList.Count; ++k)
					{
						dropStr += "[DD5D04]" + m_dropList[k].name + "[-]" + "   " + "[220D00]" + m_dropList[k].curNum + "[-]" + "  ";
					}
					m_showFallItem.text = dropStr;
					m_showFallItem.gameObject.SetActive(true);
				}
				else
				{
					m_showFallItem.gameObject.SetActive(false);
				}

				if (currentTaskData != null)
				{
					mTaskTarget.text = StringHelper.BytesToString(currentTaskData.szTaskDst);
				}

				mTaskRealTarget.text = string.Empty;
			}
			else
			{
				if (currentTaskData != null)
				{
					mTaskTarget.text = StringHelper.BytesToString(currentTaskData.szTaskDst);
				}
				mTaskRealTarget.text = requirementStr;
				m_showFallItem.gameObject.SetActive(false);
			}

			SetStatusTimeShowOrHide(false);
			SetTimeShowOrHide(false);
			mStatusCountDownOver.gameObject.SetActive(false);
			mDespCOuntDownOver.gameObject.SetActive(false);
			break;

            // 任务成功状态
            case taskState.TASK_STATE_GOT_SUCCEEDED:
            if (currentTaskData != null && currentTaskData.bCanAbort == 1)
            {
                mBtnGiveUpTask.gameObject.SetActive(true);
            }
            else
            {
                mBtnGiveUpTask.gameObject.SetActive(false);
            }



            mCannotAccept.gameObject.SetActive(false);
            string resultStr = Localization.instance.Get("NEW_TASK_CAN_BE_DONE_TARGET");
            mTaskTarget.text = resultStr;

            mTaskRealTarget.text = string.Empty;

            SetStatusTimeShowOrHide(false);
            SetTimeShowOrHide(false);
            mStatusCountDownOver.gameObject.SetActive(true);
            mDespCOuntDownOver.gameObject.SetActive(true);
            break;

		// 不可接任务
		case taskState.TASK_STATE_CANNOT_ACCEPT:
			// CANNOT_ACCEPT shows the cannot-accept label while its countdowns stay visible.
			mBtnGiveUpTask.gameObject.SetActive(false);
			mCannotAccept.gameObject.SetActive(true);

			requirementStr = MonoSingleton<NewTaskManager>.GetInstance().GetRequirementStr(mCurSelectTask);
			if (string.IsNullOrEmpty(requirementStr))
			{
				if (m_dropList.Count != 0)
				{
					string dropStr = string.Empty;
					m_showFallItem.text = string.Empty;
					for (int k = 0; k < m_dropList.Count; ++k)
					{
						dropStr += "[DD5D04]" + m_dropList[k].name + "[-]" + "   " + "[220D00]" + m_dropList[k].curNum + "[-]" + "  ";
					}
					m_showFallItem.text = dropStr;
					m_showFallItem.gameObject.SetActive(true);
				}
				else
				{
					m_showFallItem.gameObject.SetActive(false);
				}

				if (currentTaskData != null)
				{
					mTaskTarget.text = StringHelper.BytesToString(currentTaskData.szTaskDst);
				}

				mTaskRealTarget.text = string.Empty;
			}
			else
			{
				if (currentTaskData != null)
				{
					mTaskTarget.text = StringHelper.BytesToString(currentTaskData.szTaskDst);
				}
				mTaskRealTarget.text = requirementStr;
				m_showFallItem.gameObject.SetActive(false);
			}

			SetStatusTimeShowOrHide(true);
			SetTimeShowOrHide(true);
			mStatusCountDownOver.gameObject.SetActive(false);
			mDespCOuntDownOver.gameObject.SetActive(false);
			break;

		default:
			break;
		}

		// After the state-specific choices, finish type 2 or a zero countdown hides both timers.
		if (currentTaskData != null && currentTaskData.wFinishType == 2 || currentTaskData.dwCountDown == 0)
		{
			SetTimeShowOrHide(false);
			SetStatusTimeShowOrHide(false);
		}
	}

	void GridRepositionComplete()
	{
		// Snaps the list scroll view back to its start after every grid layout.
		mScrollView.ResetPosition(false);
	}

	void Update()
	{
		// Runs every frame, but only refreshes the timers while enabled and with a selection and
		// its data.
		if (this.controlEnabled)
		{
			if (this.mCurSelectTask != null && this.mCurSelectTaskData != null)
			{
				if (MonoSingleton<NewTaskManager>.GetInstance().GetTaskListCount() != 0)
				{
					// Finish types 1 and 3 tick only while the task is NOT_SUBMIT. All other cases
					// keep the labels SwitchTaskState left.
					if (this.mCurSelectTaskData.wFinishType == 1 || this.mCurSelectTaskData.wFinishType == 3)
					{
						if (this.mCurSelectTask.curState == taskState.TASK_STATE_NOT_SUBMIT)
						{
							this.RefreshTaskEndTime();
						}
					}
				}
			}
		}

	}


	/// <summary>
	/// Refreshs the task end time.
	/// </summary>
	void RefreshTaskEndTime()
	{
		if (mCurSelectTask == null)
		{
			return;
		}

		// Server seconds from HeartBeat, in the same time base as acceptTime.
		ulong c_time = HeartBeat.Instance.CurrentServerSec; // current time
		ulong rest;

		ulong deline = mCurSelectTaskData.dwCountDown;

		// The deadline is the accept time plus the config countdown. For example, accepting at
		// 1000 with a 3600-second countdown gives an end time of 4600.
		ulong endTime = (ulong)mCurSelectTask.acceptTime + (ulong)deline;
		// This test is strict: when the end time equals the current time, rest is 0 and the label
		// stays visible showing 00:00:00.
		if (endTime < c_time)
		{
			mCountDownTime.text = "00:00:00";
			SetTimeShowOrHide(false);

		}
		else
		{
			rest = endTime - c_time;

			// Splits the remaining seconds into h:m:s. Example: 3725 gives 1 hour, then
			// (3725-3600)/60 = 2 minutes, then 3725-120-3600 = 5 seconds, shown as "01:02:05".
			// Hours have no cap, so 90000 seconds shows as "25:00:00".
			int hours = Mathf.FloorToInt(rest / 60f / 60f);
			int minutes = Mathf.FloorToInt((rest - 3600f * hours) / 60f);
			int seconds = Mathf.FloorToInt(rest - 60f * minutes - 3600f * hours);


			mCountDownTime.text = hours.ToString().PadLeft(2, '0') + ":" + minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
			SetTimeShowOrHide(true);
		}



		// status count down task refresh.

		ulong statuEndTime = mCurSelectTask.acceptTime + mStatusCountDownTimeValue;

		// Uses the same accept time and clock, but adds the first status's countdown cached by
		// RefreshTaskContent.
		if (statuEndTime < c_time)
		{
			mStatusCountDownTime.text = "00:00:00";
			SetStatusTimeShowOrHide(false);
		}
		else
		{
			ulong statusRedTime = statuEndTime - c_time;

			int hours = Mathf.FloorToInt(statusRedTime / 60f / 60f);
			int minutes = Mathf.FloorToInt((statusRedTime - 3600f * hours) / 60f);
			int seconds = Mathf.FloorToInt(statusRedTime - 60f * minutes - 3600f * hours);


			mStatusCountDownTime.text = hours.ToString().PadLeft(2, '0') + ":" + minutes.ToString().PadLeft(2, '0') + ":" + seconds.ToString().PadLeft(2, '0');
			SetStatusTimeShowOrHide(true);
		}

	}


	/// <summary>
	/// The countdown label and its icon are always toggled together.
	/// </summary>
	void SetTimeShowOrHide(bool showOrHide)
	{
		mCountDownTime.gameObject.SetActive(showOrHide);
		m_timeIconObj.SetActive(showOrHide);
	}


	void SetStatusTimeShowOrHide(bool showOrHide)
	{
		mStatusCountDownTime.gameObject.SetActive(showOrHide);
		m_statusTimeIconObj.SetActive(showOrHide);
	}

	/// <summary>
	/// One drop line entry: the award type, ID and parameter from the status slot, the current
	/// backpack count and the goods name.
	/// </summary>
	struct taskDropInfo
	{
		public int type;
		public uint id;
		public uint curNum;
		public string name;
		public int param;
	}
	/// <summary>
	/// Scratch value filled per slot in SwitchTaskState, then copied into m_dropList.
	/// </summary>
	taskDropInfo m_tempDropInfo;

	ListView<taskDropInfo> m_dropList = new ListView<taskDropInfo>();

	/// <summary>
	/// Set during each list rebuild to the task list of the current open type, then sorted and
	/// walked.
	/// </summary>
	ListView<Task> childItemTaskList;
}
