using UnityEngine;

/// <summary>
/// A short tip shown for a while; a new tip replaces the one showing. The control hides when the
/// time is up.
/// </summary>
public class UIBubbleTipsControl : UIBaseControl
{
    private const float Duration = 1.5f;

    public UILabel tipsLabel;

    private float mRemain;

    public void ShowTips(string text)
    {
        ShowTips(text, null);
    }

    /// <summary>A tip shown over parent (null: at the control's own place).</summary>
    public void ShowTips(string text, GameObject parent)
    {
        if (parent != null)
        {
            tipsLabel.transform.position = parent.transform.position;
        }
        tipsLabel.text = text;
        mRemain = Duration;
        controlEnabled = true;
    }

    protected override void Update()
    {
        mRemain -= Time.deltaTime;
        if (mRemain <= 0f)
        {
            controlEnabled = false;
        }
    }
}
