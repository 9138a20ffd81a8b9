/*
 * Fills the strengthen panel for one equipment. It sets the current, target and max levels, the
 * cost of the next level and the total cost to reach max, with each cost coloured by whether the
 * leader's gold covers it. It also builds mTargetEquipment, a fresh copy of the same equipment one
 * level up and capped at max. The base Refresh and StrengthenControl use that copy to compare
 * properties.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISmithyStrengthenInfo : UISmithyBaseInfo
{
	public UILabel curLevelLabel;
	public UILabel curLevelLabel2;
	public UILabel targetLevelLabel;
	public UILabel maxLevelLabel;
	public UILabel costLabel;
	public UILabel maxCostLabel;
	public UILabel equipLabel;
    public UILabel levelupLabel;

	public void Initialize()
	{
	}

	/// <summary>
	/// Does nothing when the equipment is null, so labels keep their previous values; a null
	/// character is an equipment nobody wears.
	/// </summary>
	public void RefreshContent(Character character, Equipment equipment)
	{
		if (equipment == null)
		{
			return;
		}
		mCharacter = character;
		mSource = equipment;
		// A new Equipment from the id, so changing its level leaves the source untouched.
		mTargetEquipment = new Equipment(equipment.id);
		if (mSource.strengthenLv >= mSource.maxStrengthenLv)
		{
			mTargetEquipment.strengthenLv = mSource.strengthenLv;
		}
		else
		{
			mTargetEquipment.strengthenLv = mSource.strengthenLv + 1;
		}
		// Called after the target is set, so the base panel can compare source and target.
		Refresh ();
		curLevelLabel.text = equipment.strengthenLv.ToString ();
		curLevelLabel2.text = equipment.strengthenLv.ToString ();
		if (equipment.maxStrengthenLv <= equipment.strengthenLv) {
			targetLevelLabel.text = equipment.maxStrengthenLv.ToString ();
			maxLevelLabel.text = equipment.maxStrengthenLv.ToString ();
			costLabel.text = "0";
			maxCostLabel.text = "0";
		} else {
			targetLevelLabel.text = (equipment.strengthenLv + 1) + string.Empty;
			maxLevelLabel.text = equipment.maxStrengthenLv.ToString ();
			uint ownedMoney = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
			uint cost = Singleton<EquipmentStrengthenDataManager>.GetInstance ().GetStrengthenMoney (equipment.strengthenLv, equipment.quality);
			costLabel.text = cost.ToString ();
			costLabel.color = UITools.GetMoneyColor (ownedMoney >= cost);
			uint allCost = 0;
			// Adds the per-level costs from the current level up to max minus one. For example,
			// level 3 with max 5 sums the costs of levels 3 and 4.
			for (uint i = equipment.strengthenLv; i < equipment.maxStrengthenLv; i++) {
				allCost += Singleton<EquipmentStrengthenDataManager>.GetInstance ().GetStrengthenMoney (i, equipment.quality);
			}
			maxCostLabel.text = allCost.ToString ();
			maxCostLabel.color = UITools.GetMoneyColor (ownedMoney >= allCost);
		}
        Equipment previewEquipment = new Equipment(equipment.id);
        if (equipment.strengthenLv < equipment.maxStrengthenLv) {
            previewEquipment.strengthenLv = equipment.strengthenLv + 1;
        } else {
            previewEquipment.strengthenLv = equipment.strengthenLv;
        }
		// Shows the current level and the step, for example "4  +  1", or "+  0" at max.
		levelupLabel.text = equipment.strengthenLv + "  +  "+ (mTargetEquipment.strengthenLv - equipment.strengthenLv);
	}
}
