using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The gank (the team's focus attack): started from the battle's gank button for the gank cost in
/// the leader's gank factor, it lasts gkDuration seconds (or until stopped), during which the
/// player picks the enemy the team attacks.
/// </summary>
public class BattleGankManager : MonoSingleton<BattleGankManager>
{
    private bool mGankState;
    private float mTimeLeft;

    /// <summary>The enemy the gank attacks (null: not picked yet).</summary>
    public Actor gankTarget;

    public bool IsGankState
    {
        get { return mGankState; }
    }

    /// <summary>Starts a gank when the leader's gank factor pays for it; false otherwise.</summary>
    public bool StartGank()
    {
        LeaderCharacterManager leader = MonoSingleton<LeaderCharacterManager>.GetInstance();
        float cost = UFE.config.gankOptions.gkGankCost;
        if (mGankState || leader.GankFactor < cost)
        {
            return false;
        }
        leader.GankFactor -= cost;
        mGankState = true;
        mTimeLeft = UFE.config.gankOptions.gkDuration;
        gankTarget = null;
        return true;
    }

    /// <summary>Ends the gank at once.</summary>
    public void ForcesStopGankAction()
    {
        mGankState = false;
        mTimeLeft = 0f;
        gankTarget = null;
    }

    private void Update()
    {
        if (!mGankState)
        {
            return;
        }
        if (UFE.config.gankOptions.gankUnlimited)
        {
            return;
        }
        mTimeLeft -= Time.deltaTime;
        if (mTimeLeft <= 0f)
        {
            ForcesStopGankAction();
        }
    }
}
