// Stand-in for NGUI's UILabel: keeps the text, colour and gradient the code sets; nothing is
// drawn.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField]
    private string mText = string.Empty;

    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    /// <summary>The text shown; setting null shows nothing (an empty text).</summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; }
    }
}
