using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The details of a guild picked in the guild list (its name, level, power, leader and members),
/// opened by RefreshContent and closed by its close button.
/// </summary>
public class UIFamilyDetailComplaintControl : UIBaseControl
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel fightPointLabel;
    public UILabel ownerLabel;
    public UILabel memberLabel;
    public GameObject closeButton;

    protected override void OnPreInitialize()
    {
        UIEventListener.Get(closeButton).onClick = CloseClickHandler;
    }

    /// <summary>Shows the guild's details (nothing for no guild).</summary>
    public void RefreshContent(CreatedFamilyInfo info)
    {
        if (info == null)
        {
            return;
        }
        controlEnabled = true;
        nameLabel.text = info.familyName;
        levelLabel.text = info.familyLevel.ToString();
        fightPointLabel.text = info.fightPoint.ToString();
        ownerLabel.text = info.ownerRoleName;
        memberLabel.text = info.familyCurMemberNum + "/" + info.familyMaxMemberNum;
    }

    public override void OnBack()
    {
        CloseClickHandler(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
