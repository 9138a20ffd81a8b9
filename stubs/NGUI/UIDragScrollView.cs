// Stand-in for NGUI's UIDragScrollView: put on the items of a scroll view, it passes the presses
// and drags it receives on to that scroll view. SetIsPress is the game's own addition.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    private bool mPressed;

    private void Start()
    {
        if (scrollView == null)
        {
            scrollView = GetComponentInParent<UIScrollView>();
        }
    }

    /// <summary>Starts or ends the press this item passes to its scroll view.</summary>
    public void SetIsPress(bool pressed)
    {
        if (mPressed == pressed)
        {
            return;
        }
        mPressed = pressed;
        if (scrollView != null)
        {
            scrollView.Press(pressed);
        }
    }

    private void OnPress(bool pressed)
    {
        if (enabled)
        {
            SetIsPress(pressed);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (enabled && mPressed && scrollView != null)
        {
            scrollView.Drag(delta);
        }
    }
}
