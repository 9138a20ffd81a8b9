using UnityEngine;

/// <summary>
/// The speed-up panel of an upgrade that is under way: the player picks how many speed-ups to
/// buy (each takes secondsPerQuicken off the time left, costs its diamonds and gives back its
/// contribution); confirm hands the count and the total cost to consumeEvent and closes the panel.
/// </summary>
public class UIQuickenUpgradePanel : UIBaseControl
{
    public delegate void ConsumeDelegate(int quickenTimes, int totalCost);

    /// <summary>Runs on confirm with the count picked and its total diamond cost.</summary>
    public ConsumeDelegate consumeEvent;

    /// <summary>The time one speed-up takes off the upgrade.</summary>
    public int secondsPerQuicken = 3600;

    public UILabel timesLabel;
    public UILabel costLabel;
    public UILabel contributionLabel;
    public UILabel timeLeftLabel;
    public GameObject addButton;
    public GameObject subButton;
    public GameObject confirmButton;
    public GameObject cancelButton;

    private int mCostPerTime;
    private int mContributionPerTime;
    private int mTimeLeft;
    private int mTimes;

    protected override void OnPreInitialize()
    {
        UIEventListener.Get(addButton).onClick = AddClickHandler;
        UIEventListener.Get(subButton).onClick = SubClickHandler;
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        UIEventListener.Get(cancelButton).onClick = CancelClickHandler;
    }

    /// <summary>
    /// Opens the panel for an upgrade with timeLeft seconds to go, a speed-up costing
    /// costPerTime diamonds and giving back contributionPerTime, starting at times speed-ups.
    /// </summary>
    public void SetData(int costPerTime, int contributionPerTime, int timeLeft, int times)
    {
        mCostPerTime = costPerTime;
        mContributionPerTime = contributionPerTime;
        mTimeLeft = timeLeft < 0 ? 0 : timeLeft;
        mTimes = Mathf.Clamp(times, 1, MaxTimes());
        controlEnabled = true;
        RefreshContent();
    }

    /// <summary>The speed-ups needed to finish the upgrade (at least one).</summary>
    private int MaxTimes()
    {
        int per = secondsPerQuicken > 0 ? secondsPerQuicken : 1;
        return Mathf.Max(1, (mTimeLeft + per - 1) / per);
    }

    private void RefreshContent()
    {
        timesLabel.text = mTimes.ToString();
        costLabel.text = (mTimes * mCostPerTime).ToString();
        contributionLabel.text = (mTimes * mContributionPerTime).ToString();
        int rest = Mathf.Max(0, mTimeLeft - mTimes * secondsPerQuicken);
        timeLeftLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", rest / 3600, rest / 60 % 60, rest % 60);
    }

    private void AddClickHandler(GameObject go)
    {
        if (mTimes < MaxTimes())
        {
            mTimes++;
            RefreshContent();
        }
    }

    private void SubClickHandler(GameObject go)
    {
        if (mTimes > 1)
        {
            mTimes--;
            RefreshContent();
        }
    }

    private void ConfirmClickHandler(GameObject go)
    {
        controlEnabled = false;
        if (consumeEvent != null)
        {
            consumeEvent(mTimes, mTimes * mCostPerTime);
        }
    }

    private void CancelClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
