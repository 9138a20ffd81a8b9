/*
 * Popup that asks the player to confirm volunteering as family leader and shows the cost from the
 * family constant table. When a UITweenPopUp child exists, confirm and cancel first play its hide
 * tween and run Confirm or Cancel from OnTweenComplete, and that callback unhooks itself. Without
 * a tweener they run at once. Confirm sends the leader-volunteer request, and both paths
 * deactivate the popup.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class WantBeLeaderMessageBox:MonoBehaviour
{
    private UITweenPopUp mTweener;

    public UILabel content;
    public GameObject confirmButton;
    public GameObject cancelButton;

    void Awake()
    {
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandle;
        UIEventListener.Get(cancelButton).onClick = CancelClickHandle;
        mTweener = GetComponentInChildren<UITweenPopUp>();
    }

    void OnEnable()
    {
        if (mTweener != null)
        {
            mTweener.Show();
        }
        // Refreshes on every enable so the text reflects the current cost constant.
        Refresh();
    }

    public void Refresh()
    {
        uint cost = Singleton<FamilyConstDataManager>.GetInstance().GetConstantValue(FAMILY_CONST_TYPE.FAMILY_CONST_WANT_BE_LEADER_COST);
        if(content!=null)
        {
            content.text = Localization.instance.Get("FAMILY_BECOME_LEADER_NOTE", cost);
        }
    }

    void ConfirmClickHandle(GameObject go)
    {
        if (mTweener != null)
        {
            // Clicks while a tween is playing or hiding are ignored, so Confirm is not hooked onto
            // OnTweenComplete twice.
            if (!mTweener.isPlaying && !mTweener.IsHiding)
            {
                mTweener.OnTweenComplete += Confirm;
                mTweener.Hide();
            }
            return;
        }
        Confirm();
    }

    public void Confirm()
    {
        if (null != mTweener)
        {
            mTweener.OnTweenComplete -= Confirm;
        }
        Singleton<FamilyManager>.GetInstance().RequestZijianOwner();
        this.gameObject.SetActive(false);
    }

    void CancelClickHandle(GameObject go)
    {
        if (mTweener != null)
        {
            if (!mTweener.isPlaying && !mTweener.IsHiding)
            {
                // Cancel unhooks itself from OnTweenComplete, so a later confirm doesn't also
                // trigger it.
                mTweener.OnTweenComplete += Cancel;
                mTweener.Hide();
            }
            return;
        }
        Cancel();
    }

    void Cancel()
    {
        if (null != mTweener)
        {
            mTweener.OnTweenComplete -= Cancel;
        }
        this.gameObject.SetActive(false);
    }
}
