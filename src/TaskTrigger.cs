using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// Told by the screens when the player did something a task may count (bought gold, levelled a
/// wing ...); when that may have finished a task in progress, the tasks are fetched again so the
/// server's progress shows.
/// </summary>
public class TaskTrigger : Singleton<TaskTrigger>
{
    /// <summary>
    /// condition happened: value is how many times (or the level reached); param, when given,
    /// narrows it to requirements whose first parameter is param[0].
    /// </summary>
    public void CheckComplete(TASK_CONDITION_MACRO condition, uint value, uint[] param = null)
    {
        if (!MonoSingleton<NewTaskManager>.HasInstance())
        {
            return;
        }
        ListView<Task> tasks = MonoSingleton<NewTaskManager>.GetInstance().GetTaskCollection().GetTaskList();
        for (int i = 0; i < tasks.Count; i++)
        {
            Task task = tasks[i];
            if (task == null || task.curState != taskState.TASK_STATE_NOT_SUBMIT)
            {
                continue;
            }
            NewTaskData data = Singleton<TaskConfigDataManager>.GetInstance().GetTaskDataByID(task.taskID);
            if (data == null)
            {
                continue;
            }
            for (int j = 0; j < data.astFinishRequirement.Length; j++)
            {
                NewTaskRequirement req = data.astFinishRequirement[j];
                if (req == null || req.wType != (ushort)condition)
                {
                    continue;
                }
                if (param != null && param.Length != 0 && req.dwPara1 != param[0])
                {
                    continue;
                }
                uint cur = j < task.progress.Length ? task.progress[j] : 0u;
                if (cur + value >= req.dwPara2 || value >= req.dwPara2)
                {
                    MonoSingleton<NewTaskManager>.GetInstance().RequestTaskInfo();
                    return;
                }
            }
        }
    }
}
