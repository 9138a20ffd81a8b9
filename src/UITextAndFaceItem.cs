using UnityEngine;

/// <summary>
/// A chat text that may carry faces. Formart writes the content into the label and takes the
/// label's height as its own, so a chat bubble can be sized to it.
/// </summary>
public class UITextAndFaceItem : MonoBehaviour
{
    public UILabel label;

    public int height { get; private set; }

    public void Formart(string content)
    {
        label.text = content;
        height = label.height;
    }
}
