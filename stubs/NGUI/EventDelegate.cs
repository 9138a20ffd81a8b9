// Stand-in for NGUI's EventDelegate: a callback kept in the lists (onChange, onFinished ...) that
// widgets and tweens run when their value changes or they finish.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private Callback mCallback;

    /// <summary>A callback set in a prefab: the method of that name (no parameters) on target.</summary>
    public UnityEngine.MonoBehaviour target;
    public string methodName;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(UnityEngine.MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
        else if (target != null && !string.IsNullOrEmpty(methodName))
        {
            System.Reflection.MethodInfo method = target.GetType().GetMethod(methodName,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(target, null);
            }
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
