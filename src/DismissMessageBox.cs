/*
 * Shows a confirmation popup for dismissing the family, with the confirm button kept hidden behind
 * a countdown. Each enable plays the pop-up tween and calls Refresh, which resets the count and
 * shows the countdown button in place of confirm. Update then ticks the count once per second of
 * frame time and reveals the confirm button when the count runs out. Confirm and cancel both wait
 * for the hide tween, if there is one, before acting, and only confirm sends the dismiss request.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class DismissMessageBox : MonoBehaviour
{
    private const int CONST_COUNT_TIME = 10;
    private UITweenPopUp mTweener;

    public UILabel content;
    public UILabel count;

    public UIGridExtended grid;

    public GameObject confirmButton;
    public GameObject cancelButton;
    public GameObject countDownButton;

    float timer = 0.0f;
    bool startCount = true;

    int CountTime = CONST_COUNT_TIME;

    void Awake()
    {
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandle;
        UIEventListener.Get(cancelButton).onClick = CancelClickHandle;
        mTweener = GetComponentInChildren<UITweenPopUp>();
        startCount = true;
    }

    void OnEnable()
    {
        if (mTweener != null)
        {
            mTweener.Show();
        }

        Refresh();
    }

    public void Refresh()
    {
        if(content != null)
        {
            content.text = Localization.instance.Get("FAMLIY_DISMISS_NOTE");
        }

        CountTime = CONST_COUNT_TIME;

        confirmButton.SetActive(false);
        countDownButton.SetActive(true);
        grid.Reposition();

        if(count != null)
        {
            count.text = Localization.instance.Get("FAMILY_UPGRADE_COUNT_DOWN_SECOND", CountTime);
        }
        
        startCount = true;
    }

    /// <summary>
    /// Clicks are ignored while the tween is playing or hiding, so the completion handler is
    /// subscribed at most once per hide.
    /// </summary>
    void ConfirmClickHandle(GameObject go)
    {
        if (mTweener != null)
        {
            if (!mTweener.isPlaying && !mTweener.IsHiding)
            {
                mTweener.OnTweenComplete += Confirm;
                mTweener.Hide();
            }
        }
        else
        {
            Confirm();
        }
    }

    /// <summary>
    /// Unsubscribes itself first so a later hide of the same tween does not repeat the dismiss
    /// request; it also runs directly when there is no tween.
    /// </summary>
    public void Confirm()
    {
        if (null != mTweener)
        {
            mTweener.OnTweenComplete -= Confirm;
        }
        Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().RequestDismissFamily();
        gameObject.SetActive(false);
    }

    void CancelClickHandle(GameObject go)
    {
        if (mTweener != null)
        {
            if (!mTweener.isPlaying && !mTweener.IsHiding)
            {
                mTweener.OnTweenComplete += Cancel;
                mTweener.Hide();
            }
        }
        else
        {
            Cancel();
        }
    }

    void Cancel()
    {
        if (null != mTweener)
        {
            mTweener.OnTweenComplete -= Cancel;
        }
        gameObject.SetActive(false);
    }

    void Update()
    {
        if(startCount)
        {
            timer += Time.deltaTime;

            // A tick needs more than one second of accumulated deltaTime. With the count starting
            // at 10 the label shows 9 down to 0, and the eleventh tick takes it to -1 and reveals
            // the confirm button.
            if (timer > 1.0f)
            {
                timer = 0;

                CountTime--;

                if (CountTime < 0)
                {
                    startCount = false;

                    // Refresh hides confirm again and shows countDownButton again, so each
                    // opening starts with the countdown.
                    confirmButton.SetActive(true);
                    countDownButton.SetActive(false);

                    grid.Reposition();
                }
                else
                {
                    count.text = Localization.instance.Get("FAMILY_UPGRADE_COUNT_DOWN_SECOND", CountTime);
                }        
            }
        }
    }
}
