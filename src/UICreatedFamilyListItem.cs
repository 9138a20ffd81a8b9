/*
 * Binds one joinable-family entry to a pooled row and keeps it current. RefreshContent fills the
 * labels and, from the entry's apply state, chooses which buttons and status text appear. The
 * apply button either sends a join request or, when beInvited is set, shows a message naming the
 * owner of the player's own family. From Awake until OnDestroy each row listens to the family
 * manager's join-success event and rebinds itself only when the event's family matches its own.
 * While an entry is applied or rejected, Update refreshes its countdown once a second until the
 * expiry passes.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UICreatedFamilyListItem : ScrollViewAdapterItemBase
{
    public UILabel familyName;//家族名字
    public UILabel level;//家族等级
    public UILabel fightPoint;//家族战斗力
    public UILabel leaderName;//家族族长名字
    public UILabel memberCountAndMax;//家族人数
    public UILabel applyStatus;//家族申请状态
    public UILabel applyStatusTime;

    public UIEventListener ApplyButton;
    public UIEventListener CheckButton;

    /// <summary>
    /// Entry last bound by RefreshContent; the click handlers, the success handler and Update all
    /// read it.
    /// </summary>
    private CreatedFamilyInfo familyInfo;

    /// <summary>
    /// Set only in the BE_INVITED case; it switches the apply button from sending a request to
    /// showing a message.
    /// </summary>
    private bool beInvited;
    private FamilyManager familyManager;

    /// <summary>
    /// Seconds gathered since the last countdown refresh in Update.
    /// </summary>
    private float timer;
    private bool timerEnable = true;

    void Awake()
    {
        if (ApplyButton != null)
        {
            ApplyButton.onClick = OnApplyButtonClick;
        }

        if (CheckButton != null)
        {
            CheckButton.onClick = OnCheckButtonClick;
        }

        familyManager = Singleton<FamilyManager>.GetInstance();
        familyManager.ApplyJoinFamilySucess += HandleApplyJoinFamilySucess;
    }

    void OnDestroy()
    {
        if (familyManager != null)
        {
            familyManager.ApplyJoinFamilySucess -= HandleApplyJoinFamilySucess;
        }
    }

    public void RefreshContent(CreatedFamilyInfo item)
    {
        familyInfo = item;
        familyName.text = item.familyName;
        level.text = item.familyLevel.ToString();
        // The stored value is divided by ten for display, so 12340 shows as 1234.
        fightPoint.text = (item.fightPoint / 10).ToString();
        leaderName.text = item.ownerRoleName;
        memberCountAndMax.text = string.Format("{0}/{1}", item.familyCurMemberNum, item.familyMaxMemberNum);

        // Rows are pooled and rebound, so every optional element is hidden and the invited flag
        // cleared first; only the current state turns them back on.
        applyStatus.gameObject.SetActive(false);
        ApplyButton.gameObject.SetActive(false);
        CheckButton.gameObject.SetActive(false);
        beInvited = false;

        // Only four states are handled; any other value leaves every optional element hidden.
        switch ((PkgCS.FAMILY_CAN_APPLY_STATE)item.applyState)
        {
            // INVALID means no application exists yet, so both the apply and check buttons are
            // offered.
            case PkgCS.FAMILY_CAN_APPLY_STATE.FAMILY_CAN_APPLY_STATE_INVALID:
                ApplyButton.gameObject.SetActive(true);
                CheckButton.gameObject.SetActive(true);
                break;
            case PkgCS.FAMILY_CAN_APPLY_STATE.FAMILY_CAN_APPLY_STATE_APPLY:
                applyStatus.gameObject.SetActive(true);
                applyStatus.text = Localization.instance.Get("FAMILY_APPLYED");
                applyStatusTime.text = StringHelper.GetFormatEndTime(familyInfo.outTimeSec);
                // Turns the countdown back on, since Update may have stopped it for an earlier
                // entry bound to this pooled row.
                timerEnable = true;
                break;
            case PkgCS.FAMILY_CAN_APPLY_STATE.FAMILY_CAN_APPLY_STATE_REJECT:
                applyStatus.gameObject.SetActive(true);
                applyStatus.text = Localization.instance.Get("FAMILY_REJECTED");
                applyStatusTime.text = StringHelper.GetFormatEndTime(familyInfo.outTimeSec);
                timerEnable = true;
                break;
            case PkgCS.FAMILY_CAN_APPLY_STATE.BE_INVITED:
                // beInvited holds when the player's family status is fulfilled and their member
                // state is member; the apply button then stays visible but only shows a message.
                beInvited = Singleton<FamilyManager>.GetInstance().status == PkgCS.FAMILY_STATUS_TYPE.FAMILY_STATUS_FULFILLED &&
                    Singleton<FamilyManager>.GetInstance().belongInfo.memberState == (int)PkgCS.family_member_state.FAMILY_MEMBER_STATE_MEMBER;
                ApplyButton.gameObject.SetActive(beInvited);

                // When the invited entry is the player's own family and beInvited is false, the
                // row is labelled as the current family and shows no time.
                if (!beInvited && Singleton<FamilyManager>.GetInstance().belongInfo.familyId == item.familyId)
                {
                    applyStatus.gameObject.SetActive(true);
                    applyStatus.text = Localization.instance.Get("CURRENT_FAMILY");
                    applyStatusTime.text = string.Empty;
                }

                CheckButton.gameObject.SetActive(true);
                break;
        }
    }

    void OnApplyButtonClick(GameObject obj)
    {
        if (beInvited == false)
        {
            if (familyInfo != null)
            {
                Singleton<FamilyManager>.GetInstance().RequestJoin(familyInfo.familyId);
            }
        }
        else
        {
            string title = Localization.instance.Get("FAMILY_CANNOT_APPLY_BE_INVITED", Singleton<FamilyManager>.GetInstance().belongInfo.ownerRoleName);
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(title);
        }
    }

    /// <summary>
    /// Every row receives this event; comparing family IDs means only the matching row rebinds.
    /// </summary>
    void HandleApplyJoinFamilySucess(CreatedFamilyInfo info)
    {
        if (info.familyId == familyInfo.familyId)
        {
            RefreshContent(info);
        }
    }

    void Update()
    {
        // Counts time only while the countdown is enabled and the status label is visible.
        if (timerEnable && applyStatusTime != null && (applyStatus.gameObject.activeSelf == true))
        {
            timer += Time.deltaTime;
            // Refreshes about once per second: at 60 fps deltaTime is near 0.0167, so the text
            // updates roughly every 61 frames.
            if (timer > 1)
            {
                timer = 0f;

                // Once outTimeSec is no later than the server clock the countdown stops and the
                // last text stays shown.
                if (familyInfo.outTimeSec > (HeartBeat.Instance.CurrentServerLocalSec))
                {
                    applyStatusTime.text = StringHelper.GetFormatEndTime(familyInfo.outTimeSec);
                }
                else
                {
                    timerEnable = false;
                }
            }
        }
    }

    /// <summary>
    /// Opens the shared family detail control for this row's entry.
    /// </summary>
    void OnCheckButtonClick(GameObject obj)
    {
        MonoSingleton<UICommonManager>.GetInstance().familyDetailComplaintControl.RefreshContent(familyInfo);
    }
}
