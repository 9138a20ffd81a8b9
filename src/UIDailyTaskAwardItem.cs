/*
 * Drives one milestone button on the daily task award track. Initialize stores the milestone's id
 * and threshold and wires the click. Refresh then shows exactly one of four state objects, by
 * comparing that threshold with the current and enabled values. Clicks are throttled by a
 * countdown that Update lowers each frame. A click shows a tip when the reward is already taken or
 * locked, and otherwise raises AwardItemEvent with the id.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIDailyTaskAwardItem : MonoBehaviour
{
    public delegate void AwardItemDelegate(ulong id);

    public float clickIntervalTime = 0.5f;

    public GameObject completeState;

    public UILabel completeLabel;

    public GameObject uncompleteState;

    public UILabel uncompleteLabel;

    public GameObject awardState;

    public UILabel awardLabel;

    public GameObject lockState;

    public GameObject arrow;

    private uint mValue;

    private bool mIsAward;

    private float mLastClickTime;

    public event AwardItemDelegate AwardItemEvent;

    public ulong id { get; private set; }

    /// <summary>
    /// The threshold stored here is what Refresh compares against, and it is also the text of the
    /// award, complete and uncomplete labels. Setting onClick replaces any handler already on this
    /// object.
    /// </summary>
    public void Initialize(ulong id, uint value)
    {
        this.id = id;
        mValue = value;
        var t = value.ToString();
        awardLabel.text = t;
        uncompleteLabel.text = (completeLabel.text = t);
        UIEventListener.Get(base.gameObject).onClick = ClickHandler;
    }

    /// <summary>
    /// The checks run in priority order. For a threshold of 60: an awarded item shows awardState.
    /// With current 60, it shows completeState. With current 40 and enabled 80, it shows
    /// uncompleteState. With current 40 and enabled 50, it shows lockState.
    /// </summary>
    public void Refresh(uint currentValue, bool isAward, uint enabledValue)
    {
        mIsAward = isAward;
        if (mIsAward)
        {
            SetState(false, false, true, false);
        }
        else if (currentValue >= mValue)
        {
            SetState(false, true, false, false);
        }
        else if (enabledValue >= mValue)
        {
            SetState(true, false, false, false);
        }
        else
        {
            SetState(false, false, false, true);
        }
    }

    private void SetState(bool uncomplete, bool complete, bool award, bool isLock)
    {
        uncompleteState.SetActive(uncomplete);
        completeState.SetActive(complete);
        awardState.SetActive(award);
        lockState.SetActive(isLock);
    }

    /// <summary>
    /// Every accepted click, whether or not it raises the event, starts a clickIntervalTime
    /// cooldown. Further clicks are ignored until Update brings mLastClickTime back to zero or
    /// below. The branch is chosen from whichever state object Refresh activated.
    /// </summary>
    private void ClickHandler(GameObject go)
    {
        if (mLastClickTime <= 0f)
        {
            if (awardState.activeSelf)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("TaskHasGetReward"), null, 1.5f);
            }
            else if (lockState.activeSelf)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DailyTaskAwardUnlock", mValue), null, 1.5f);
            }
            else if (this.AwardItemEvent != null)
            {
                this.AwardItemEvent(id);
            }
            mLastClickTime = clickIntervalTime;
        }
    }

    private void Update()
    {
        if (mLastClickTime > 0f)
        {
            mLastClickTime -= Time.deltaTime;
        }
    }
}
