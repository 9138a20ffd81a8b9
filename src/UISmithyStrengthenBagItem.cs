/*
 * One bag slot for an equipment: it shows the icon and strengthen level and toggles the selected
 * and equipped marks. StrengthenCompelet applies a new level, refreshes the slot, recalculates the
 * owner's equipment values and plays an upgrade burst. Half a second later it raises
 * StrengthenEffectAllCompleteEvent.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISmithyStrengthenBagItem : MonoBehaviour
{
	public event StrengthenEffectAllCompleteDelegate StrengthenEffectAllCompleteEvent;

	public UITexture 	equipIcon;
	public UILabel 		levelLabel;
	public GameObject 	selectedMark;
	public GameObject 	equipedMark;
	public UITeammateEffectItem completeEffect;

	public Equipment 		equipment { get; private set;}
	
	/// <summary>
	/// Selection and equipped state are the active flags of their mark objects, not separate
	/// fields.
	/// </summary>
	public bool IsSelected
	{
		get { return selectedMark.activeSelf; }
		set { selectedMark.SetActive(value); }
	}
	
	public bool IsEquiped
	{
		get{return equipedMark.activeSelf; }
		set{equipedMark.SetActive(value); }
	}

	public delegate void StrengthenEffectAllCompleteDelegate(UISmithyStrengthenBagItem item);

	private Character		mCharacter;
	
	/// <summary>
	/// A null equipment empties the slot and turns off its BoxCollider, so the empty slot does not
	/// react to input.
	/// </summary>
	public void RefreshContent(Character character, Equipment data)
	{
		mCharacter = character;
		equipment = data;
		if(null != data)
		{
			equipIcon.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetItemTexture(data.icon);
            GetComponent<BoxCollider>().enabled = true;
            levelLabel.text = "Lv." + data.strengthenLv;
		}
		else
		{
			GetComponent<BoxCollider>().enabled = false;
			equipIcon.mainTexture = null;
			levelLabel.text = null;
		}
	}
    public void StrengthenCompelet(uint levelup)
    {
        // Ignores the call at max level or when levelup is below the current level. A levelup
        // equal to the current level still replays the effect.
        if (equipment.strengthenLv >= equipment.maxStrengthenLv || equipment.strengthenLv > levelup)
        {
            return;
        }
        equipment.strengthenLv = levelup;
        RefreshContent(mCharacter, equipment);
        mCharacter.ResetEquipmentValue();
		MonoSingleton<UIHallManager>.GetInstance ().teammateEffectControl.ShowUpgradeBomb (completeEffect.transform.position);
		// Invoke finds the handler by its string name, so renaming EffectCompleteHandler silently
		// stops the event.
		Invoke ("EffectCompleteHandler", 0.5f);
    }

	void EffectCompleteHandler()
	{
		if (null != StrengthenEffectAllCompleteEvent) {
			StrengthenEffectAllCompleteEvent (this);		
		}
	}
}
