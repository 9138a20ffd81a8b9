/*
 * A dialog that changes a member's family position. Init, called from the member detail pane,
 * records the target, clears the selection and fills each position item with the manager's count
 * for that position. It then turns on the toggle of the member's current position. The four toggle
 * callbacks store the chosen position in selectedPosition when their toggle turns on. onOkClick
 * rejects an empty choice or a full position; otherwise it sends the request and hides the dialog.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilySetPositionBox : MonoBehaviour {

    public UILabel title;
    public UIEventListener okBtn;
    public UIEventListener noBtn;
    public UIFamilySetPositionBoxItem[] positionItems;

    private byte selectedPosition;
    private ulong targetRoleId;
    
    void Awake()
    {
        if (okBtn != null)
        {
            okBtn.onClick = onOkClick;
        }
        if (noBtn != null)
        {
            noBtn.onClick = onNoClick;
        }
        // A missing item array is only logged here. Init and GetFullFlag check for it again
        // themselves.
        if (positionItems == null)
        {
            ssLogger.LogError("Read positionItems null");
            return;
        }
    }

    FamilyMemberInfo _memberInfo;
    public void Init(FamilyMemberInfo info)
    {
        if (info == null)
        {
            return;
        }
        _memberInfo = info;
        // A selectedPosition of 0 means nothing has been chosen; onOkClick treats it as unset.
        selectedPosition = 0;
        targetRoleId = info.roleId;

        if (title != null)
        {
            title.text = Localization.instance.Get("FAMILY_SELECT_POSITION_TITLE", info.roleName);
        }
        
        if (positionItems != null)
        {
            UIFamilySetPositionBoxItem currentRankItem = null;
            for (int i = 0; i < positionItems.Length; ++i)
            {
                UIFamilySetPositionBoxItem item = positionItems[i];
                if (item != null)
                {
                    // An item for which the manager returns no count is not re-initialised, so its
                    // previous labels, toggle and fullFlag remain.
                    OfficerPositionNum positionNum = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().GetPositionNum(item.position);
                    if (positionNum != null)
                    {
                        item.Init(positionNum);
                    }
                    // The item matching the member's current position is remembered so its toggle
                    // can be turned on after all items are reset.
                    if (info.position == item.position)
                    {
                        currentRankItem = item;
                    }
                }
            }
            if (currentRankItem != null)
            {
                currentRankItem.toggle.value = true;
            }
        }
    }

    void onOkClick(GameObject obj)
    {
        // With no choice made, a tip is shown and the dialog stays open.
        if (selectedPosition == 0)
        {
            string toastStr = Localization.instance.Get("FAMILY_SELECT_NOTE");
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(toastStr, null);
        }
        else if (GetFullFlag(selectedPosition))
        {
            FamilyMessage.ShowSetPositionResult((byte)PkgCS.MANAGE_FAMILY_POSITION_ERRORCODE.MFP_ERR_NOT_ENOUGH);
        }
        else
        {
            // The dialog hides only after a request has actually been sent. The request uses the
            // stored member's role id.
            if (targetRoleId != 0)
            {
                Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().RequestSetMemberPosition(_memberInfo.roleId, selectedPosition);
                this.gameObject.SetActive(false);
            }
        }
    }

    bool GetFullFlag(byte selectPosition)
    {
        // This returns the fullFlag of the first item whose position equals the current selection.
        // It returns false if no item matches or the array is missing, so an unmatched position is
        // never reported as full.
        if (positionItems == null)
        {
            ssLogger.LogError("Read positionItems null");
            return false;
        }
        for (int i = 0; i < positionItems.Length; ++i)
        {
            UIFamilySetPositionBoxItem item = positionItems[i];
            if (item != null && item.position == selectedPosition)
            {
                return item.fullFlag;
            }
        }
        return false;
    }

    void onNoClick(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }

    public void onVisePresidentChoose()
    {
		// UIToggle.current is the toggle whose change fired this callback. Only the switch to on
		// stores a value, so the switch-off of the previous toggle never clears the choice.
		if(UIToggle.current.value)
		{
			selectedPosition = (int) PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_VICE_PRESIDENT;
		}
    }
    public void onStateManChoose()
    {
		if(UIToggle.current.value)
		{
        	selectedPosition = (int)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_SENIOR_STATESMEN;
		}
    }
    public void onOfficerChoose()
    {
		if(UIToggle.current.value)
		{
        	selectedPosition = (int)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_OFFICER;
		}
    }
    public void onMemberChoose()
    {
		if(UIToggle.current.value)
		{
        	selectedPosition = (int)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_MEMBER;
		}
    }
    
}
