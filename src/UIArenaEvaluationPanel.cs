using UnityEngine;

/// <summary>The arena result panel; its continue button shows once the result is shown.</summary>
public class UIArenaEvaluationPanel : UIBasePanel
{
    public GameObject continueButton;

    protected override void OnInitialize()
    {
        continueButton.SetActive(true);
    }

    protected override void OnInitializeRepeat()
    {
        continueButton.SetActive(true);
    }
}
