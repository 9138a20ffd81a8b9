using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The leader (or teammate) info window: one view per ViewType (detail, equipment, skills,
/// awakening, whose panel opens the awakening upgrade), the character's equipment slots, the awaken
/// and close buttons, and the info of the equipment in the focused slot. EquipmentChange puts an
/// equipment into a slot and raises EquipCompleteEvent.
/// </summary>
public class UILeaderInfoTabControl : UIBaseTabBarControl
{
    /// <summary>The views of the window, in the order of viewPanels.</summary>
    public enum ViewType
    {
        Detail,
        Equipment,
        Skill,
        JUEXING,
    }

    public delegate void EquipDelegate();

    /// <summary>Raised once an equipment has been put into a slot.</summary>
    public event EquipDelegate EquipCompleteEvent;

    /// <summary>The view shown for each ViewType.</summary>
    public GameObject[] viewPanels = new GameObject[0];

    /// <summary>The equipment slots, by Equipment.EquipPosition; a slot not yet open is hidden.</summary>
    public GameObject[] equipmentSlots = new GameObject[0];

    public GameObject awakeButton;

    public GameObject closeButton;

    /// <summary>On the awakening (JUEXING) view: opens the character's awakening upgrade screen.</summary>
    public GameObject juexingUpgradeButton;

    /// <summary>The equipment in the focused slot and its strengthen button.</summary>
    public UILeaderEquipmentInfo equipmentInfo;

    /// <summary>The character shown (set by whoever opens the window).</summary>
    public Character character;

    /// <summary>The slot last tapped.</summary>
    public Equipment.EquipPosition mCurFocusPosition;

    private ViewType mCurrentViewType = ViewType.Detail;

    public ViewType currentViewType
    {
        get { return mCurrentViewType; }
    }

    protected override void OnPreInitialize()
    {
        for (int i = 0; i < equipmentSlots.Length; i++)
        {
            if (equipmentSlots[i] != null)
            {
                UIEventListener.Get(equipmentSlots[i]).onClick = SlotClickHandler;
            }
        }
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
        if (awakeButton != null)
        {
            UIEventListener.Get(awakeButton).onClick = AwakeClickHandler;
        }
        if (juexingUpgradeButton != null)
        {
            UIEventListener.Get(juexingUpgradeButton).onClick = JuexingUpgradeClickHandler;
        }
    }

    protected override void OnIntializeRepeat()
    {
        ChangeViewType(mCurrentViewType);
    }

    public override void OnBack()
    {
        controlEnabled = false;
    }

    /// <summary>Shows the view of that type in place of the one shown.</summary>
    public void ChangeViewType(ViewType type)
    {
        PreChangeView();
        mCurrentViewType = type;
        PostChangeView();
    }

    protected override void OnPreChangeView()
    {
        SetViewActive(mCurrentViewType, false);
    }

    protected override void OnPostChangeView()
    {
        SetViewActive(mCurrentViewType, true);
        if (equipmentInfo != null)
        {
            equipmentInfo.gameObject.SetActive(false);
        }
    }

    private void SetViewActive(ViewType type, bool active)
    {
        int index = (int)type;
        if (index >= 0 && index < viewPanels.Length && viewPanels[index] != null)
        {
            viewPanels[index].SetActive(active);
        }
    }

    /// <summary>The slot at that index (null when there is none).</summary>
    public GameObject GetNewbieGuideEquipmentSlot(int index)
    {
        if (index < 0 || index >= equipmentSlots.Length)
        {
            return null;
        }
        return equipmentSlots[index];
    }

    /// <summary>Whether the slot at that index is open (shown).</summary>
    public bool IsEquipmentSlotOpen(int index)
    {
        GameObject slot = GetNewbieGuideEquipmentSlot(index);
        return slot != null && slot.activeSelf;
    }

    /// <summary>The first slot that holds an equipment, which can then be strengthened.</summary>
    public GameObject GetNewbieGuideStrengthenEnableEquipment()
    {
        if (character == null || character.EquipmentList == null)
        {
            return null;
        }
        for (int i = 0; i < character.EquipmentList.Count && i < equipmentSlots.Length; i++)
        {
            if (character.EquipmentList[i] != null && IsEquipmentSlotOpen(i))
            {
                return equipmentSlots[i];
            }
        }
        return null;
    }

    public GameObject GetAwakeBtnGameObject()
    {
        return awakeButton;
    }

    public GameObject GetNewbieGuideCloseGameObject()
    {
        return closeButton;
    }

    /// <summary>
    /// Puts the equipment into the character's slot at that position and raises
    /// EquipCompleteEvent; with showInfo the slot gets the focus and its info is shown.
    /// </summary>
    public void EquipmentChange(Equipment.EquipPosition position, Equipment equipment, bool showInfo)
    {
        if (character == null)
        {
            return;
        }
        int index = (int)position;
        while (character.EquipmentList.Count <= index)
        {
            character.EquipmentList.Add(null);
        }
        character.EquipmentList[index] = equipment;
        if (showInfo)
        {
            ShowSlotInfo(position);
        }
        if (EquipCompleteEvent != null)
        {
            EquipCompleteEvent();
        }
    }

    private void SlotClickHandler(GameObject go)
    {
        for (int i = 0; i < equipmentSlots.Length; i++)
        {
            if (equipmentSlots[i] == go)
            {
                ShowSlotInfo((Equipment.EquipPosition)i);
                return;
            }
        }
    }

    private void ShowSlotInfo(Equipment.EquipPosition position)
    {
        mCurFocusPosition = position;
        if (equipmentInfo == null)
        {
            return;
        }
        int index = (int)position;
        Equipment equipment = character != null && index < character.EquipmentList.Count ? character.EquipmentList[index] : null;
        equipmentInfo.Show(equipment);
    }

    private void AwakeClickHandler(GameObject go)
    {
        ChangeViewType(ViewType.JUEXING);
    }

    /// <summary>
    /// The awakening upgrade screen takes the window's place, on its character; its back button
    /// brings the window back on this view (UIJuexingUpgradeControl.DisablePanel).
    /// </summary>
    private void JuexingUpgradeClickHandler(GameObject go)
    {
        UIBaseControl upgrade = MonoSingleton<UIHallManager>.GetInstance().juexingUpgradeControl;
        controlEnabled = false;
        upgrade.controlEnabled = true;
        ((UIJuexingUpgradeControl)upgrade).Refresh(character);
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
