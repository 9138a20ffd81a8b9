using UnityEngine;

/// <summary>
/// The pop-up that shows the fight value rising from the old value to the new one; it closes
/// itself after showDuration seconds.
/// </summary>
public class UIFightValueGrowControl : UIBaseControl
{
    public UILabel oldValueLabel;
    public UILabel newValueLabel;
    public UILabel increaseLabel;
    public float showDuration = 2f;

    private float mHideTime;

    public void RefreshContent(uint oldValue, uint newValue)
    {
        if (oldValueLabel != null)
        {
            oldValueLabel.text = oldValue.ToString();
        }
        if (newValueLabel != null)
        {
            newValueLabel.text = newValue.ToString();
        }
        if (increaseLabel != null)
        {
            increaseLabel.text = newValue > oldValue ? "+" + (newValue - oldValue) : "0";
        }
        mHideTime = Time.time + showDuration;
    }

    protected override void Update()
    {
        if (controlEnabled && Time.time >= mHideTime)
        {
            controlEnabled = false;
        }
    }
}
