/*
 * Drives the family hall tab bar, choosing which buttons, name label, status panels and notices
 * appear from the player's family status and membership state. OnPreInitialize wires the buttons
 * to UIHallManager view changes or to exit. OnEnable subscribes to FamilyManager's cancel-create
 * and belong-info responses and refreshes, and OnDisable removes the same handlers, so responses
 * redraw the bar only while it is enabled. Creating a family is blocked with a message while an
 * invitation is pending.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UIFamilyControl : UIBaseControl
{
    public GameObject baseControlGo;

    public UIEventListener closeBtn;

    public UIEventListener familyList;

    public UIEventListener myFamily;

    public UIEventListener createFamily;

    public UIFamilyCreatingStatus creatingStatus;

    public UIFamilyCreatingBeInvitedStatus beInvitedStatus;

    public UILabel familyName;

    public UILabel RenQinotEnoughLabel;

    public UILabel MoneyNotEnoughLabel;

    /// <summary>
    /// Cached in OnEnable so that OnDisable unsubscribes from the same instance it subscribed to.
    /// </summary>
    FamilyManager familyManager;

    protected override void OnPreInitialize()
    {
        closeBtn.onClick = OnCloseBtnHandler;        
        familyList.onClick = OnFamilyListHandler;
        myFamily.onClick = OnMyFamilyHandler;
        createFamily.onClick = OnCreateFamilyHandler;
    }

    void OnEnable()
    {
        familyManager = Singleton<FamilyManager>.GetInstance();
        if (familyManager != null)
        {
            familyManager.CancelCreatFamilyResEvent += HandleCancelCreateRes;
            familyManager.FamilyBelongInfoResEvent += HandleBelongInfoRes;
            RefreshContent(familyManager.status);
        }
    }

    void OnDisable()
    {
        if (familyManager != null)
        {
            familyManager.CancelCreatFamilyResEvent -= HandleCancelCreateRes;
            familyManager.FamilyBelongInfoResEvent -= HandleBelongInfoRes;
        }
    }

    /// <summary>
    /// Back closes the panel the same way the close button does, then increments Boot's
    /// CloseWindowFlag by one.
    /// </summary>
    public override void OnBack()
    {
        Debug.Log("family onback");
        OnCloseBtnHandler(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag = MonoSingleton<Boot>.GetInstance().CloseWindowFlag + 1;
    }

    private void OnCloseBtnHandler(GameObject go)
    {
        controlEnabled = false;
        MonoSingleton<UIHallManager>.GetInstance().ExitFamily();
    }

    private void OnFamilyListHandler(GameObject go)
    {
        MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.UIFamilyListTabControl);
    }

    private void OnMyFamilyHandler(GameObject go)
    {
        MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.UIMyFamilyTabControl);
    }

    /// <summary>
    /// A pending invitation stops here with a message. Otherwise the create view opens only if the
    /// leader-level check passes.
    /// </summary>
    private void OnCreateFamilyHandler(GameObject go)
    {
        if (CheckInvited())
            return;

        if (Singleton<FamilyManager>.GetInstance().CheckCreateFamilyNeedLeaderLevel())
        {
            MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.UIFamilyCreateControl);
        }
    }

    /// <summary>
    /// True only when the status is pending and the member state is invite; in that case the
    /// inviter's role name is shown in a message box.
    /// </summary>
    public bool CheckInvited()
    {
        bool invited = Singleton<FamilyManager>.GetInstance().status == FAMILY_STATUS_TYPE.FAMILY_STATUS_PENDING && Singleton<FamilyManager>.GetInstance().belongInfo.memberState == (byte)family_member_state.FAMILY_MEMBER_STATE_INVITE;
        if (invited)
        {
            string hint = Localization.instance.Get("FAMILY_BELONG_STATUS_INVITED", Singleton<FamilyManager>.GetInstance().belongInfo.ownerRoleName);
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(hint);
        }

        return invited;
    }

    /// <summary>
    /// The response byte is ignored, so any cancel-create response redraws the bar as revocable.
    /// </summary>
    void HandleCancelCreateRes(byte statue)
    {
        RefreshContent(FAMILY_STATUS_TYPE.FAMILY_STATUS_REVOCABLE);
    }

    void HandleBelongInfoRes()
    {
        RefreshContent(Singleton<FamilyManager>.GetInstance().status);
    }

    /// <summary>
    /// Create is shown when revocable or invited, My Family when fulfilled or applying, and the
    /// family name only when fulfilled. The creating and invited status panels follow the applying
    /// and invited flags and are refreshed even when hidden.
    /// </summary>
    void RefreshContent(FAMILY_STATUS_TYPE status)
    {
        bool invited = status == FAMILY_STATUS_TYPE.FAMILY_STATUS_PENDING && Singleton<FamilyManager>.GetInstance().belongInfo.memberState == (byte)family_member_state.FAMILY_MEMBER_STATE_INVITE;
        bool applying = status == FAMILY_STATUS_TYPE.FAMILY_STATUS_PENDING && Singleton<FamilyManager>.GetInstance().belongInfo.memberState == (byte)family_member_state.FAMILY_MEMBER_STATE_APPLICANT;
        if (createFamily != null)
        {
            createFamily.gameObject.SetActive(status == FAMILY_STATUS_TYPE.FAMILY_STATUS_REVOCABLE || invited);
        }

        if (myFamily != null)
        {
            myFamily.gameObject.SetActive(status == FAMILY_STATUS_TYPE.FAMILY_STATUS_FULFILLED || applying);
        }

        if (familyName != null)
        {
            if (status == FAMILY_STATUS_TYPE.FAMILY_STATUS_FULFILLED)
            {
                familyName.gameObject.SetActive(true);
                familyName.text = Singleton<FamilyManager>.GetInstance().belongInfo.familyName;
            }
            else
            {
                familyName.gameObject.SetActive(false);
            }
        }

        if(creatingStatus != null)
        {
            creatingStatus.gameObject.SetActive(applying);
            creatingStatus.RefreshContent();
        }

        if (beInvitedStatus != null)
        {
            beInvitedStatus.gameObject.SetActive(invited);
            beInvitedStatus.RefreshContent();
        }

        SetNotice(status);
    }

    /// <summary>
    /// Both labels must be assigned, or nothing changes. They are hidden first and shown again only
    /// for a fulfilled family: low popularity shows one label, and money below the maintenance cost
    /// shows the other (for example, money 80 against maintenance 100).
    /// </summary>
    void SetNotice(FAMILY_STATUS_TYPE status)
    {
        if(null == RenQinotEnoughLabel || null == MoneyNotEnoughLabel)
        {
            return;
        }

        RenQinotEnoughLabel.gameObject.SetActive(false);
        MoneyNotEnoughLabel.gameObject.SetActive(false);
        if(status == FAMILY_STATUS_TYPE.FAMILY_STATUS_FULFILLED)
        {
            if(Singleton<FamilyManager>.GetInstance().IsFamilyPopularityShortage() )
            {
                RenQinotEnoughLabel.gameObject.SetActive(true);
                RenQinotEnoughLabel.text = Localization.instance.Get("FAMILY_RENQI_NOT_ENOUGH");
            }

            if(Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo != null)
            {
                uint familyMaintainMoney = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyMaintainMoney;
                int familyMoney = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyMoney;
                // The int and the uint are both widened to long, so a negative balance such as -5
                // still counts as below maintenance.
                if (familyMoney < familyMaintainMoney)
                {
                    MoneyNotEnoughLabel.gameObject.SetActive(true);
                    MoneyNotEnoughLabel.text = Localization.instance.Get("FAMILY_MONEY_NOT_ENOUGH");
                }
            }
        }

    }

}
