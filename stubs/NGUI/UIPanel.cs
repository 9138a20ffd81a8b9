// Stand-in for NGUI's UIPanel: keeps the alpha the code sets and the clip region a scroll view
// moves through (baseClipRegion: centre x, y and size z, w; a zero size means the panel does not
// clip). Nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
    private float mAlpha = 1f;
    private Vector2 mClipOffset = Vector2.zero;
    private Vector4 mBaseClipRegion = Vector4.zero;
    private bool mScrollStrategy;

    /// <summary>The order panels are drawn in (higher on top). Nothing is drawn here; it is kept.</summary>
    public int depth;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    /// <summary>How far the clip region has been moved from its base; scroll views change it.</summary>
    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector4 baseClipRegion
    {
        get { return mBaseClipRegion; }
        set { mBaseClipRegion = value; }
    }

    internal bool clips
    {
        get { return mBaseClipRegion.z > 0f && mBaseClipRegion.w > 0f; }
    }

    /// <summary>The game's own addition: turns on the panel's draw-call saving for long scrolling
    /// lists. Nothing is drawn here, so the panel only remembers it.</summary>
    public void EnableScrollStrategy()
    {
        mScrollStrategy = true;
    }
}
