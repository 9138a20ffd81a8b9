namespace PkgData
{
    /// <summary>
    /// The guild founding row of the config table: how many members must sign up and from which
    /// level, how long the founding may take (seconds), what it costs, and the buildings a new
    /// guild starts with.
    /// </summary>
    public class FamilyCreateData
    {
        public byte bSignMemberCount;
        public ushort wSignMemberLevel;
        public uint dwFamilyCreatingTime;
        public ushort wDiamondCost;
        public uint dwMoneyCost;
        public FamilyInitBuildData[] astFamilyBuildings = new FamilyInitBuildData[0];
    }

    /// <summary>A building a new guild starts with, and its level.</summary>
    public class FamilyInitBuildData
    {
        public uint dwID;
        public uint dwLevel;
    }
}
