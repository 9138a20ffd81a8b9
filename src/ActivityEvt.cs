/// <summary>Events the activity manager passes to an activity's logic (ActivityDefault.OnActEvt).</summary>
public enum ActivityEvt
{
    /// <summary>The server pushed a notice for the activity; param1 is the notice struct.</summary>
    ActEvt_Notify,
}
