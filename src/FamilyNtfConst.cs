/// <summary>
/// Values that travel with guild notifications to the screens that show them.
/// </summary>
public class FamilyNtfConst
{
    /// <summary>
    /// Which title the reward panel shows: ordinary rewards or guild-quest rewards.
    /// </summary>
    public enum ReawardGoodsType
    {
        Normal,
        Family_Task,
    }
}
