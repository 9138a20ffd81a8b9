/// <summary>
/// The kind of a task (NewTaskData.wTaskType); the quest log groups its rows by kind. INVALID
/// stays last.
/// </summary>
public enum taskType
{
    /// <summary>Main line.</summary>
    TRUNK_TASK = 0,
    /// <summary>Side task.</summary>
    TASK_TYPE_PART = 1,
    /// <summary>Series task.</summary>
    TASK_TYPE_LINE = 2,
    /// <summary>Destiny series task.</summary>
    DESTINY_SERIES_TASK = 3,
    TASK_TYPE_OTHER = 4,
    TASK_TYPE_INVALID = 5
}
