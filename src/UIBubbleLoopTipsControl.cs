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
    private float mRemain;

    public void ShowTips(string text)
    {
        mWaitList.Enqueue(text);
        if (!controlEnabled)
        {
            controlEnabled = true;
            ShowNext();
        }
    }

    private void ShowNext()
    {
        tipsLabel.text = mWaitList.Dequeue();
        mRemain = DefaultDuration;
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
