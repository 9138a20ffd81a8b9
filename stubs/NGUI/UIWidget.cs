// Stand-in for NGUI's UIWidget: the base of every drawn element. It keeps the colour, alpha and
// size the code sets; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    private Color mColor = Color.white;
    private int mWidth = 100;
    private int mHeight = 100;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value; }
    }
}
