/*
 * Shows one property name and its value, always prefixed with a plus sign.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class UIFWingUpgradeProperty : MonoBehaviour
{
    public UILabel propNameLable;
    public UILabel propValueLable;


    public void RefreshContent(string name, string value)
    {
        propNameLable.text = name;
        propValueLable.text = "+" + value;
        
    }
}
