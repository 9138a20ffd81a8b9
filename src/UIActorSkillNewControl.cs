/*
 * OnPreInitialize gives every slot, study and upgrade button one shared handler per kind, so the
 * handlers tell buttons apart by the tapped object. A slot tap records the chosen slot, and equip
 * counts only once a slot is chosen. The tutorial reaches buttons by index through Get.
 */
using UnityEngine;

/// <summary>
/// The skills of the leader: the slots skills are equipped into, and per skill (by index) its
/// study and upgrade buttons, plus the button that equips the chosen skill. CompleteEvent is
/// raised once a study, upgrade or equip has been done.
/// </summary>
public class UIActorSkillNewControl : UIBaseControl
{
    public delegate void SkillDelegate();

    public event SkillDelegate CompleteEvent;

    public GameObject[] skillSlots = new GameObject[0];

    public GameObject[] studyButtons = new GameObject[0];

    public GameObject[] upgradeButtons = new GameObject[0];

    public GameObject equipButton;

    /// <summary>
    /// -1 means no slot is chosen; only a slot tap changes it, so the last choice stays after an
    /// equip.
    /// </summary>
    private int mSelectedSlot = -1;

    protected override void OnPreInitialize()
    {
        SetClick(skillSlots, SlotClickHandler);
        SetClick(studyButtons, StudyClickHandler);
        SetClick(upgradeButtons, UpgradeClickHandler);
        if (equipButton != null)
        {
            UIEventListener.Get(equipButton).onClick = EquipClickHandler;
        }
    }

    /// <summary>
    /// Null entries are skipped, so the arrays may have gaps.
    /// </summary>
    private static void SetClick(GameObject[] buttons, UIEventListener.VoidDelegate handler)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] != null)
            {
                UIEventListener.Get(buttons[i]).onClick = handler;
            }
        }
    }

    /// <summary>
    /// The index is unsigned, so one check against Length covers both ends: index 3 on three items
    /// gives null.
    /// </summary>
    private static GameObject Get(GameObject[] items, uint index)
    {
        return index < items.Length ? items[index] : null;
    }

    public GameObject GetNewbieGuideSkillSlotGameObject(uint index)
    {
        return Get(skillSlots, index);
    }

    public GameObject GetNewbieGuideSkillStudyGameObject(uint index)
    {
        return Get(studyButtons, index);
    }

    public GameObject GetNewbieGuideSkillUpgradeGameObject(uint index)
    {
        return Get(upgradeButtons, index);
    }

    public GameObject GetNewbieGuideSkillEquipGameObject()
    {
        return equipButton;
    }

    private void SlotClickHandler(GameObject go)
    {
        // IndexOf gives -1 for an object that is not in skillSlots, and equip then does nothing.
        mSelectedSlot = System.Array.IndexOf(skillSlots, go);
    }

    private void StudyClickHandler(GameObject go)
    {
        RaiseComplete();
    }

    private void UpgradeClickHandler(GameObject go)
    {
        RaiseComplete();
    }

    private void EquipClickHandler(GameObject go)
    {
        if (mSelectedSlot >= 0)
        {
            RaiseComplete();
        }
    }

    /// <summary>
    /// Study and upgrade raise the event at once, whatever slot is chosen.
    /// </summary>
    private void RaiseComplete()
    {
        if (CompleteEvent != null)
        {
            CompleteEvent();
        }
    }
}
