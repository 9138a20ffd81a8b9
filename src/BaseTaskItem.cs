/// <summary>
/// One entry of a task list the hall shows (a daily task or an achievement): its id, where it
/// stands, its shown title and its progress.
/// </summary>
public class BaseTaskItem
{
    /// <summary>Where an entry stands.</summary>
    public enum State
    {
        /// <summary>The target is not reached yet.</summary>
        Incomplete,
        /// <summary>The target is reached; the award can be claimed.</summary>
        Reward,
        /// <summary>Done (its award claimed or given).</summary>
        Completed
    }

    public ulong id;
    public State state;
    public string title;
    /// <summary>Progress toward totalValue.</summary>
    public uint currentValue;
    public uint totalValue;
    /// <summary>What unlocks the entry (its row's ACParam[0] is the value to reach).</summary>
    public PkgCS.UNLOCK_TYPE_MACRO triggerCondition;
}
