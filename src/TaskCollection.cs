/// <summary>The role's tasks, in the order the server listed them, with lookups by kind.</summary>
public class TaskCollection
{
    private ListView<Task> mTaskList = new ListView<Task>();

    public ListView<Task> GetTaskList()
    {
        return mTaskList;
    }

    /// <summary>The tasks of one kind, or null when there is none.</summary>
    public ListView<Task> GetTaskListByType(taskType type)
    {
        ListView<Task> list = null;
        for (int i = 0; i < mTaskList.Count; i++)
        {
            if (mTaskList[i].type == type)
            {
                if (list == null)
                {
                    list = new ListView<Task>();
                }
                list.Add(mTaskList[i]);
            }
        }
        return list;
    }

    /// <summary>The task at a place in the list, or null past its end.</summary>
    public Task GetTaskByIndex(int index)
    {
        if (index < 0 || index >= mTaskList.Count)
        {
            return null;
        }
        return mTaskList[index];
    }

    /// <summary>The task of an id and version, or null.</summary>
    public Task GetTask(uint taskID, uint version)
    {
        for (int i = 0; i < mTaskList.Count; i++)
        {
            if (mTaskList[i].taskID == taskID && mTaskList[i].taskVersion == version)
            {
                return mTaskList[i];
            }
        }
        return null;
    }

    /// <summary>Whether the role holds a task the quest log shows (accepted and not yet handed in).</summary>
    public bool IsThereTaskForShow()
    {
        for (int i = 0; i < mTaskList.Count; i++)
        {
            if (IsHeld(mTaskList[i].curState) && mTaskList[i].curState != taskState.TASK_STATE_GOT_SUBMIT)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Whether a state belongs to an accepted task (in progress, reached, handed in or failed).</summary>
    public static bool IsHeld(taskState state)
    {
        return state == taskState.TASK_STATE_NOT_SUBMIT || state == taskState.TASK_STATE_GOT_SUCCEEDED
            || state == taskState.TASK_STATE_GOT_SUBMIT || state == taskState.TASK_STATE_LIMITED;
    }

    /// <summary>Puts a task in, replacing the one of the same id and version.</summary>
    public void SetTask(Task task)
    {
        for (int i = 0; i < mTaskList.Count; i++)
        {
            if (mTaskList[i].taskID == task.taskID && mTaskList[i].taskVersion == task.taskVersion)
            {
                mTaskList[i] = task;
                return;
            }
        }
        mTaskList.Add(task);
    }

    public void Clear()
    {
        mTaskList.Clear();
    }
}
