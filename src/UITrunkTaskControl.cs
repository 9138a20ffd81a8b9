using UnityEngine;

/// <summary>
/// The trunk (main story) task bar of the hall: the current task's text, tapped to go to it, and
/// the tutorial's hint about the task shown beside it.
/// </summary>
public class UITrunkTaskControl : UIBaseControl
{
    public UILabel textBtn;

    /// <summary>The tutorial's hint and its text.</summary>
    public GameObject newbieGuideTip;
    public UILabel newbieGuideLabel;

    protected override void OnIntializeRepeat()
    {
        HideNewbieGuide();
    }

    /// <summary>Shows the tutorial's hint with that task description.</summary>
    public void ShowNewbieGuide(string taskDesc)
    {
        if (newbieGuideLabel != null)
        {
            newbieGuideLabel.text = taskDesc;
        }
        if (newbieGuideTip != null)
        {
            newbieGuideTip.SetActive(true);
        }
    }

    public void HideNewbieGuide()
    {
        if (newbieGuideTip != null)
        {
            newbieGuideTip.SetActive(false);
        }
    }
}
