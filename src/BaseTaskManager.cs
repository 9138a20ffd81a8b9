using Assets.Scripts.Common;

/// <summary>
/// A list of task entries of the role that the hall shows (daily tasks, achievements): the
/// entries, lookups by id, and ChangeEvent when they change.
/// </summary>
public class BaseTaskManager<T> : MonoSingleton<T> where T : BaseTaskManager<T>
{
    public delegate void BaseTaskManagerDelegate();

    /// <summary>The entries or their states changed.</summary>
    public event BaseTaskManagerDelegate ChangeEvent;

    protected ListView<BaseTaskItem> mTaskList = new ListView<BaseTaskItem>();

    /// <summary>The entries (the list itself).</summary>
    public ListView<BaseTaskItem> GetBaseTaskList()
    {
        return mTaskList;
    }

    /// <summary>The entry of an id, or null.</summary>
    public BaseTaskItem GetBaseTaskItem(ulong id)
    {
        for (int i = 0; i < mTaskList.Count; i++)
        {
            if (mTaskList[i] != null && mTaskList[i].id == id)
            {
                return mTaskList[i];
            }
        }
        return null;
    }

    /// <summary>How many things wait for the player (the tab's badge): here the entries whose award can be claimed.</summary>
    public virtual uint GetTipCount()
    {
        uint count = 0;
        for (int i = 0; i < mTaskList.Count; i++)
        {
            if (mTaskList[i] != null && mTaskList[i].state == BaseTaskItem.State.Reward)
            {
                count++;
            }
        }
        return count;
    }

    protected void NotifyChange()
    {
        if (ChangeEvent != null)
        {
            ChangeEvent();
        }
    }
}
