/*
 * Displays one family under creation: its name, founder, remaining time, signed count against
 * needed count, and either an apply button or a status text. Clicking the button opens an
 * OK/Cancel box, and OK sends a sign request for the stored info to the family manager. Update
 * refreshes the remaining time about once a second until the deadline passes.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UICreatingFamilyListItem : ScrollViewAdapterItemBase
{
    public UILabel familyName;
    public UILabel founderName;
    public UILabel timeLeft;
    public UILabel memberCountAndMax;
    public UILabel signStatus;
    public UIEventListener OkButton;

    private CreatingFamilyInfo creatingInfo;
    /// <summary>
    /// Seconds since the last countdown update; timerEnable stops the countdown once the deadline
    /// has passed.
    /// </summary>
    private float timer= 0;
    private bool timerEnable = true;

    private void Awake()
    {
        if (OkButton != null)
        {
            OkButton.onClick = OnOkButtonClick;
        }
    }

    public void RefreshContent(CreatingFamilyInfo item)
    {
        creatingInfo = item;
        familyName.text = item.familyName;
        founderName.text = item.ownerRoleName;
        timeLeft.text = StringHelper.GetFormatEndTime(item.limitTime);
        timerEnable = true;
        memberCountAndMax.text = string.Format("{0}/{1}",item.signCount,item.needSignCount);

        // The apply state picks what is shown: INVALID shows the button, REJECT and APPLY hide it
        // and show a localized status, and UPPER_LIMIT hides both. Any other value leaves the
        // button and status as the row last had them.
        switch ((PkgCS.FAMILY_CAN_APPLY_STATE)item.aplyStatus)
        {
            case PkgCS.FAMILY_CAN_APPLY_STATE.FAMILY_CAN_APPLY_STATE_INVALID:
                OkButton.gameObject.SetActive(true);
                signStatus.gameObject.SetActive(false);
                break;
            case PkgCS.FAMILY_CAN_APPLY_STATE.FAMILY_CAN_APPLY_STATE_REJECT:
                OkButton.gameObject.SetActive(false);
                signStatus.gameObject.SetActive(true);
                signStatus.text = Localization.instance.Get("FAMILY_REJECTED");
                break;
            case PkgCS.FAMILY_CAN_APPLY_STATE.FAMILY_CAN_APPLY_STATE_APPLY:
                OkButton.gameObject.SetActive(false);
                signStatus.gameObject.SetActive(true);
                signStatus.text = Localization.instance.Get("FAMILY_APPLYED");
                break;
            case PkgCS.FAMILY_CAN_APPLY_STATE.FAMILY_CAN_APPLY_STATE_UPPER_LIMIT:
                OkButton.gameObject.SetActive(false);
                signStatus.gameObject.SetActive(false);
                break;
        }
        
    }

    private void OnOkButtonClick(GameObject obj)
    {
        // Fills the localized confirmation text with the founder's name and the family name.
        string stepStr = Localization.instance.Get("CREATE_FAMILY_SIGN", new object[] { creatingInfo.ownerRoleName, creatingInfo.familyName });
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(stepStr, UIMessageBox.Type.OKCancel, ApplyOKHandler);
    }

    private void ApplyOKHandler(UIMessageBox mb)
    {
        FamilyManager.GetInstance().RequestApplySignNormalCreatingFamily(creatingInfo);
    }
    /// <summary>
    /// timer is reset to 0 once more than one second has accumulated, so the label refreshes about
    /// once per second. When limitTime is no longer above the current server seconds, the countdown
    /// stops and leaves the last text, until RefreshContent enables it again.
    /// </summary>
    private void Update()
    {
        if (timerEnable && timeLeft != null && timeLeft.gameObject.activeSelf)
        {
            timer += Time.deltaTime;
            if (timer > 1)
            {
                timer = 0f;
                if (creatingInfo.limitTime > HeartBeat.Instance.CurrentServerLocalSec)                                //这个创建中的家族还没过期        
                {
                    timeLeft.text = StringHelper.GetFormatEndTime(creatingInfo.limitTime);
                }
                else
                {
                    timerEnable = false;
                }
            }
        }
    }
}
