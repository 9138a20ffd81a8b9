/// <summary>
/// Where a task stands for the player, in the order of its life (the quest log sorts by this
/// value, smallest first).
/// </summary>
public enum taskState
{
    /// <summary>The player does not meet the accept requirements.</summary>
    TASK_STATE_CANNOT_ACCEPT = 0,
    /// <summary>The player may accept it.</summary>
    TASK_STATE_CAN_ACCEPT = 1,
    /// <summary>Accepted and in progress (not handed in yet).</summary>
    TASK_STATE_NOT_SUBMIT = 2,
    /// <summary>The target is reached; the task can be handed in.</summary>
    TASK_STATE_GOT_SUCCEEDED = 3,
    /// <summary>Handed in (done for now).</summary>
    TASK_STATE_GOT_SUBMIT = 4,
    /// <summary>Failed: its time limit ran out.</summary>
    TASK_STATE_LIMITED = 5
}
