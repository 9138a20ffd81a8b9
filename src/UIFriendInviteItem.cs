/*
 * One row of the invite scroll list. It shows the inviter's basic social info and offers detail,
 * refuse and accept buttons. Accepting sends a positive reply at once, while refusing sends a
 * negative reply only after a confirmation box. Either detail button builds a RankFriendDetail
 * from the stored invite and asks the shared detail panel to load that player.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFriendInviteItem : ScrollViewAdapterItemBase
{
    public UICommSocialPlayerItem socialPlayerItem;
    public GameObject showDetailBtn;
    public GameObject showDetailBtn2;
    public GameObject refuseBtn;
    public GameObject agreeBtn;
    
    /// <summary>
    /// The invite every button handler acts on; RefreshContent sets it.
    /// </summary>
    private FriendInvite _invite;

    private void Start()
    {
        
        // Each button is optional, and a missing one simply gets no handler.
        if (null != showDetailBtn)
        {
            UIEventListener.Get(showDetailBtn.gameObject).onClick = ShowDetailBtnClickHandler;
        }
        if (null != showDetailBtn2)
        {
            UIEventListener.Get(showDetailBtn2.gameObject).onClick = ShowDetailBtnClickHandler;
        }
        if (null != refuseBtn)
        {
            UIEventListener.Get(refuseBtn.gameObject).onClick = RefuseBtnClickHandler;
        }
        if (null != agreeBtn)
        {
            UIEventListener.Get(agreeBtn.gameObject).onClick = AgreeBtnClickHandler;
        }

    }

    private void OnDisable()
    {
    }
    public void RefreshContent(FriendInvite invite)
    {
        _invite = invite;
        // A level of 0 is shown as 1. The value is written back into the invite object itself, so
        // the detail view and the reply also see 1.
        if (invite.level == 0)
        {
            invite.level = 1;
        }
        SocialPlayerInfo info = new SocialPlayerInfo();
        // Unlike block rows, fight power is shown here without dividing by 10.
        info.fightPower = invite.battlePower;
        info.frameIconID = invite.faceFrameID;
        info.gameName = invite.roleName;
        info.portrait = invite.iconUrl;
        info.profession = (int)invite.profession;
        info.roleLevel = invite.level;
        socialPlayerItem.RefreshContent(info);
    }

    private void ShowDetailBtnClickHandler(GameObject go)
    {
        RankFriendDetail detail = new RankFriendDetail();
        // The openID bytes are decoded to a string for the detail record.
        detail.openID = StringHelper.BytesToString(_invite.openID);
        detail.code = _invite.code;
        detail.gameName = _invite.roleName;
        detail.portrait = _invite.iconUrl;
        detail.socialName = _invite.name;
        detail.fightPower = _invite.battlePower;
        detail.frameIconID = _invite.faceFrameID;
        PkgCS.RoleAttrPile pile = new PkgCS.RoleAttrPile();
        // Builds an empty attribute pile holding only the role id (code) and level, so the
        // detail panel has enough to request the full profile.
        detail.roleAtttrPile = CommonAttributePile.Transform(pile);
        // The role ID and level are added only if Transform returned a pile.
        if (null != detail.roleAtttrPile)
        {
            detail.roleAtttrPile.AddAttr64((byte)PkgCS.RoleAttr.RA_MEMBERID, _invite.code);
            detail.roleAtttrPile.AddAttr((byte)PkgCS.RoleAttr.RA_LEVEL, _invite.level);
        }
        MonoSingleton<UICommonManager>.GetInstance().hallRankFriendDetailPanel.RequestRankPlayerInfo(detail);
    }

    private void RefuseBtnClickHandler(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("IsRefuseFriendRequest"), RefuseConfirm, RefuseCancel);
    }

    private void RefuseConfirm(UIMessageBox mb)
    {
        // false marks the reply as a refusal; it is sent only after confirmation.
        FriendManager.GetInstance().RequestReplyFriendInvite(_invite, false);
    }

    private void RefuseCancel(UIMessageBox mb)
    {
    }

    private void AgreeBtnClickHandler(GameObject go)
    {
        // Accepting sends true straight away, with no confirmation.
        FriendManager.GetInstance().RequestReplyFriendInvite(_invite, true);
    }
}
