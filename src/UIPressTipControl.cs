using UnityEngine;

/// <summary>
/// A tip shown while something is held: the text at a world position plus an offset, in the
/// given colour; HideTip takes it away. Pivot, font size and spacing are kept for the layout.
/// </summary>
public class UIPressTipControl : UIBaseControl
{
    public UILabel tipLabel;

    public UIWidget.Pivot pivot;
    public int fontSize;
    public Vector2 spacing;

    public void ShowTip(string text, Vector3 position, Vector3 offset, UIWidget.Pivot tipPivot, int tipFontSize, Vector2 tipSpacing, Color color)
    {
        tipLabel.text = text;
        tipLabel.color = color;
        tipLabel.transform.position = position;
        tipLabel.transform.localPosition += offset;
        pivot = tipPivot;
        fontSize = tipFontSize;
        spacing = tipSpacing;
        controlEnabled = true;
    }

    public void HideTip()
    {
        controlEnabled = false;
    }
}
