/*
 * Displays one on-map family member: name, profession icon, level, position text and a selected
 * marker. The info property keeps the shown record so the list's click handler can read and
 * replace it.
 */
using UnityEngine;

public class UIFamilyInMapListItem : ScrollViewAdapterItemBase
{
    public UILabel nameLabel;
    public UISprite jobSprite;
    public UILabel levelLabel;
    public UILabel positonLabel;
    public GameObject selected;
    public FamilyInMapMemberInfo info
    {
        get;
        set;
    }

    public void RefreshContent(FamilyInMapMemberInfo item)
    {
        // Stored before the checks, so info is updated even when nothing below gets drawn.
        info = item;
        // Nothing is redrawn unless the record, its character and that character's data all exist.
        if (item != null && item.character != null && item.character.data != null)
        {
            if (nameLabel != null)
            {
                nameLabel.text = item.roleName;
            }
            if (jobSprite != null)
            {
                // The profession byte is cast to the profession enum to pick the icon name.
                jobSprite.spriteName = Character.GetProfessionIconName((PkgData.CharacterProfessionType)item.character.data.bProfession);
            }
            if (levelLabel != null)
            {
                levelLabel.text = item.character.Level.ToString();
            }
            if (positonLabel != null)
            {
                positonLabel.text = FamilyManager.GetPositionString(item.position);
            }
            // Shows the marker from the record's isSelect flag. The list's click handler redraws
            // the row after changing the record.
            selected.SetActive(item.isSelect);
        }
    }
}
