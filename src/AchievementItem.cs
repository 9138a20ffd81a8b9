/// <summary>
/// One achievement of the role: its table row, shown text, the achievement that must be done
/// before it (preID, 0 for none) and when it was reached (server seconds).
/// </summary>
public class AchievementItem : BaseTaskItem
{
    public PkgData.AchievementConf data;
    public string detail;
    public ulong preID;
    public ulong completeTime;
}
