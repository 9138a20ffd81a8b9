// Stand-in for NGUI's UIScrollView: moves its content (the widgets under it) behind the clip
// region of its panel. Moving the content by d moves this object by d and the panel's clipOffset
// by -d, as NGUI does. The view is the panel's clip region; a panel that does not clip has no
// view, so nothing overflows it and drags do not move. Nothing is drawn.
// GetCurOffPercent, IsFitFull, ScrollToShow, pixelPositionOnReset and the two-argument
// MoveRelative are the game's own additions to NGUI.
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    /// <summary>Called when a drag of the content ends.</summary>
    public OnDragNotification onDragFinished;

    /// <summary>Where ResetPosition puts the content: this far (in pixels) from where it started.</summary>
    public Vector2 pixelPositionOnReset = Vector2.zero;

    private bool mHaveStart;
    private Vector3 mStartPosition;
    private Vector2 mStartClipOffset;
    private bool mPressed;
    private bool mDragStarted;

    private void Awake()
    {
        RememberStart();
    }

    /// <summary>Puts the content back where it started, moved by pixelPositionOnReset.</summary>
    /// <summary>Every move here is instant, so whether to glide changes nothing.</summary>
    public void ResetPosition(bool smooth)
    {
        ResetPosition();
    }

    public void ResetPosition()
    {
        RememberStart();
        transform.localPosition = mStartPosition + new Vector3(pixelPositionOnReset.x, pixelPositionOnReset.y, 0f);
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.clipOffset = mStartClipOffset - pixelPositionOnReset;
        }
    }

    /// <summary>Moves the content by the given amount. Every move here is instant, so the second
    /// argument (move at once rather than glide) changes nothing.</summary>
    public void MoveRelative(Vector3 relative, bool instant)
    {
        RememberStart();
        transform.localPosition = transform.localPosition + relative;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.clipOffset = panel.clipOffset - new Vector2(relative.x, relative.y);
        }
    }

    /// <summary>True when the content is wider or taller than the view.</summary>
    public bool IsFitFull()
    {
        Vector2 vMin, vMax, cMin, cMax;
        if (!GetView(out vMin, out vMax) || !GetContent(out cMin, out cMax))
        {
            return false;
        }
        return cMax.x - cMin.x > vMax.x - vMin.x || cMax.y - cMin.y > vMax.y - vMin.y;
    }

    /// <summary>How far the content is scrolled, from 0 (at its start) to 1 (at its end): across
    /// when it is wider than the view, else down when it is taller; 0 when it fits.</summary>
    public float GetCurOffPercent()
    {
        Vector2 vMin, vMax, cMin, cMax;
        if (!GetView(out vMin, out vMax) || !GetContent(out cMin, out cMax))
        {
            return 0f;
        }
        float room = (cMax.x - cMin.x) - (vMax.x - vMin.x);
        if (room > 0f)
        {
            return Mathf.Clamp01((vMin.x - cMin.x) / room);
        }
        room = (cMax.y - cMin.y) - (vMax.y - vMin.y);
        if (room > 0f)
        {
            return Mathf.Clamp01((cMax.y - vMax.y) / room);
        }
        return 0f;
    }

    /// <summary>Moves the content so that it covers the view (or, when smaller, lies inside it).
    /// True if it had to move.</summary>
    public bool RestrictWithinBounds()
    {
        Vector2 vMin, vMax, cMin, cMax;
        if (!GetView(out vMin, out vMax) || !GetContent(out cMin, out cMax))
        {
            return false;
        }
        Vector2 d = new Vector2(Constrain(cMin.x, cMax.x, vMin.x, vMax.x), Constrain(cMin.y, cMax.y, vMin.y, vMax.y));
        if (d.x == 0f && d.y == 0f)
        {
            return false;
        }
        MoveRelative(new Vector3(d.x, d.y, 0f), true);
        return true;
    }

    /// <summary>Scrolls so that the given object, one of the content's, is in view.</summary>
    public void ScrollToShow(GameObject go)
    {
        Vector2 vMin, vMax, tMin, tMax;
        if (go == null || !GetView(out vMin, out vMax))
        {
            return;
        }
        if (!NGUITools.CalculateBounds(transform, go.transform, out tMin, out tMax))
        {
            Vector3 p = transform.InverseTransformPoint(go.transform.position);
            tMin = new Vector2(p.x, p.y);
            tMax = tMin;
        }
        float dx = tMax.x - tMin.x > vMax.x - vMin.x ? vMin.x - tMin.x : Constrain(tMin.x, tMax.x, vMin.x, vMax.x);
        float dy = tMax.y - tMin.y > vMax.y - vMin.y ? vMax.y - tMax.y : Constrain(tMin.y, tMax.y, vMin.y, vMax.y);
        if (dx != 0f || dy != 0f)
        {
            MoveRelative(new Vector3(dx, dy, 0f), true);
        }
        RestrictWithinBounds();
    }

    /// <summary>A press on the content starts (true) or ends (false); UIDragScrollView sends it.</summary>
    internal void Press(bool pressed)
    {
        if (pressed)
        {
            mPressed = true;
            mDragStarted = false;
            return;
        }
        if (!mPressed)
        {
            return;
        }
        mPressed = false;
        RestrictWithinBounds();
        if (mDragStarted)
        {
            mDragStarted = false;
            if (onDragFinished != null)
            {
                onDragFinished();
            }
        }
    }

    /// <summary>The content is dragged by delta, along the directions in which it overflows the
    /// view.</summary>
    internal void Drag(Vector2 delta)
    {
        Vector2 vMin, vMax, cMin, cMax;
        if (!GetView(out vMin, out vMax) || !GetContent(out cMin, out cMax))
        {
            return;
        }
        float dx = cMax.x - cMin.x > vMax.x - vMin.x ? delta.x : 0f;
        float dy = cMax.y - cMin.y > vMax.y - vMin.y ? delta.y : 0f;
        if (dx == 0f && dy == 0f)
        {
            return;
        }
        mDragStarted = true;
        MoveRelative(new Vector3(dx, dy, 0f), true);
    }

    private void RememberStart()
    {
        if (mHaveStart)
        {
            return;
        }
        mHaveStart = true;
        mStartPosition = transform.localPosition;
        UIPanel panel = GetComponent<UIPanel>();
        mStartClipOffset = panel != null ? panel.clipOffset : Vector2.zero;
    }

    /// <summary>The view, in this object's space.</summary>
    private bool GetView(out Vector2 min, out Vector2 max)
    {
        min = Vector2.zero;
        max = Vector2.zero;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel == null || !panel.clips)
        {
            return false;
        }
        Vector4 r = panel.baseClipRegion;
        Vector2 centre = new Vector2(r.x, r.y) + panel.clipOffset;
        min = new Vector2(centre.x - r.z * 0.5f, centre.y - r.w * 0.5f);
        max = new Vector2(centre.x + r.z * 0.5f, centre.y + r.w * 0.5f);
        return true;
    }

    /// <summary>The content, in this object's space.</summary>
    private bool GetContent(out Vector2 min, out Vector2 max)
    {
        return NGUITools.CalculateBounds(transform, transform, out min, out max);
    }

    /// <summary>How far to move a span so that it covers the view when it is bigger, or lies inside
    /// it when it is smaller.</summary>
    private static float Constrain(float min, float max, float viewMin, float viewMax)
    {
        if (max - min > viewMax - viewMin)
        {
            if (min > viewMin)
            {
                return viewMin - min;
            }
            if (max < viewMax)
            {
                return viewMax - max;
            }
            return 0f;
        }
        if (min < viewMin)
        {
            return viewMin - min;
        }
        if (max > viewMax)
        {
            return viewMax - max;
        }
        return 0f;
    }
}
