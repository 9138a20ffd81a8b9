using UnityEngine;

/// <summary>
/// The bar the hall's dungeon screens share: the deploy and fight buttons (their taps go to
/// onButtonClick, for the hall manager to handle) and the trial's detail panel.
/// </summary>
public class UIHallCommonControl : UIBaseControl
{
    public GameObject deployButton;

    public GameObject fightButton;

    public UITrialDetailPanel trialDetailPanel;

    /// <summary>Run with the tapped button.</summary>
    public UIEventListener.VoidDelegate onButtonClick;

    protected override void OnPreInitialize()
    {
        if (deployButton != null)
        {
            UIEventListener.Get(deployButton).onClick = ButtonClickHandler;
        }
        if (fightButton != null)
        {
            UIEventListener.Get(fightButton).onClick = ButtonClickHandler;
        }
        if (trialDetailPanel != null && trialDetailPanel.startButton != null)
        {
            UIEventListener.Get(trialDetailPanel.startButton).onClick = ButtonClickHandler;
        }
    }

    public GameObject GetDeployButton()
    {
        return deployButton;
    }

    public GameObject GetFightButton()
    {
        return fightButton;
    }

    public GameObject GetNewbieGuideTrialStartButton()
    {
        return trialDetailPanel != null ? trialDetailPanel.startButton : null;
    }

    private void ButtonClickHandler(GameObject go)
    {
        if (onButtonClick != null)
        {
            onButtonClick(go);
        }
    }
}
