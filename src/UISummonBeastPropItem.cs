/*
 * Shows one fighting property on the attached label. Percentage types are formatted as the value
 * times 0.0001 times 100, so 2500 shows as 25.
 */
using Assets.Scripts.Common;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class UISummonBeastPropItem : MonoBehaviour
{
	private UILabel label;

	private void Awake()
	{
		this.label = base.GetComponent<UILabel>();
	}

	public void ShowProp(BattleEnum.FightProType type, uint val)
	{
		string propText = string.Empty;
		if (Character.IsPrecentage(type))
		{
			propText = Localization.instance.Get("SummonBeastPropPercent", new object[]
			{
				Equipment.GetFightProTypeString(type),
				val * 0.0001f * 100f
			});
		}
		else
		{
			propText = Localization.instance.Get("SummonBeastProp", new object[]
			{
				Equipment.GetFightProTypeString(type),
				val
			});
		}
		this.label.text = propText;
	}
}
