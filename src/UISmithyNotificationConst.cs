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
        /// <summary>A piece chosen in the collection: shown by the forge (the Decompose view).</summary>
        EQUIPMENT_SOURCE = Decompose,
    }
}
