using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The guild map's quick task tracker (prefab UIPrefabs/Hall/FamilyTaskTips): each task tracked in
/// the panel and still held shows its title and the progress of its targets; it refreshes when
/// the task manager says the tasks or their progress changed.
/// </summary>
public class UIFamilyTaskPanel : UIBasePanel
{
    public UILabel contentLabel;

    protected override void OnInitialize()
    {
        NewTaskManager taskManager = MonoSingleton<NewTaskManager>.GetInstance();
        taskManager.TaskChangeEvent += Refresh;
        taskManager.TaskProcessChangeEvent += Refresh;
        taskManager.RefreshQuickTaskEvent += Refresh;
        Refresh();
    }

    protected override void OnInitializeRepeat()
    {
        Refresh();
    }

    public override void Dispose()
    {
        if (MonoSingleton<NewTaskManager>.HasInstance())
        {
            NewTaskManager taskManager = MonoSingleton<NewTaskManager>.GetInstance();
            taskManager.TaskChangeEvent -= Refresh;
            taskManager.TaskProcessChangeEvent -= Refresh;
            taskManager.RefreshQuickTaskEvent -= Refresh;
        }
        base.Dispose();
    }

    /// <summary>Writes one block a tracked task: its title, then its targets' progress.</summary>
    public void Refresh()
    {
        if (contentLabel == null)
        {
            return;
        }
        NewTaskManager taskManager = MonoSingleton<NewTaskManager>.GetInstance();
        ListView<Task> list = taskManager.GetTaskCollection().GetTaskList();
        string content = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            Task task = list[i];
            if (!task.m_isShowInPanel || !TaskCollection.IsHeld(task.curState) || task.curState == taskState.TASK_STATE_GOT_SUBMIT)
            {
                continue;
            }
            NewTaskData data = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(task.taskID);
            if (data == null)
            {
                continue;
            }
            if (content.Length != 0)
            {
                content += "\n";
            }
            content += StringHelper.BytesToString(data.szTaskTitle);
            string requirement = taskManager.GetRequirementStr(task);
            if (requirement.Length != 0)
            {
                content += "\n" + requirement;
            }
        }
        contentLabel.text = content;
    }
}
