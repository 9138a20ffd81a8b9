/*
 * Fills one property row with a name and its old and new values. Either value label can be left
 * unassigned.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISmithyStrengthenPropertyCompareItem : MonoBehaviour
{
	public UILabel keyLabel;
	public UILabel oldValueLabel;
	public UILabel newValueLabel;
	
	/// <summary>
	/// Leaving out newValueString passes null, which clears the new-value label.
	/// </summary>
	public void RefreshContent(string keyString, string oldValueString, string newValueString = null)
	{
		keyLabel.text = keyString;
		if (null != oldValueLabel)
		{
			oldValueLabel.text = oldValueString;
		}
		if (null != newValueLabel)
		{
			newValueLabel.text = newValueString;
		}
	}
}
