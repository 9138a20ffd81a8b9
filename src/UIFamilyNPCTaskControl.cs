/*
 * Drives the family NPC screen, which switches between an NPC talk panel and a task panel whose
 * list area shows either a parent list of category buttons or a child list of tasks. Clicking a
 * category stores its number in m_classification and rebuilds the child list from pooled prefabs,
 * keeping only tasks whose family-level requirement matches the player's family level, then
 * appends a quick-accept entry. Task changes reported by the task manager rebuild the list through
 * an event subscribed in OnPreInitialize and removed in OnDispose. The back button is rebound as
 * the view changes: from the child list it returns to the parent list, otherwise it closes the
 * control.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UIFamilyNPCTaskControl : UIBaseControl
{
    /// <summary>
    /// 家族任务按钮
    /// </summary>
    public UIEventListener familyTaskBtn;

    /// <summary>
    /// 国家任务按钮
    /// </summary>
    public UIEventListener familyTaskBtn2;

    /// <summary>
    /// 其他任务按钮
    /// </summary>
    public UIEventListener familyTaskBtn3;

    /// <summary>
    /// 其他任务按钮
    /// </summary>
    public UIEventListener familyTaskBtn4;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public UIEventListener backBtn;

    /// <summary>
    /// 提交任务按钮
    /// </summary>
    public UIEventListener sumbmitTask;

    /// <summary>
    /// 任务面板返回按钮
    /// </summary>
    public UIEventListener backBtn2;

    /// <summary>
    /// 切换NPC对话按钮
    /// </summary>
    public UIEventListener switchNpcTalk;

    /// <summary>
    /// NPC头顶任务按钮
    /// </summary>
    public UIEventListener btnDetail;

    /// <summary>
    /// NPC对话面板
    /// </summary>
    public GameObject NpcTalkPanelGameObject;

    /// <summary>
    /// NPC任务列表面板
    /// </summary>
    public GameObject NpcTaskPanelGameObject;

    /// <summary>
    /// 父级按钮列表
    /// </summary>
    public Transform fatherList;

    /// <summary>
    /// 子级按钮列表
    /// </summary>
    public Transform childList;

    /// <summary>
    /// NPC头像
    /// </summary>
    public UITexture npcTexture;

    /// <summary>
    /// 当前展示分类
    /// </summary>
    private ushort m_classification;

    /// <summary>
    /// NPC的ID
    /// </summary>
    public int id;

    /// <summary>
    /// 任务列表子物体ID
    /// </summary>
    private int taskItemID;
    /// <summary>
    /// 快捷接受按钮ID
    /// </summary>
    private int quickAcceptID;

    /// <summary>
    /// 任务列表子物体资源路径
    /// </summary>
    private string taskItemPath = "UIPrefabs/Task/TaskItem";

    /// <summary>
    /// 快捷接受按钮资源路径
    /// </summary>
    private string taskQuickAcceptPath = "UIPrefabs/Task/TaskQuickAccept";

    /// <summary>
    /// The subscription here must stay paired with the removal in OnDispose, or the manager keeps
    /// calling RefreshChildBtnList on a disposed control.
    /// </summary>
    protected override void OnPreInitialize()
    {
        if (npcTexture != null)
        {
            // The head texture is looked up by the NPC id set on the component, cast to uint.
            npcTexture.mainTexture = UIResourcesPool.GetInstance().GetCutSceneHeadTexture((uint)id);
        }
        MonoSingleton<NewTaskManager>.GetInstance().TaskChangeEvent += this.RefreshChildBtnList;
    }

    protected override void OnInitialize()
    {
        // Registers the two prefabs with the pool; the returned ids are what RefreshChildBtnList
        // passes to GetPrefabInstance.
        taskItemID = UIResourcesPool.GetInstance().AddPrefab(taskItemPath, 1);
        quickAcceptID = UIResourcesPool.GetInstance().AddPrefab(taskQuickAcceptPath, 1);
        // All four category buttons share one handler, which tells them apart by comparing the
        // clicked GameObject.
        familyTaskBtn.onClick = this.OnOpenTaskPanel;
        familyTaskBtn2.onClick = this.OnOpenTaskPanel;
        familyTaskBtn3.onClick = this.OnOpenTaskPanel;
        familyTaskBtn4.onClick = this.OnOpenTaskPanel;
        backBtn.onClick = this.OnBack;
        backBtn2.onClick = this.OnBack;
        sumbmitTask.onClick = this.OnSumbmitTask;
        switchNpcTalk.onClick = this.OnSwitchNpcTalk;
        btnDetail.onClick = this.OnBtnDetailClick;
    }

    /// <summary>
    /// Each reopen returns to the talk panel with the parent list showing, and rebinds backBtn
    /// because it may have been left on OnBackMain.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        NpcTalkPanelGameObject.SetActive(true);
        NpcTaskPanelGameObject.SetActive(false);
        fatherList.gameObject.SetActive(true);
        childList.gameObject.SetActive(false);
        backBtn.onClick = this.OnBack;
    }

    /// <summary>
    /// 提交任务时重置显示
    /// </summary>
    public void ResetShow()
    {
        // Jumps straight to the task panel's child list for the current m_classification, so back
        // now leads to the parent list.
        NpcTalkPanelGameObject.SetActive(false);
        NpcTaskPanelGameObject.SetActive(true);
        fatherList.gameObject.SetActive(false);
        childList.gameObject.SetActive(true);
        backBtn.onClick = this.OnBackMain;
        RefreshChildBtnList();
    }

    /// <summary>
    /// 大回前往NPC任务面板时初始化状态
    /// </summary>
    public void SubmitResetShow()
    {
        // Shows the task panel with the parent list, so back closes the whole control.
        NpcTalkPanelGameObject.SetActive(false);
        NpcTaskPanelGameObject.SetActive(true);
        fatherList.gameObject.SetActive(true);
        childList.gameObject.SetActive(false);
        backBtn.onClick = this.OnBack;
    }

    protected override void OnDispose()
    {
        // Must name the same method as the subscription for the removal to match.
        MonoSingleton<NewTaskManager>.GetInstance().TaskChangeEvent -= this.RefreshChildBtnList;
    }

    private void OnRecieveTest(GameObject go)
    {
        MonoSingleton<NewTaskManager>.GetInstance().RequestAcceptTask(4, 0);
    }

    private void OnSubmitTest(GameObject go)
    {
        MonoSingleton<NewTaskManager>.GetInstance().RequestCommitTask(4, 0);
    }

    /// <summary>
    /// 打开任务面板
    /// </summary>
    private void OnOpenTaskPanel(GameObject go)
    {
        // Cleared first so only the first category sets it; the other buttons leave it false.
        FamilyManager.GetInstance().isSubmitTask = false;
        this.backBtn.onClick = this.OnBackMain;
        if (go == familyTaskBtn.gameObject)
        {
            FamilyManager.GetInstance().isSubmitTask = true;
            fatherList.gameObject.SetActive(false);
            childList.gameObject.SetActive(true);
            // Category 0 feeds GetTaskClassification; the second button uses 1, while the third
            // and fourth change nothing and keep the previous value.
            m_classification = 0;
            RefreshChildBtnList();
        }
        else if (go == familyTaskBtn2.gameObject)
        {
            fatherList.gameObject.SetActive(false);
            childList.gameObject.SetActive(true);
            m_classification = 1;
            RefreshChildBtnList();
        }
        else if (go == familyTaskBtn3.gameObject)
        {
        }
        else if (go == familyTaskBtn4.gameObject)
        {
        }
    }

    /// <summary>
    /// 刷新子级按钮列表
    /// </summary>
    public void RefreshChildBtnList()
    {
        // Always frees child 0, so the loop ends only because each FreePrefab call takes that item
        // out of childList and childCount falls.
        while (childList.childCount != 0)
        {
            UIResourcesPool.GetInstance().FreePrefab(this.childList.GetChild(0).gameObject);
        }
        UITaskItem taskItem = null;
        ListView<NewTaskData> tasks = TaskConfigDataManager.GetInstance().GetTaskClassification(m_classification);
        Task heldTask = null;
        NewTaskData heldTaskData = null;
        for (int i = 0; i < tasks.Count; i++)
        {
            for (int j = 0; j < tasks[i].astAcceptRequirement.Length; j++)
            {
                // wType 4 is matched against the family level through dwPara1. For example, at
                // family level 3 a task whose requirement has wType 4 and dwPara1 3 gets an item,
                // and one with dwPara1 2 does not. One item is added per matching requirement, so
                // a task listing the match twice appears twice.
                if (tasks[i].astAcceptRequirement[j].wType == 4
                    && FamilyManager.GetInstance().myfamilyBriefInfo.familyLevel == tasks[i].astAcceptRequirement[j].dwPara1)
                {
                    taskItem = UIResourcesPool.GetInstance().GetPrefabInstance(taskItemID, childList, true, true, true, true).GetComponent<UITaskItem>();
                    // When a task from the same group is already held, the item shows that held
                    // task's title, id and version instead of the configured one.
                    heldTask = MonoSingleton<NewTaskManager>.GetInstance().GetSameGroupTask(tasks[i]);
                    if (heldTask != null)
                    {
                        heldTaskData = TaskConfigDataManager.GetInstance().GetTaskDataByID(heldTask.taskID);
                        if (heldTaskData != null)
                        {
                            // szTaskTitle is a byte array, converted to text before display.
                            taskItem.RefreshItem(StringHelper.BytesToString(heldTaskData.szTaskTitle), heldTaskData.wTaskID, heldTaskData.wVersion);
                        }
                    }
                    else
                    {
                        taskItem.RefreshItem(StringHelper.BytesToString(tasks[i].szTaskTitle), tasks[i].wTaskID, tasks[i].wVersion);
                    }
                }
            }
        }

        // The quick-accept entry is always added last, after all task items, and its clickable
        // part is the child named Btn.
        UIEventListener quickAcceptBtn = (UIResourcesPool.GetInstance().GetPrefabInstance(quickAcceptID, childList, true, true, true, true).transform.Find("Btn")).GetComponent<UIEventListener>();
        if (quickAcceptBtn != null)
        {
            quickAcceptBtn.onClick = OnQuickAccept;
        }

        // Reposition lays out the freshly added children in the grid.
        childList.gameObject.GetComponent<UIGridExtended>().Reposition();
    }

    /// <summary>
    /// 快捷接受任务
    /// </summary>
    private void OnQuickAccept(GameObject go)
    {
        // Applies the same category and family-level filter as RefreshChildBtnList, so it acts on
        // the tasks that list shows.
        ListView<NewTaskData> tasks = TaskConfigDataManager.GetInstance().GetTaskClassification(m_classification);
        Task heldTask = null;
        NewTaskData newTaskData = null;
        Task singleTask;
        bool requestSent = false;
        for (int i = 0; i < tasks.Count; i++)
        {
            for (int j = 0; j < tasks[i].astAcceptRequirement.Length; j++)
            {
                if (tasks[i].astAcceptRequirement[j].wType == 4
                    && FamilyManager.GetInstance().myfamilyBriefInfo.familyLevel == tasks[i].astAcceptRequirement[j].dwPara1)
                {
                    heldTask = MonoSingleton<NewTaskManager>.GetInstance().GetSameGroupTask(tasks[i]);
                    if (heldTask != null)
                    {
                        // A held task in the same group means nothing more from that group is
                        // accepted here.
                        continue;
                    }
                    singleTask = MonoSingleton<NewTaskManager>.GetInstance().GetTaskInfoByTaskID(tasks[i].wTaskID, tasks[i].wVersion);
                    // Only tasks the manager reports as acceptable are requested, and every such
                    // task gets its own request in one click.
                    if (singleTask.curState == taskState.TASK_STATE_CAN_ACCEPT)
                    {
                        MonoSingleton<NewTaskManager>.GetInstance().RequestAcceptTask((uint)tasks[i].wTaskID, (uint)tasks[i].wVersion);
                        requestSent = true;
                    }
                }
            }
        }
        // The tip appears only when no request was sent, whether because nothing matched, all
        // groups were held, or none could be accepted.
        if (!requestSent)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("FAMILY_THERE_IS_NO_TASK"), null);
        }
    }

    /// <summary>
    /// 返回上级按钮
    /// </summary>
    private void OnBack(GameObject go)
    {
        // Closes the whole family control through the family UI manager.
        MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.MAIN_PANEL_TYPE);
    }

    /// <summary>
    /// 转到父级列表
    /// </summary>
    private void OnBackMain(GameObject go)
    {
        fatherList.gameObject.SetActive(true);
        childList.gameObject.SetActive(false);
        // Back now closes the control, since the parent list is the top level.
        backBtn.onClick = this.OnBack;
    }

    /// <summary>
    /// 提交任务
    /// </summary>
    private void OnSumbmitTask(GameObject go)
    {
        // Hands over to the submit control: it is enabled, this control and the main control are
        // disabled, then the item list is requested through FamilyManager.
        MonoSingleton<UIFamilyManager>.GetInstance().myFamilySubmitTaskControl.controlEnabled = true;
        this.controlEnabled = false;
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(false);
        FamilyManager.GetInstance().RequestTaskItemInfoList();
    }

    /// <summary>
    /// 切换NPC对话
    /// </summary>
    private void OnSwitchNpcTalk(GameObject go)
    {
        // Opening tasks from the talk panel resets the submit flag until the first category is
        // chosen.
        FamilyManager.GetInstance().isSubmitTask = false;
        NpcTalkPanelGameObject.SetActive(false);
        NpcTaskPanelGameObject.SetActive(true);
    }

    /// <summary>
    /// 按钮规则详情
    /// </summary>
    private void OnBtnDetailClick(GameObject go)
    {
        // Shows the shared rule popup with the NPC task text and the family NPC task view id.
        MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(Localization.instance.Get("FAMILY_NPC_TASK_DETAIL"), (int)CommonRuleConfig.view_id.VIEW_ID_FAMILY_NPCTASK, null);
    }
}
