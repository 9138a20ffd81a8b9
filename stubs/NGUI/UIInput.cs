// Stand-in for NGUI's UIInput: a text field. It keeps its value, shows it on its label, and runs
// onChange whenever the value changes (typed or set by code). characterLimit (0 = none) bounds
// what the player types.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private string mValue = string.Empty;
    private string mDefaultText;

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null)
            {
                value = string.Empty;
            }
            if (mValue == value)
            {
                return;
            }
            mValue = value;
            UpdateLabel();
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>The older name of value.</summary>
    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    /// <summary>What typing the text and submitting it does: the text is cut to characterLimit.</summary>
    internal void Type(string typed)
    {
        if (typed == null)
        {
            typed = string.Empty;
        }
        if (characterLimit > 0 && typed.Length > characterLimit)
        {
            typed = typed.Substring(0, characterLimit);
        }
        value = typed;
    }

    private void UpdateLabel()
    {
        if (label == null)
        {
            return;
        }
        if (mDefaultText == null)
        {
            // What the label showed before anything was typed is the hint shown while empty.
            mDefaultText = label.text;
        }
        label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }
}
