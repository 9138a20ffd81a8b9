using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Calls a delegate once after a delay, or every interval when it repeats, until it is removed.
/// A timer is found again by its delegate's target and method.
/// </summary>
public class Scheduler : MonoSingleton<Scheduler>
{
    public delegate void TimerFrameDelegate();

    private class Timer
    {
        public float interval;
        public float remain;
        public bool repeat;
        public TimerFrameDelegate callback;
    }

    private List<Timer> mTimers = new List<Timer>();

    public void AddTimer(float sec, bool repeat, TimerFrameDelegate callback)
    {
        Timer timer = new Timer();
        timer.interval = sec;
        timer.remain = sec;
        timer.repeat = repeat;
        timer.callback = callback;
        mTimers.Add(timer);
    }

    public void RemoveTimer(TimerFrameDelegate callback)
    {
        mTimers.RemoveAll(t => t.callback == callback);
    }

    private void Update()
    {
        foreach (Timer timer in mTimers.ToArray())
        {
            if (!mTimers.Contains(timer))
            {
                continue;
            }
            timer.remain -= Time.deltaTime;
            if (timer.remain > 0f)
            {
                continue;
            }
            if (timer.repeat)
            {
                timer.remain += timer.interval;
            }
            else
            {
                mTimers.Remove(timer);
            }
            timer.callback();
        }
    }
}
