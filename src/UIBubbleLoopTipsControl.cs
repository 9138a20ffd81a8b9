using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows short tips one after another, each for a while; the control hides when none is left.
/// </summary>
public class UIBubbleLoopTipsControl : UIBaseControl
{
    private const float DefaultDuration = 1.5f;

    public UILabel tipsLabel;

    private Queue<string> mWaitList = new Queue<string>();
    private Queue<float> mDurationList = new Queue<float>();
    private float mRemain;

    public void ShowTips(string text)
    {
        ShowTips(text, null, DefaultDuration);
    }

    /// <summary>A tip shown over parent (null: at the control's own place).</summary>
    public void ShowTips(string text, GameObject parent)
    {
        ShowTips(text, parent, DefaultDuration);
    }

    /// <summary>A tip shown over parent (null: at the control's own place) for duration seconds.</summary>
    public void ShowTips(string text, GameObject parent, float duration)
    {
        if (parent != null)
        {
            tipsLabel.transform.position = parent.transform.position;
        }
        mWaitList.Enqueue(text);
        mDurationList.Enqueue(duration);
        if (!controlEnabled)
        {
            controlEnabled = true;
            ShowNext();
        }
    }

    /// <summary>As above; clearWaiting drops the tips still waiting, so this one comes next.</summary>
    public void ShowTips(string text, GameObject parent, float duration, bool clearWaiting)
    {
        if (clearWaiting)
        {
            mWaitList.Clear();
            mDurationList.Clear();
        }
        ShowTips(text, parent, duration);
    }

    private void ShowNext()
    {
        tipsLabel.text = mWaitList.Dequeue();
        mRemain = mDurationList.Dequeue();
    }

    private void Update()
    {
        mRemain -= Time.deltaTime;
        if (mRemain > 0f)
        {
            return;
        }
        if (mWaitList.Count > 0)
        {
            ShowNext();
        }
        else
        {
            controlEnabled = false;
        }
    }
}
