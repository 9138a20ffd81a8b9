namespace PkgData
{
    /// <summary>
    /// A formation slot upgrade row of the config table: the level reached, its success chance in
    /// hundredths of a percent, the materials, the special item that may stand in, and the currency
    /// cost (bCurrencyCostType is a DungeonAwardType).
    /// </summary>
    public class MatrixUpgrade
    {
        public uint dwLevel;
        public uint dwSuccessProbability;
        public MatrixUpgradeItem[] astMatrixUpgradeItem = new MatrixUpgradeItem[0];
        public uint dwSpecialItemID;
        public uint dwSpecialItemNum;
        public byte bCurrencyCostType;
        public uint dwCurrencyCostNum;
    }

    /// <summary>One material of a formation slot upgrade.</summary>
    public class MatrixUpgradeItem
    {
        public uint dwID;
        public uint dwNum;
    }
}
