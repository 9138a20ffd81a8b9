/// <summary>
/// Names and kinds shared by the pay shop screens: the lottery view types, the top-up list kinds,
/// and whether real-money diamond top-up is offered.
/// </summary>
public class UIPayShopNotificationConst
{
    /// <summary>What the top-up panel (UIPayChargeControl) lists.</summary>
    public enum Type
    {
        Diamond,
        Money,
        Heart,
    }

    /// <summary>The views of the lottery (pay shop) screen.</summary>
    public enum PayShopViewType
    {
        None,
        Normal,
        Award,
        DuplicateAward,
        LotteryLeft,
        LotteryRight,
    }

    /// <summary>Notification that switches the lottery screen's view.</summary>
    public const string PayShopControlChangeView = "PayShopControlChangeView";

    /// <summary>Real-money diamond top-up is offered; false hides every way into it.</summary>
    public static bool isEnableChargeDiamond = true;
}
