using UnityEngine;
using PkgData;
using Assets.Scripts.Common;


/// <summary>
/// 故乡任务列表项
/// </summary>
public class UIFamilyTaskInfoItem : MonoBehaviour
{
    public delegate void UIFamilyTaskInfoItemEvent();
    /// <summary>
    /// 任务数据
    /// </summary>
    public Task task{ get; private set; }

    public UIFamilyTaskInfoItemEvent ChangeTaskInfo;

    /// <summary>
    /// 标题
    /// </summary>
    public UILabel title;

    /// <summary>
    /// 切换状态按钮
    /// </summary>
    public UIToggle taskToggle;
    /// <summary>
    /// Static, so one value is shared by every list item; each click first loads it from this
    /// item's own task flag before flipping it.
    /// </summary>
    private static bool toggleValue = true;

    /// <summary>
    /// 未接受 图标
    /// </summary>
    public UISprite m_spriteNotAccept;
    /// <summary>
    /// 未达成 图标
    /// </summary>
    public UISprite m_spriteDoing;
    /// <summary>
    /// 完成(失败)图标
    /// </summary>
    public UISprite m_spriteFailure;
    /// <summary>
    /// 无法接收 图标
    /// </summary>
    public UISprite m_spriteCannotAccept;
    /// <summary>
    /// 可递交 图标
    /// </summary>
    public UISprite m_spriteCanBeDown;

    public GameObject trakObj;
    public bool selected = false;
    public GameObject selectedObj;
    void Awake()
    {
        // Clicks on the toggle are routed through HideOrShowTaskPanel, so the tracker flag and the
        // manager state change together with the toggle.
        taskToggle.gameObject.GetComponent<UIEventListener>().onClick = HideOrShowTaskPanel;
    }

    void Enable()
    {
    }


    /// <summary>
    /// 刷新内容
    /// </summary>
    /// <param name="task">任务数据</param>
    public void RefreshContent(Task task)
    {
        if (task == null)
            return;
        var taskTable = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(task.taskID);
        title.text = StringHelper.BytesToString(taskTable.szTaskTitle);
        this.task = task;
        // The toggle mirrors the task's tracker flag each time the row is refreshed.
        if(task.m_isShowInPanel)
        {
            taskToggle.value = true;
        }
        else
        {
            taskToggle.value = false;
        }
        // Status is applied after this.task is set, because SetTrackShowOrHide reads task.type to
        // hide tracking for some task types.
        SetTaskStatus(task.curState);
             if (selected)
             {
                 selectedObj.SetActive(true);
             }
             else
             {
                 selectedObj.SetActive(false);
             }
    }

    public void SetSelectedState()
    {
        if (selected)
        {
            selectedObj.SetActive(true);
        }
        else
        {
            selectedObj.SetActive(false);
        }
    }


    /// <summary>
    /// 设置切换状态按钮active以及任务状态图标spritename
    /// </summary>
    /// <param name="state">传入的任务状态值</param>
    private void SetTaskStatus(taskState state)
    {
        // All five icons are cleared first so that at most one icon is shown for any state.
        m_spriteNotAccept.gameObject.SetActive(false);
        m_spriteDoing.gameObject.SetActive(false);
        m_spriteFailure.gameObject.SetActive(false);
        m_spriteCannotAccept.gameObject.SetActive(false);
        m_spriteCanBeDown.gameObject.SetActive(false);

        //未接受
        if (state == taskState.TASK_STATE_CAN_ACCEPT)
        {
            m_spriteNotAccept.gameObject.SetActive(true);
            SetTrackShowOrHide(false);
        }
        //进行中（|未达成）
        else if(state == taskState.TASK_STATE_NOT_SUBMIT)
        {
            m_spriteDoing.gameObject.SetActive(true);
            SetTrackShowOrHide(true);
        }
        //失败标识
        else if (state == taskState.TASK_STATE_LIMITED)
        {
            m_spriteFailure.gameObject.SetActive(true);
            SetTrackShowOrHide(true);
        }
        //可递交
        else if (state == taskState.TASK_STATE_GOT_SUCCEEDED)
        {
            m_spriteCanBeDown.gameObject.SetActive(true);
            SetTrackShowOrHide(true);
        }
        //无法接收
        else if (state == taskState.TASK_STATE_CANNOT_ACCEPT)
        {
            m_spriteCannotAccept.gameObject.SetActive(true);
            SetTrackShowOrHide(false);
        }

        else
        {
            m_spriteNotAccept.gameObject.SetActive(false);
            m_spriteDoing.gameObject.SetActive(false);
            m_spriteFailure.gameObject.SetActive(false);
            SetTrackShowOrHide(false);
        }
    }
    /// <summary>
    /// 控制切换任务状态按钮行为
    /// </summary>
    /// <param name="go">任务的UI GameObject</param>
    private void HideOrShowTaskPanel(GameObject go)
    {
        Task temp = null;
        if(go.GetComponentInParent<UIFamilyTaskInfoItem>() != null)
        temp = go.GetComponentInParent<UIFamilyTaskInfoItem>().task;

        // The next state is the opposite of this task's own flag, and the task manager, the toggle
        // and the task's own flag are all set to match it.
        toggleValue = task.m_isShowInPanel;
        if (!toggleValue)
        {
            if (temp != null)
            { 
                MonoSingleton<NewTaskManager>.GetInstance().SetTaskShowState(temp.taskID, true);
            }
            taskToggle.value = true;
            toggleValue = true;
            task.m_isShowInPanel = true;
        }
        else
        {
            if (temp != null )
            {
                MonoSingleton<NewTaskManager>.GetInstance().SetTaskShowState(temp.taskID, false);
            }  
            toggleValue = false;
            taskToggle.value = false;
            task.m_isShowInPanel = false;
        }
        
    }


    private void SetTrackShowOrHide(bool showOrHide)
    {
        if(task != null)
        {
            // Trunk and destiny series tasks never show the tracking toggle, whatever state is
            // passed in.
            if (task.type == taskType.TRUNK_TASK || task.type == taskType.DESTINY_SERIES_TASK) 
            {
                trakObj.SetActive(false);
                taskToggle.gameObject.SetActive(false);
                return;
            }
        }
        taskToggle.gameObject.SetActive(showOrHide);
        trakObj.SetActive(showOrHide);
    }
}
