using System;
using System.Collections.Generic;

/// <summary>
/// The game's root states. A state is named by its class; ChangeState leaves the top state and
/// enters a new one of the named class in its place.
/// </summary>
public class StateMachine
{
    private List<BaseState> mStates = new List<BaseState>();

    public void ChangeState(string stateName)
    {
        Type type = typeof(StateMachine).Assembly.GetType(stateName);
        BaseState next = (BaseState)Activator.CreateInstance(type);
        BaseState top = TopState();
        if (top != null)
        {
            mStates.RemoveAt(mStates.Count - 1);
            top.OnStateLeave();
        }
        mStates.Add(next);
        next.OnStateEnter();
    }

    public BaseState TopState()
    {
        return mStates.Count > 0 ? mStates[mStates.Count - 1] : null;
    }

    public string TopStateName()
    {
        BaseState top = TopState();
        return top != null ? top.GetType().Name : string.Empty;
    }
}
