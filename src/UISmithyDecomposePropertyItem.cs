/*
 * Copies a key string and a value string into two labels for one decompose property row.
 */
using UnityEngine;

public class UISmithyDecomposePropertyItem : MonoBehaviour
{
	public UILabel keyLabel;
	public UILabel valueLabel;
	
	public void RefreshContent(string keyString, string valueString)
	{
		keyLabel.text = keyString;
		valueLabel.text = valueString;
	}
}
