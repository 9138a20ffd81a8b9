using System;
using UnityEngine;

/// <summary>
/// Counts down while a screen waits for its data; when timeOut seconds pass before StopCountDown,
/// TimeOutEvent is raised once.
/// </summary>
public class UIConnectTimeOutTrigger : MonoBehaviour
{
    /// <summary>Seconds to wait; the same as the network's time-out for a reply.</summary>
    public float timeOut = 10f;

    public event Action TimeOutEvent;

    private bool mCounting;
    private float mLeftTime;

    /// <summary>Starts (or starts again) the count down from timeOut.</summary>
    public void StartCountDown()
    {
        mLeftTime = timeOut;
        mCounting = true;
    }

    public void StopCountDown()
    {
        mCounting = false;
    }

    private void Update()
    {
        if (!mCounting)
        {
            return;
        }
        mLeftTime -= Time.deltaTime;
        if (mLeftTime <= 0f)
        {
            mCounting = false;
            if (TimeOutEvent != null)
            {
                TimeOutEvent();
            }
        }
    }
}
