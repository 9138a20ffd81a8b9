/// <summary>
/// The cross-server market's ways into other screens: JumpAchievement asks the task screen to open
/// on its achievement tab the next time it opens (the task screen clears it).
/// </summary>
public class CrossMarketManager
{
    public static bool JumpAchievement;
}
