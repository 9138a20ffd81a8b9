/// <summary>
/// What the backpack screen's notifications carry: the views UIBackPackTabControl switches between.
/// </summary>
public class UIBackPackNotificationConst
{
    public enum ViewType
    {
        EquipmentInfo,
        Decompose,
        SellItem,
    }
}
