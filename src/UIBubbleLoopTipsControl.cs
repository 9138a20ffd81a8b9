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

    /// <summary>
    /// A tip shown at position: a world position, or an offset from parent when one is given;
    /// clearWaiting drops the tips still waiting, so this one comes next.
    /// </summary>
    public void ShowTips(string text, Vector3 position, GameObject parent = null, bool clearWaiting = false)
    {
        tipsLabel.transform.position = parent == null ? position : parent.transform.position + position;
        ShowTips(text, null, DefaultDuration, clearWaiting);
    }

    /// <summary>Drops the tips still waiting; the one shown stays for its time.</summary>
    public void ClearWaitList()
    {
        mWaitList.Clear();
        mDurationList.Clear();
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
