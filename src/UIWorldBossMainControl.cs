using UnityEngine;

/// <summary>
/// The world boss hall's main screen: the back button to the hall and the help button.
/// </summary>
public class UIWorldBossMainControl : UIBaseControl
{
    public GameObject backButton;
    public GameObject helpButton;

    /// <summary>Hides the UI the guide does not point at (the help button).</summary>
    public void NewbieGuideHideUI()
    {
        helpButton.SetActive(false);
    }
}
