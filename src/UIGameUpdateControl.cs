using UnityEngine;

/// <summary>
/// The launch screen's update and loading cover: a text, a progress bar, a turning circle and a
/// bird, over a block that stops taps to the screen below.
/// </summary>
public class UIGameUpdateControl : UIBaseControl
{
    public UILabel label;
    public GameObject block;
    public GameObject ProgressBar;
    public Transform cicle;
    public Transform bird;

    /// <summary>Shows the control with this text.</summary>
    public void SetLabel(string text)
    {
        label.text = text;
        label.gameObject.SetActive(true);
        controlEnabled = true;
    }

    public void Hide()
    {
        controlEnabled = false;
    }
}
