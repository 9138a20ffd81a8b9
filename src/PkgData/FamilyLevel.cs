namespace PkgData
{
    /// <summary>One row of Resources/Config/FamilyLevel.txt: what raising the guild to dwLevel costs in build power and guild money.</summary>
    public class FamilyLevelData
    {
        public uint dwLevel;
        public uint dwPowerCost;
        public uint dwMoneyCost;
    }
}
