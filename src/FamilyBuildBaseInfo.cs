/// <summary>
/// Holds one family building's state. The constructor copies its five arguments into the fields one
/// to one, with no checks, so any rules on type codes, levels or times come from the callers.
/// </summary>
public struct FamilyBuildBaseInfo
{
    //种类，1.建设中心2.仙晶生产3.仙晶矿山4.占卜殿5.仙树6.后花园7.后山温泉8.商会
    public byte type;
    //等级
    public byte level;
    //开始升级时间
    public ulong startUpgradeTime;
    //临时等级： 建筑升级时，装这个升级后的等级，用来播放动效；升级完成后还回level
    public byte tmpLevel;
    //加速时间： 玩家已经加速花的时间。建筑升级时这个变量失效
    public ulong speedTime;

    public FamilyBuildBaseInfo(byte bType, byte bLevel, ulong tStartUpgradeTime, byte bTmpLevel, ulong bSpeedTime)
    {
        type = bType;
        level = bLevel;
        startUpgradeTime = tStartUpgradeTime;
        tmpLevel = bTmpLevel;
        speedTime = bSpeedTime;
    }
}
