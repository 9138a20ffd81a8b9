namespace PkgData
{
    /// <summary>
    /// The rights of one VIP level (Resources/Config/VipRight): the raid attempts a day it may buy,
    /// the diamond level-ups of a summon beast a day, and the value of each PkgCS.VIP_RIGHT_TYPE
    /// (adwRightValue[type]; a type past the end has 0).
    /// </summary>
    public class VipRight
    {
        public uint dwLevel;
        public uint dwSummonBeastRobCount;
        public uint dwSummonDiamondUpgradeCount;
        public uint[] adwRightValue = new uint[0];
    }
}
