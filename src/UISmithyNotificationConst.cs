/// <summary>
/// What the smithy screen's notifications carry: the views UISmithyTabControl switches between.
/// </summary>
public class UISmithyNotificationConst
{
    public enum ViewType
    {
        None,
        CommonHandWork,
        MasterHandWork,
        Decompose,
        EQUIPMENT_SOURCE,
    }
}
