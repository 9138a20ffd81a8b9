/*
 * Shows a popup built from a FamilyZijianInfo (names and an absolute server-time deadline) and
 * lets the leader confirm an action passed in by the caller. Refresh fills the texts and stores
 * the deadline and the callback. Update then rewrites the end-time label about once a second until
 * the server clock passes the deadline. Confirm and cancel wait for the hide tween to complete
 * when one exists, and the confirm path runs the stored callback before deactivating.
 */
using UnityEngine;
using Assets.Scripts.Common;
using System;

public class RejectLeaderMessageBox : MonoBehaviour
{
    // Delegates
    public delegate void ConfirmDelegate();

    // Not serialize field
    private ConfirmDelegate mConfirmDelegate;
    private UITweenPopUp mTweener;

    // Serializefield
    public UILabel label;
    public UILabel endTime;
    public GameObject confirmButton;
    public GameObject cancelButton;

    public UIGridExtended gridList;
    //对方的离开时间（绝对时间）
    private ulong ullLimitTime;

    float timer = 0.0f;
    private bool timerEnable = true;    //计时器开始标志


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
    }

    public void Refresh(FamilyZijianInfo info, ConfirmDelegate confirmDelegate, bool bNormalMember = false)
    {
        ullLimitTime = info.time;

        // 计算“小时”显示数据
        double hours = 0;
        // Hours stay 0 once the deadline has passed. Otherwise the remaining seconds are rounded
        // to whole hours with Math.Round's default round-to-even rule, so 5400 s (1.5 h) gives 2
        // and 9000 s (2.5 h) also gives 2.
        if (HeartBeat.Instance.CurrentServerLocalSec < ullLimitTime)
        {
            UInt64 diff = (UInt64)(ullLimitTime - HeartBeat.Instance.CurrentServerLocalSec);
            hours = Math.Round(TimeSpan.FromSeconds(diff).TotalHours);
        }

        if (label != null)
        {
            // Normal members get a shorter text without the hours, and they cannot confirm because
            // the confirm button is hidden below.
            if(bNormalMember)
            {
                label.text = Localization.instance.Get("FAMILI_WATCH_ZIJIAN_INFO", info.zijianName);
            }
            else {
                label.text = Localization.instance.Get(
                                                        "FAMILI_ZIJIAN_INFO",
                                                        info.zijianName,
                                                        hours,
                                                        info.zijianName,
                                                        info.ownerName);
            }
        }
        // 设置时间限制的文本
        if (endTime != null)
        {
            endTime.text = Localization.instance.Get("FAMILI_ZIJIAN_INFO_TIME", StringHelper.GetFormatEndTime(ullLimitTime, false));
            // Re-arms the Update countdown, which stops once the deadline passes, so a box reused
            // for a later deadline ticks again.
            timerEnable = true;
        }

        if (bNormalMember)
        {
            confirmButton.SetActive(false);
        }
        else
        {
            confirmButton.SetActive(true);
        }

        gridList.Reposition();

        // The callback is kept until the next Refresh and runs in Confirm only after the hide
        // tween finishes.
        mConfirmDelegate = confirmDelegate;
    }

    void ConfirmClickHandle(GameObject go)
    {
        if(mTweener != null)
        {
            if(!mTweener.isPlaying && !mTweener.IsHiding)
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

    public void Confirm()
    {
        if (null != mTweener)
        {
            mTweener.OnTweenComplete -= Confirm;
        }

        if (null != mConfirmDelegate)
        {
            mConfirmDelegate();
        }

        gameObject.SetActive(false);
    }

    void CancelClickHandle(GameObject go)
    {
        if(mTweener != null)
        {
            if(!mTweener.isPlaying && !mTweener.IsHiding)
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
        if(null != mTweener)
        {
            mTweener.OnTweenComplete -= Cancel;
        }
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (timerEnable && endTime != null &&  endTime.gameObject.activeSelf)
        {
            timer += Time.deltaTime;
            if (timer > 1.0f)
            {
                timer = 0;
                // Once the server clock reaches the deadline, the label keeps its last text and
                // the timer stays off until the next Refresh.
                if (ullLimitTime > HeartBeat.Instance.CurrentServerLocalSec)
                {
                    endTime.text = Localization.instance.Get("FAMILI_ZIJIAN_INFO_TIME", StringHelper.GetFormatEndTime(ullLimitTime, false));
                }
                else
                {
                    timerEnable = false;
                }
            }
        }
    }
}
