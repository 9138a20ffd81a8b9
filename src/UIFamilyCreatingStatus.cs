/*
 * Shows the status of a family that is still being created: name, signatures gathered against
 * signatures needed, and a countdown to the creation deadline. Content is redrawn whenever the
 * family manager raises its belong-info response event, which is subscribed only while enabled.
 * The once-a-second countdown in Update reads the belongInfo that RefreshContent stored. The
 * cancel button opens a confirm box and sends a cancel request only for the family's owner.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class UIFamilyCreatingStatus : MonoBehaviour
{
    public UILabel familyName;
    public UILabel signNum;
    public UILabel createTimeLeft;
    public UIEventListener cancelCreatBtn;

    private FamilyManager familyManger;
    private ulong       myRoleId;
    private float       timer;
    private FamilyBelongInfo belongInfo;
    private bool timerEnable = true;

    void Awake()
    {
        // Cached once so ConfirmCancel can compare the leader's code with the family owner.
        myRoleId = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.mCode;
        if (cancelCreatBtn != null)
        {
            cancelCreatBtn.onClick = OnCancelButtonClick;
        }
    }

    void OnEnable()
    {
        // Subscribing on enable and removing on disable keeps one handler per enabled period, so a
        // hidden panel ignores responses.
        familyManger = Singleton<FamilyManager>.GetInstance();
        if (familyManger != null)
        {
            familyManger.FamilyBelongInfoResEvent += RefreshContent;
        }
    }

    void OnDisable()
    {
        if (familyManger != null)
        {
            familyManger.FamilyBelongInfoResEvent -= RefreshContent;
        }
    }

    public void RefreshContent()
    {
        belongInfo = Singleton<FamilyManager>.GetInstance().belongInfo;
        if (belongInfo != null)
        {
            familyName.text = belongInfo.familyName;
            createTimeLeft.text = StringHelper.GetFormatEndTime(belongInfo.limitTime, false);
            // Shown as signed over needed, e.g. 3 signatures of 10 gives "3/10".
            signNum.text        = string.Format("{0}/{1}", belongInfo.signCount, belongInfo.needSignCount);

            // The countdown only runs while the deadline is still ahead of server time; a deadline
            // already passed leaves the label static.
            timerEnable  = belongInfo.limitTime > HeartBeat.Instance.CurrentServerLocalSec;
        }
    }

    void OnCancelButtonClick(GameObject obj)
    {
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("CREATE_FAMILY_CANCEL"), UIMessageBox.Type.OKCancel, ConfirmCancel);
    }

    void ConfirmCancel(UIMessageBox mb)
    {
        FamilyBelongInfo belongInfo = Singleton<FamilyManager>.GetInstance().belongInfo;

        // Members who are not the owner just close the box; no request is sent for them.
        if (belongInfo.ownerRoleID == myRoleId)
        {
            Singleton<FamilyManager>.GetInstance().RequestCancelCreating(belongInfo.familyId);
        }
    }

    void Update()
    {
        if (timerEnable)
        {
            timer += Time.deltaTime;
            if (timer > 1.0f)
            {
                // Reset to zero rather than reduced by one, so any fraction past one second is
                // dropped each tick.
                timer = 0.0f;

                if (belongInfo.limitTime > HeartBeat.Instance.CurrentServerLocalSec)
                {
                    createTimeLeft.text = StringHelper.GetFormatEndTime(belongInfo.limitTime, false);
                }
                else
                {
                    timerEnable = false;
                        
                    // Once the deadline passes, the panel hides itself, which also runs OnDisable
                    // and drops the event subscription.
                    gameObject.SetActive(false);
                }

            }
        }
    }
}
