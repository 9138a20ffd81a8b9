/*
 * Fills a locked role slot with a text line and a numeric cost.
 */
using UnityEngine;

public class UIChooseRoleListLockItem : MonoBehaviour
{
    public UILabel label;
    public UILabel costLabel;

    public void RefreshContent(string labelString, uint cost)
    {
        label.text = labelString;
        costLabel.text = cost.ToString();
    }
}
