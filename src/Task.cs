/// <summary>
/// One task as the server tells it for this role: which task (id and version of its config row),
/// its state, when it was accepted, how often it was done today, its status effects and progress.
/// </summary>
public class Task
{
    public uint taskID;
    public uint taskVersion;
    public taskState curState;
    public taskType type;
    /// <summary>Server time (seconds) of the accept.</summary>
    public ulong acceptTime;
    /// <summary>Times done today.</summary>
    public uint finishTimes;
    /// <summary>The status effects on the task: the first statusNum entries of statusID count.</summary>
    public uint[] statusID = new uint[0];
    public int statusNum;
    /// <summary>Progress per finish requirement of the config row, in its order.</summary>
    public uint[] progress = new uint[0];
    /// <summary>Whether the player tracks the task in the quick task panel.</summary>
    public bool m_isShowInPanel = true;

    /// <summary>The shown name of the task's kind.</summary>
    public string GetTaskTypeName()
    {
        return GetTaskTypeNameStatic(type);
    }

    /// <summary>The shown name of a task kind (Localization key TASK_TYPE_NAME_&lt;kind&gt;).</summary>
    public static string GetTaskTypeNameStatic(taskType type)
    {
        return Localization.instance.Get("TASK_TYPE_NAME_" + type.ToString());
    }
}
