/*
 * Writes a family library level's level, opened skill count, maximum skill level and maintenance
 * cost from an IllustrationItem into four labels. Any label left unassigned is skipped.
 */
using UnityEngine;
using PkgCS;

public class UIFamilyLibraryInfoListItem : MonoBehaviour
{
    public UILabel levelLabel;
    public UILabel skillMaxLabel;
    public UILabel openSkillNumLabel;
    public UILabel maintainMoneyLabel;

    /// <summary>
    /// info must not be null, because its values are read whenever a matching label is assigned.
    /// </summary>
    public void RefreshContent(IllustrationItem info)
    {
        if(levelLabel!=null)
        {
            levelLabel.text = info.LibraryLevel.ToString();
        }
        if(openSkillNumLabel!=null)
        {
            openSkillNumLabel.text = info.OpenSkillNum.ToString();
        }
        if(skillMaxLabel!=null)
        {
            skillMaxLabel.text = info.SkillMaxLevel.ToString();
        }
        if(maintainMoneyLabel!=null)
        {
            maintainMoneyLabel.text = info.MaintainMoney.ToString();
        }
    }
}
