/// <summary>
/// What the fusion screen's notifications carry: the views UIFusionTabControl switches between.
/// </summary>
public class UIFusionNotificationConst
{
    public enum ViewType
    {
        Collection,
    }
}
