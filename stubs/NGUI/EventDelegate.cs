// Stand-in for NGUI's EventDelegate: a callback kept in the lists (onChange, onFinished ...) that
// widgets and tweens run when their value changes or they finish.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    /// <summary>Runs every delegate of the list in order. A callback may change the list while it
    /// runs (clear it, or add to it); the walk goes on from where the list then stands.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        int i = 0;
        while (i < list.Count)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
            }
            if (i >= list.Count)
            {
                break;
            }
            if (ReferenceEquals(list[i], del))
            {
                i++;
            }
        }
    }

    public override bool Equals(object obj)
    {
        EventDelegate other = obj as EventDelegate;
        if (other == null)
        {
            return false;
        }
        if (mCallback == null || other.mCallback == null)
        {
            return ReferenceEquals(this, other);
        }
        return mCallback.Equals(other.mCallback);
    }

    public override int GetHashCode()
    {
        return mCallback == null ? 0 : mCallback.GetHashCode();
    }
}
