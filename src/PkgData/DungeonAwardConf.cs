namespace PkgData
{
    /// <summary>
    /// One row of the award box table (Resources/Config/DungeonAward.txt): one award of box dwBoxID,
    /// its kind (a DungeonAwardType), its parameters and its weight (see AwardData).
    /// </summary>
    public class DungeonAwardConf
    {
        public uint dwBoxID;
        public int iType;
        public int[] aiParam = new int[0];
        public int iProbility;
    }
}
