/// <summary>
/// The logic of one activity kind (month card ...): loads its data, says whether an award can be
/// claimed, and answers the manager's ticks, finished actions and events.
/// </summary>
public abstract class ActivityDefault
{
    public ActivityInfo mInfo;

    /// <summary>True once the activity's data has arrived.</summary>
    protected bool mDataLoaded;

    public abstract void LoadActivityData(bool screenLock = false);

    public abstract bool IsCanGetAward();

    public abstract bool IsAllAwardGetted();

    /// <summary>Called every frame by the manager.</summary>
    public abstract void DoUpdate();

    /// <summary>An action started with ActivityManager.DoActivityAct has finished.</summary>
    public abstract void OnDoActFinish(string act);

    public abstract void OnActEvt(ActivityEvt evt, object param1, object param2);
}
