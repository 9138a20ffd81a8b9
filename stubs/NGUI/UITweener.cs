// Stand-in for NGUI's UITweener: the base of the tweens. An enabled tween moves its value from
// `from` to `to` (or back) over `duration` seconds of real time, frame by frame in Update; at the
// end it disables itself and runs onFinished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;
    private bool mForward = true;

    /// <summary>Which way the tween runs, or last ran.</summary>
    public Direction direction
    {
        get { return mForward ? Direction.Forward : Direction.Reverse; }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Puts the tween back at the start of the way it runs, and shows that value.</summary>
    public void Reset()
    {
        mFactor = mForward ? 0f : 1f;
        OnUpdate(mFactor);
    }

    /// <summary>The game's own addition: puts the tween back at `from`, set to play forward.</summary>
    public void ResetToForward()
    {
        mForward = true;
        Reset();
    }

    private void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
    }

    protected virtual void Update()
    {
        float step = duration > 0f ? RealTime.deltaTime / duration : 1f;
        mFactor = Mathf.Clamp01(mFactor + (mForward ? step : -step));
        OnUpdate(mFactor);
        bool done = mForward ? mFactor >= 1f : mFactor <= 0f;
        if (!done)
        {
            return;
        }
        // Disabled first, so that a finish callback may play the tween again.
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>Shows the value at the given point (0 = from, 1 = to).</summary>
    protected abstract void OnUpdate(float factor);

    /// <summary>The tween of that type on the object (added if it has none), started from its
    /// beginning, forward, over the given time.</summary>
    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mForward = true;
        comp.enabled = true;
        return comp;
    }

    /// <summary>Ends a tween begun with no duration at once, at `to`.</summary>
    protected void FinishIfInstant()
    {
        if (duration <= 0f)
        {
            mFactor = 1f;
            OnUpdate(1f);
            enabled = false;
        }
    }
}
