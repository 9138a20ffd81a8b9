/*
 * One equipment slot in the decompose bag. RefreshContent draws the icon and the "Lv." strengthen
 * level, and disables the collider for an empty slot. DecomposeCompelet redraws the slot, resets
 * the character's equipment values, plays the upgrade burst, unlocks the screen and raises the
 * completion event with this slot.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UISmithyDecomposeBagItem : MonoBehaviour
{
	public delegate void DecomposeEffectAllCompleteDelegate(UISmithyDecomposeBagItem item);

	public UITexture equipIcon;

	public UILabel levelLabel;

	public GameObject selectedMark;

	public GameObject equipedMark;

	public UITeammateEffectItem completeEffect;

	private Character mCharacter;

	public Equipment equipment
	{
		get;
		private set;
	}

	public bool IsSelected
	{
		get
		{
			// The marker object's active flag is the only storage for this state.
			return selectedMark.activeSelf;
		}
		set
		{
			selectedMark.SetActive(value);
		}
	}

	public bool IsEquiped
	{
		get
		{
			return equipedMark.activeSelf;
		}
		set
		{
			equipedMark.SetActive(value);
		}
	}

	public event DecomposeEffectAllCompleteDelegate DecomposeEffectAllCompleteEvent;

	public void RefreshContent(Character character, Equipment data)
	{
		mCharacter = character;
		equipment = data;
		if (data != null)
		{
			equipIcon.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetItemTexture(data.icon);
			GetComponent<BoxCollider>().enabled = true;
			levelLabel.text = "Lv." + data.strengthenLv;
		}
		else
		{
			// Without an enabled collider, an empty slot receives no clicks.
			GetComponent<BoxCollider>().enabled = false;
			equipIcon.mainTexture = null;
			levelLabel.text = null;
		}
	}

	public void DecomposeCompelet()
	{
		RefreshContent(mCharacter, equipment);
		// mCharacter must be set by an earlier RefreshContent, or this call has no character to
		// reset.
		mCharacter.ResetEquipmentValue();
		MonoSingleton<UIHallManager>.GetInstance().teammateEffectControl.ShowUpgradeBomb(completeEffect.transform.position);
		// The screen lock is released before listeners are notified.
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		if (this.DecomposeEffectAllCompleteEvent != null)
		{
			this.DecomposeEffectAllCompleteEvent(this);
		}
	}
}
