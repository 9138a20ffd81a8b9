/*
 * A single colour swatch that tints its icon from a hex colour string and enlarges itself while
 * selected.
 */
using UnityEngine;
using PkgData;
using Assets.Scripts.Common;
using System.Globalization;

public class UIChooseRoleCustomColorListItem : MonoBehaviour
{
    public int index { get; private set; }

    public UISprite icon;

    public GameObject background;

    public GameObject selectedBackground;

    public void RefreshContent(int index, string colorString)
    {
        this.index = index;
        // Reads the first six characters as RRGGBB hex pairs: "FF8000" gives 255, 128, 0 and the
        // colour (1, about 0.5, 0, 1), with alpha always 1. A shorter string throws from
        // Substring.
        float r = int.Parse(colorString.Substring(0, 2), NumberStyles.HexNumber);
        float g = int.Parse(colorString.Substring(2, 2), NumberStyles.HexNumber);
        float b = int.Parse(colorString.Substring(4, 2), NumberStyles.HexNumber);
        icon.color = new Color((r / 255.0f), (g / 255.0f), (b / 255.0F), 1.0f);
    }

    public bool selected
    {
        set
        {
            background.SetActive(!value);
            selectedBackground.SetActive(value);
            if (value)
            {
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }
}
