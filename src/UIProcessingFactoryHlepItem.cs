/*
 * One row of the processing factory help table; RefreshContent fills the level, daily-times and
 * maintenance-money labels in that order.
 */
using UnityEngine;

/// <summary>
/// 家族加工厂帮助
/// </summary>
public class UIProcessingFactoryHlepItem : MonoBehaviour
{
    public UILabel buildingLevel;
    public UILabel fusionBaseLeftTImes;
    public UILabel maintainMoney;

    public void RefreshContent(string col1, string col2, string col3)
    {
        buildingLevel.text = col1;
        fusionBaseLeftTImes.text = col2;
        maintainMoney.text = col3;       
    }
}
