/*
 * Slot for one equipped item in the compose view. RefreshContent shows its icon and level and
 * enables the collider only when there is equipment. ComposeCompelet repeats that refresh once
 * composing finishes, recomputes the character's equipment values, plays the upgrade effect,
 * unlocks the screen and raises ComposeEffectAllCompleteEvent. Selected and equipped state exist
 * only as the active state of their marker objects.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UISmithyComposeBagItem : MonoBehaviour
{
    public delegate void ComposeEffectAllCompleteDelegate(UISmithyComposeBagItem item);
    public event ComposeEffectAllCompleteDelegate ComposeEffectAllCompleteEvent;

    public UITexture equipIcon;
    public UILabel levelLabel;
    public GameObject selectedMark;
    public GameObject equipedMark;
    public UITeammateEffectItem completeEffect;


    private Character mCharacter;

    public Equipment equipment { get; private set; }

    public bool IsSelected
    {
        get { return selectedMark.activeSelf; }
        set { selectedMark.SetActive(value); }
    }

    public bool IsEquiped
    {
        get { return equipedMark.activeSelf; }
        set { equipedMark.SetActive(value); }
    }

    public void RefreshContent(Character character, Equipment data)
    {
        mCharacter = character;

        equipment = data;
        if (data != null)
        {
            equipIcon.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetItemTexture(data.icon);
            // The collider is enabled only for a filled slot, so input cannot hit an empty slot.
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

    public void ComposeCompelet()
    {
        // Uses the character and equipment from the last RefreshContent. That call must have
        // received a character, because ResetEquipmentValue is called on it.
        RefreshContent(mCharacter, equipment);

        mCharacter.ResetEquipmentValue();
        MonoSingleton<UIHallManager>.GetInstance().teammateEffectControl.ShowUpgradeBomb(completeEffect.transform.position);
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();

        if (ComposeEffectAllCompleteEvent != null)
        {
            ComposeEffectAllCompleteEvent(this);
        }
    }
}
