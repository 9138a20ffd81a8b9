/// <summary>The rule texts of the common rule panel: which screen shows them.</summary>
public class CommonRuleConfig
{
    /// <summary>The screen a rule text belongs to (UICommonRuleControl.viewId).</summary>
    public enum view_id
    {
        /// <summary>The guild task NPC.</summary>
        VIEW_ID_FAMILY_NPCTASK = 1
    }
}
