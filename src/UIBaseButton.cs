using UnityEngine;

/// <summary>
/// A button with an enabled and a disabled look: label shows while enabled, disableLabel while
/// disabled. A disabled button still takes taps (its owner checks ButtonEnable or shows why it
/// cannot act) unless SetEnable is told to block them, which turns its collider off.
/// </summary>
public class UIBaseButton : MonoBehaviour
{
    public UILabel label;
    public UILabel disableLabel;

    private bool mEnable = true;

    /// <summary>Switches the look; blockClick also stops taps while disabled.</summary>
    public void SetEnable(bool enable, bool blockClick = false)
    {
        mEnable = enable;
        if (label != null)
        {
            label.gameObject.SetActive(enable || disableLabel == null);
        }
        if (disableLabel != null)
        {
            disableLabel.gameObject.SetActive(!enable);
        }
        Collider collider = GetComponent<Collider>();
        if (collider != null)
        {
            collider.enabled = enable || !blockClick;
        }
    }

    public bool ButtonEnable()
    {
        return mEnable;
    }

    /// <summary>Sets the text of both looks.</summary>
    public void SetText(string text)
    {
        if (label != null)
        {
            label.text = text;
        }
        if (disableLabel != null)
        {
            disableLabel.text = text;
        }
    }
}
