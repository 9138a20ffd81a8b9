namespace PkgCS
{
    /// <summary>
    /// A reward the server gives for a task, a liveness box or an achievement: wType is a
    /// GoodsType (0: none), stInfo the goods (a hero, an equipment or an item).
    /// </summary>
    public class TaskReward
    {
        public ushort wType;
        public CSGoodsInfo stInfo = new CSGoodsInfo();
    }
}
