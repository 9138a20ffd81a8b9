using UnityEngine;

/// <summary>
/// One hero cell of a lineup (a raid target's team): icon, name, level and, when given, fight value.
/// </summary>
public class UIActorDetailCommonInfo : MonoBehaviour
{
    public UITexture icon;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel fightValueLabel;

    /// <summary>Shows the hero; a fightValue of 0 hides the fight value.</summary>
    public void RefreshCharacter(Character character, uint fightValue)
    {
        if (character == null)
        {
            return;
        }
        if (icon != null)
        {
            icon.mainTexture = character.GetIconTextrue();
        }
        if (nameLabel != null)
        {
            nameLabel.text = character.name;
        }
        if (levelLabel != null)
        {
            levelLabel.text = character.Level.ToString();
        }
        if (fightValueLabel != null)
        {
            fightValueLabel.gameObject.SetActive(fightValue != 0u);
            fightValueLabel.text = fightValue.ToString();
        }
    }
}
