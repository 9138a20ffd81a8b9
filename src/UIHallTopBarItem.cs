using UnityEngine;

/// <summary>
/// One count on a top bar (money, diamonds, guild funds ...): its value and the "+" button beside
/// it that leads to where more is got.
/// </summary>
public class UIHallTopBarItem : MonoBehaviour
{
    public HallTopBarItemType type;
    public UILabel valueLabel;
    public GameObject addButton;

    /// <summary>Shows the value.</summary>
    public void SetValue(int value)
    {
        SetValue(value, 0);
    }

    /// <summary>Shows the value, as "value/max" when max is above 0.</summary>
    public void SetValue(int value, int max)
    {
        if (valueLabel != null)
        {
            valueLabel.text = max > 0 ? value + "/" + max : value.ToString();
        }
    }
}
