/*
 * Shows the detail pane for one selected family member, along with the actions that can be taken
 * on that member. Awake caches the family manager and the family id, subscribes to member
 * selection and wires the mail and add-friend buttons. It then hands the permission-gated buttons
 * to the manager through SetBtnEnableBaseOnRight. A selection, whether it comes through the event
 * or a direct RefreshContent call, is stored in mInfo, and every click handler reads that field.
 * The forbid-talk, boss-transfer and remove actions first show an OK/Cancel box and only send
 * their request from the OK callback, which reads mInfo again at that moment.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyMemberInfo : MonoBehaviour {

    public UILabel enterTime;
    public UILabel position;
    public UILabel honorTitle;
    public UILabel shutUpOperLabel;

    public UIEventListener mailBtn;
    public UIEventListener addFriendBtn;
    public UIEventListener forbiddenBtn;
    public UIEventListener positionManageBtn;
    public UIEventListener removeMemberBtn;
    public UIEventListener bossTransformBtn;

    public UIFamilySetPositionBox setPositionBox;

    public UITable btnTable;

    private UICommSocialPlayerItem socialPlayerItem;

    private FamilyManager familyManager;
    private FamilyMemberInfo mInfo;
    private ulong familyId;

    void Awake()
    {
        familyManager = Singleton<FamilyManager>.GetInstance();
        // The family id is read once here and reused by every management request, so it reflects
        // the family the player belonged to when this component woke.
        familyId = familyManager.belongInfo.familyId;
        familyManager.SelectMemeberEvent += HandleSelectMemeberEvent;


        if(mailBtn != null)
        {
            mailBtn.onClick = mailBtnClick;
            // Both buttons start hidden. SetBtnEnableBaseOnRight just below shows add-friend again
            // whenever the manager exists, while the mail button stays hidden.
            mailBtn.gameObject.SetActive(false);
        }
        if(addFriendBtn != null)
        {
            addFriendBtn.onClick = addFriendBtnClick;
            addFriendBtn.gameObject.SetActive(false);
        }
        // This runs again on every RefreshContent, so the rights-based buttons and the table
        // layout are reapplied each time a member is shown.
        SetBtnEnableBaseOnRight();

        // The player summary component is optional; RefreshContent checks it for null before use.
        socialPlayerItem = this.GetComponent<UICommSocialPlayerItem>();
    }

    void OnDestroy()
    {
        if (familyManager != null)
        {
            familyManager.SelectMemeberEvent -= HandleSelectMemeberEvent;
        }
    }

    void HandleSelectMemeberEvent(ulong roleId)
    {
        // A role id the manager cannot resolve leaves the pane showing the previous member.
        FamilyMemberInfo member = Singleton<FamilyManager>.GetInstance().GetFamilyMemberInfo(roleId);
        if (member != null)
        {
            RefreshContent(member);
        }
    }
    
    public void RefreshContent(FamilyMemberInfo info)
    {
        if (info == null)
            return;
        // mInfo is the shared state that every button handler and OK callback reads, so it must be
        // set before any action is taken.
        mInfo = info;

        if(position != null)
        {
            position.text = FamilyManager.GetPositionString(info.position);
        }
        SocialPlayerInfo playerinfo = new SocialPlayerInfo();
        // Fight points are divided by 10 before display, the same scaling the overview panel
        // applies to the family's total fight points.
        playerinfo.fightPower = info.fightPoint / 10;
        playerinfo.frameIconID = info.faceFrameId;
        playerinfo.gameName = info.roleName;
        playerinfo.portrait = info.iconUrl;
        playerinfo.profession = info.profession;
        playerinfo.roleLevel = info.level;
        if (null != socialPlayerItem)
            socialPlayerItem.RefreshContent(playerinfo);

        if (enterTime != null)
        {
            // The join time is formatted as a date using "-" as the separator.
            enterTime.text = StringHelper.GetFormatDate(info.joinTime, "-", true);
        }
        SetBtnEnableBaseOnRight();
        SetShutUpOperLabel(info.isShutup);
    }

    void SetBtnEnableBaseOnRight()
    {
        if(familyManager != null)
        {
            if(addFriendBtn != null)
            {
                // Add-friend is shown without consulting any family right.
                addFriendBtn.gameObject.SetActive(true);
            }
            // Each call passes one right, its button and its click handler; the manager decides
            // how the button is set up for that right.
            familyManager.SetRightBtn(FamilyRightType.FAMILY_RIGHT_FORBIDDEN_TALK, forbiddenBtn, onShutUpClick);
            familyManager.SetRightBtn(FamilyRightType.FAMILY_RIGHT_BOSS_TRANSFORM, bossTransformBtn, onBossTransformBtnClick);
            familyManager.SetRightBtn(FamilyRightType.FAMILY_RIGHT_SET_POSITION, positionManageBtn, onPositionManageBtnClick);
            familyManager.SetRightBtn(FamilyRightType.FAMILY_RIGHT_REMOVE_MEMBER, removeMemberBtn, onRemoveMemberBtnClick);
            if(btnTable != null)
            {
                // The table is laid out again because the calls above may have shown or hidden
                // buttons.
                btnTable.Reposition();
            }
        }
        
    }

    void SetShutUpOperLabel(byte isShutup)
    {
        if(shutUpOperLabel != null)
        {
            // An isShutup of 0 means the member can talk, so the label offers to forbid. A value
            // of 1 offers to lift the ban. Any other value leaves the label text unchanged.
            if(isShutup == 0)
            {
                shutUpOperLabel.text = Localization.instance.Get("FAMILY_MEMEBER_OPER_FORBID_TALK");
            }
            else if(isShutup == 1)
            {
                shutUpOperLabel.text = Localization.instance.Get("FAMILY_MEMEBER_OPER_DIS_FORBID_TALK");
            }
        }
    }

    void mailBtnClick(GameObject obj)
    {
    }


    void addFriendBtnClick(GameObject obj)
    {
        // A missing member or a role id of 0 sends nothing. The openId string is converted to
        // UTF-8 bytes for the request.
        if (mInfo != null && mInfo.roleId != 0)
        {
            FriendManager.GetInstance().RequestAddFriend(StringHelper.StringToUTF8Bytes(mInfo.openId), mInfo.roleId);
        }
    }

    void onShutUpClick(GameObject obj)
    {
        string tip = string.Empty;
        if (mInfo == null)
        {
            return;
        }
        // This uses the same 0/1 mapping as SetShutUpOperLabel. Any other isShutup value shows no
        // box at all.
        if (mInfo.isShutup == 0)
        {
            tip = "FAMILY_FOBIDDEN_TALK";
        }
        else if(mInfo.isShutup == 1)
        {
            tip = "FAMILY_UNFOBIDDEN_TALK";
        }
        else
        {
            return;
        }
		
		// The member's role name is passed as the format argument of the localized confirmation
		// text.
		string messageBoxStr = Localization.instance.Get(tip, mInfo.roleName);
	    MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(messageBoxStr, UIMessageBox.Type.OKCancel, OkShutUpMessage);
    }

	void OkShutUpMessage(UIMessageBox mb)
    {
        if (mInfo == null)
        {
            ssLogger.LogError("Read mInfo null");
            return;
        }
        // mInfo is read when OK is pressed, so the request targets whichever member is selected at
        // that point, using that member's current mute state.
        if ( mInfo.isShutup == 0)
        {
            FamilyManager.GetInstance().RequestManageMemeber(PkgCS.MANAGE_FAMILY_MEMBER_OPER.MFM_SHUTUP, mInfo.roleId,familyId);
        }
        else if (mInfo.isShutup == 1)
        {
            FamilyManager.GetInstance().RequestManageMemeber(PkgCS.MANAGE_FAMILY_MEMBER_OPER.MFM_UNSHUTUP, mInfo.roleId, familyId);
        }

    }

    void onBossTransformBtnClick(GameObject obj)
    {
        if (mInfo == null)
        {
            return;
        }
        //自己
        if (mInfo.roleId == Singleton<FamilyManager>.GetInstance().belongInfo.ownerRoleID)
        {
            FamilyMessage.ShowMemberManageResult((byte)PkgCS.FAMILY_ENTER_CODE.FAMILY_ENTER_SAME, (byte)PkgCS.MANAGE_FAMILY_MEMBER_ERRORCODE.MFM_ERR_BOSS_SAME);
            return;
        }
        //只有贤者和长老可以移交
        if (mInfo.position > (int)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_SENIOR_STATESMEN
            || mInfo.position < (int)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_VICE_PRESIDENT)
        {
            FamilyMessage.ShowMemberManageResult((byte)PkgCS.FAMILY_ENTER_CODE.FAMILY_ENTER_NOT_RIGHT, (byte)PkgCS.MANAGE_FAMILY_MEMBER_ERRORCODE.MFM_ERR_BOSS_LOWLEVEL);
            return;
        }

        string messageBoxStr = Localization.instance.Get("FAMILY_BOSS_TRANS_CONFIRM", mInfo.roleName);
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(messageBoxStr, UIMessageBox.Type.OKCancel, OkBossTransMessage);
    }

    void OkBossTransMessage(UIMessageBox mb)
    {
        // The transfer is sent only if both the manager and a selected member still exist when OK
        // is pressed.
        if (familyManager != null && mInfo != null)
        {
            familyManager.RequestManageMemeber(PkgCS.MANAGE_FAMILY_MEMBER_OPER.MFM_BOSS_TRANSFORM, mInfo.roleId, familyId);
        }
    }

    void onPositionManageBtnClick(GameObject obj)
    {
        if (setPositionBox != null)
        {
            setPositionBox.gameObject.SetActive(true);
            // Init returns early on a null member, so with no selection the box opens showing its
            // previous content.
            setPositionBox.Init(mInfo);
        }
    }

    void onRemoveMemberBtnClick(GameObject obj)
    {
        if (mInfo == null)
        {
            return;
        }
        // The player's own role id comes from the leader character. Removing yourself is refused
        // first, then removing the family owner.
        ulong myRoleId = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code;
        if (mInfo.roleId == myRoleId)
        {
            FamilyMessage.ShowMemberManageResult((byte)PkgCS.FAMILY_ENTER_CODE.FAMILY_ENTER_MFM_ERR_SELF, (byte)PkgCS.MANAGE_FAMILY_MEMBER_ERRORCODE.MFM_ERR_SELF);
            return;
        }
        if (mInfo.roleId == Singleton<FamilyManager>.GetInstance().belongInfo.ownerRoleID)
        {
            FamilyMessage.ShowMemberManageResult((byte)PkgCS.FAMILY_ENTER_CODE.FAMILY_ENTER_MFM_ERR_SELF, (byte)PkgCS.MANAGE_FAMILY_MEMBER_ERRORCODE.MFM_ERR_BOSS);
            return;
        }

        string messageBoxStr = Localization.instance.Get("FAMILY_REMOVE_CONFIRM", mInfo.roleName);
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(messageBoxStr, UIMessageBox.Type.OKCancel, OkRemoveMessage);
    }

    void OkRemoveMessage(UIMessageBox mb)
    {
        if (familyManager != null && mInfo != null)
        {
            // The remove request uses the family id cached in Awake.
            familyManager.RequestManageMemeber(PkgCS.MANAGE_FAMILY_MEMBER_OPER.MFM_REMOVE, mInfo.roleId, familyId);
        }
    }

}
