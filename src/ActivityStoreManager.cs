using Assets.Scripts.Common;

/// <summary>The activity store: whether it is open, and whether this is the role's first login today.</summary>
public class ActivityStoreManager : Singleton<ActivityStoreManager>
{
    /// <summary>The role logs in for the first time today (the store's daily offers are new).</summary>
    public bool isFirstTimeLoginToday;

    /// <summary>The server has the activity store open (ActivityStoreNetwork.ReqActivityStoreOpenCfg).</summary>
    public bool isStoreOpen;

    /// <summary>flag from the login reply: nonzero on the first login of the day.</summary>
    public void SetActivityIsFirstTimeLoginToday(byte flag)
    {
        isFirstTimeLoginToday = flag != 0;
    }
}
