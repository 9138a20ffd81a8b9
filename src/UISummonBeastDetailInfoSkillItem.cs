/*
 * Fills one skill row with its icon, name and description, turning the description's [g]...[/g]
 * marks into NGUI colour markup, so "[g]50[/g]" shows as "[1eff00]50[-]".
 */
using UnityEngine;

public class UISummonBeastDetailInfoSkillItem : MonoBehaviour {

	public UITexture icon;
	public UILabel nameLabel;
    public UILabel descLabel;

	private string mGreenColor = "[1eff00]";
	private string mGreenColorReplaceMark = "[g]";
	private string mColorEnd = "[-]";
	private string mGreenColorReplaceMarkEnd = "[/g]";


	public void RefreshContent(Skill skill, bool isInitiative)
	{
		if(skill == null) return;
		icon.mainTexture = skill.SkillTexture;
		nameLabel.text = skill.Name;
        // A null description leaves the label's earlier text in place.
        if (skill.Describe != null)
            descLabel.text = skill.Describe.Replace(mGreenColorReplaceMark, mGreenColor).Replace(mGreenColorReplaceMarkEnd, mColorEnd);
	}

}
