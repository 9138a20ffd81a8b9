// Stand-in for NGUI's UIEventListener: the delegates a tap, a press and a long press call. Input
// arrives as the messages NGUI's camera sends (OnPress, OnClick); UIScreenReader.Tap sends them.
// The long-press members are the game's own additions to NGUI.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void EmptyDelegate();

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    /// <summary>Called with true once a press has lasted longPressDuration (again every
    /// longPressDuration while held, with longPressLoop), and with false when that press ends.</summary>
    public BoolDelegate onLongPress;
    public float longPressDuration = 0.5f;
    public bool longPressLoop;

    /// <summary>When set, the click that ends a long press is not passed on to onClick.</summary>
    public bool longPressStopClick;

    private bool mPressed;
    private float mPressTime;
    private float mNextLongPress;
    private bool mLongPressed;

    /// <summary>The listener on the object, added if it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    /// <summary>Presses or releases the object as if the player had.</summary>
    public void ForcePress(bool pressed)
    {
        if (pressed != mPressed)
        {
            OnPress(pressed);
        }
    }

    private bool isColliderEnabled
    {
        get
        {
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
    }

    private void OnPress(bool isPressed)
    {
        if (!isColliderEnabled && isPressed)
        {
            return;
        }
        if (isPressed)
        {
            mPressed = true;
            mLongPressed = false;
            mPressTime = Time.realtimeSinceStartup;
            mNextLongPress = mPressTime + longPressDuration;
        }
        else
        {
            mPressed = false;
        }
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
        if (!isPressed && mLongPressed && onLongPress != null)
        {
            onLongPress(gameObject, false);
        }
    }

    private void OnClick()
    {
        if (mLongPressed && longPressStopClick)
        {
            mLongPressed = false;
            return;
        }
        mLongPressed = false;
        if (isColliderEnabled && onClick != null)
        {
            onClick(gameObject);
        }
    }

    private void Update()
    {
        if (!mPressed || onLongPress == null)
        {
            return;
        }
        float now = Time.realtimeSinceStartup;
        if (now < mNextLongPress || (mLongPressed && !longPressLoop))
        {
            return;
        }
        mLongPressed = true;
        mNextLongPress = now + Mathf.Max(longPressDuration, 0.01f);
        onLongPress(gameObject, true);
    }
}
