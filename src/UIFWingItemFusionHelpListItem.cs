/*
 * Fills one help-table row with four given strings: building level, base and advanced remaining
 * times, and maintenance money.
 */
using UnityEngine;

public class UIFWingItemFusionHelpListItem : MonoBehaviour
{
    public UILabel buildingLevel;
    public UILabel fusionBaseLeftTImes;
    public UILabel fusionAdvancedLeftTImes;
    public UILabel maintainMoney;

    public void RefreshContent(string col1, string col2, string col3, string col4)
    {
        buildingLevel.text = col1;
        fusionBaseLeftTImes.text = col2;
        fusionAdvancedLeftTImes.text = col3;
        maintainMoney.text = col4;
    }
}
