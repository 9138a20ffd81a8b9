namespace PkgData
{
    /// <summary>
    /// One row of the pay shop table (Resources/Config/ShopItem.txt): a lottery box, a gold offer or
    /// the stamina offer, bought with diamonds or gold.
    /// </summary>
    public class ShopItem
    {
        public uint dwID;
        /// <summary>UTF-8.</summary>
        public byte[] szName;
        /// <summary>A DungeonAwardType: what is bought (gold, stamina, the gold or the silver box).</summary>
        public int iType;
        /// <summary>How many are given (gold, stamina).</summary>
        public int iNum;
        /// <summary>The price of one purchase or one draw.</summary>
        public int iCostValue;
        /// <summary>The price of ten draws (0: ten times iCostValue).</summary>
        public int iDuplicateCostValue;
        /// <summary>Purchases allowed a day.</summary>
        public int iBuyTimesLimit;
        /// <summary>1: the box has a daily number of free draws (iFreeTimes).</summary>
        public int iFreeType;
        public int iFreeTimes;
        /// <summary>The award table row drawn from (DungeonAwardDataManager).</summary>
        public uint dwNormalBoxID;
    }
}
