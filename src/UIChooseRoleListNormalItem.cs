/*
 * One role slot in the role list: it shows level, name and portrait for a character, or an empty
 * placeholder for null, and changes scale and label colour when selected.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class UIChooseRoleListNormalItem : MonoBehaviour
{
    public UILabel lvLabel;
    public UILabel nameLabel;
    public UITexture icon;
    public GameObject emptyGameObject;
    public GameObject unemptyGameObject;
    public GameObject selectGameObject;

    public Color selectFontColor;
    public Color unselectFontColor;

    public float selectScale = 0.9f;
    public float unselectScale = 0.8f;

    public Character data { get; private set; }

    void OnEnable()
    {
        // Each time the object is enabled it starts unselected, at unselectScale and
        // unselectFontColor, until a caller sets selected.
        this.selected = false;
    }

    public void RefreshContent(Character character)
    {
        if (character != null)
        {
            unemptyGameObject.SetActive(true);
            emptyGameObject.SetActive(false);
            lvLabel.text = character.Level.ToString();
            nameLabel.text = string.IsNullOrEmpty(character.name) ? string.Empty : character.name.ToString();
            // The portrait is loaded from ChooseRoleScene/Icon/ plus the first PrefabName element
            // plus _save; with no character data the icon is cleared.
            icon.mainTexture = character.data == null ? null : (ResourceLoader.Load("ChooseRoleScene/Icon/" + character.data.PrefabName[0] + "_save") as Texture2D);
        }
        else
        {
            unemptyGameObject.SetActive(false);
            emptyGameObject.SetActive(true);
        }
        // An empty slot keeps data null, which the panel reads as a free slot that may be clicked
        // again.
        data = character;
    }

    public bool selected
    {
        set
        {
            if (selectGameObject != null)
            {
                selectGameObject.SetActive(value);
            }

            float scale = value ? selectScale : unselectScale;

            transform.localScale = new Vector3(scale, scale, 1);

            Color color = value ? selectFontColor : unselectFontColor;

            if (lvLabel != null)
            {
                lvLabel.color = color;
            }

            if (nameLabel != null)
            {
                nameLabel.color = color;
            }
        }
    }
}
