using UnityEngine;

/// <summary>
/// An on/off switch: a tap flips it and calls ChangeHandler; SetValue sets it from code, calling
/// ChangeHandler only when asked to. The on and off marks show the current value.
/// </summary>
public class UISwitch : MonoBehaviour
{
    public delegate void OnChange();

    public OnChange ChangeHandler;

    public GameObject onMark;

    public GameObject offMark;

    private bool mValue;

    public bool value
    {
        get
        {
            return mValue;
        }
    }

    private void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnSwitchClick;
        ShowValue();
    }

    private void OnSwitchClick(GameObject go)
    {
        SetValue(!mValue, true);
    }

    /// <summary>Sets the switch; ChangeHandler is called when notify is true and the value changed.</summary>
    public void SetValue(bool newValue, bool notify)
    {
        bool changed = mValue != newValue;
        mValue = newValue;
        ShowValue();
        if (notify && changed && ChangeHandler != null)
        {
            ChangeHandler();
        }
    }

    private void ShowValue()
    {
        if (null != onMark)
        {
            onMark.SetActive(mValue);
        }
        if (null != offMark)
        {
            offMark.SetActive(!mValue);
        }
    }
}
