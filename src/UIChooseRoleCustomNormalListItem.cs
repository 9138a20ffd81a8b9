/*
 * One part icon in the part list: it stores the AvatarItem it shows, loads the matching icon
 * texture for the given character, and enlarges itself while selected.
 */
using UnityEngine;
using PkgData;
using Assets.Scripts.Common;
using PkgCS;

public class UIChooseRoleCustomNormalListItem : MonoBehaviour
{
    public int index { get; private set; }

    public UITexture icon;

    public GameObject background;

    public GameObject selectedBackground;

    public AvatarItem data { get; private set; }

    public void RefreshContent(int index, AvatarItem data, Character character)
    {
        this.index = index;
        this.data = data;

        // A null item leaves the icon blank, and the list's selection check then skips this entry.
        if (data == null)
        {
            icon.mainTexture = null;
        }
        else
        {
            string iconString = Singleton<AvatarDataManager>.GetInstance().GetIconString(data.data, character);
            Texture2D texture = MonoSingleton<UIResourcesPool>.GetInstance().GetAvatorIconTexture(iconString);
            icon.mainTexture = texture;
        }
    }

    /// <summary>
    /// The texture reference is dropped whenever the object is disabled; RefreshContent sets it
    /// again.
    /// </summary>
    void OnDisable()
    {
        icon.mainTexture = null;
    }

    public bool selected
    {
        set
        {
            background.SetActive(!value);
            selectedBackground.SetActive(value);
            if (value)
            {
                transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }
}
