/// <summary>The lottery entries the hall's lottery control shows (the newbie guide points at them by kind).</summary>
public class UILotteryData
{
    /// <summary>The kind of a lottery entry: the gold-coin draw or the diamond draw.</summary>
    public enum DisplayType
    {
        NEW_JING_BI,
        NEW_ZUANSHI,
    }
}
