namespace PkgData
{
    /// <summary>One row of the guild wing table (Resources/Config/WingsMainData.txt): one wing quality.</summary>
    public class WingsMainData
    {
        /// <summary>The wing quality.</summary>
        public uint dwRank;
        /// <summary>The avatar part that shows the wing (in the cloak slot).</summary>
        public uint dwPerformance;
        /// <summary>The wing's name (a Localization key).</summary>
        public string szName;
        /// <summary>1: the whole team sees the wing of this quality, not only its owner.</summary>
        public byte bEveryOneVisible;
        /// <summary>Gold that raising the wing to this quality costs.</summary>
        public uint dwUpRankMoney;
        /// <summary>Materials that raising the wing to this quality costs.</summary>
        public WingsCostItem[] astUpRankCost = new WingsCostItem[0];
        /// <summary>Properties this quality adds.</summary>
        public WingsBuffItem[] astBuff = new WingsBuffItem[0];
    }

    /// <summary>One row of Resources/Config/WingsLevelData.txt: one wing level and what reaching it takes.</summary>
    public class WingsLevelData
    {
        public uint wLevel;
        /// <summary>The quality this level belongs to.</summary>
        public uint dwRank;
        /// <summary>Experience needed to reach this level from the one before.</summary>
        public uint dwExp;
        /// <summary>Gold that one level-up step toward this level costs.</summary>
        public uint dwMoneyCost;
        /// <summary>Materials that one level-up step toward this level costs.</summary>
        public WingsCostItem[] astCost = new WingsCostItem[0];
        /// <summary>Properties this level adds.</summary>
        public WingsBuffItem[] astBuff = new WingsBuffItem[0];
    }

    /// <summary>The kind of a wing upgrade material.</summary>
    public enum WingsUprankLvlCostType
    {
        WINGS_UPRANKLVL_COST_ITEM = 1,
        WINGS_UPRANKLVL_COST_EQUIPMENT = 2,
    }

    /// <summary>One material of a wing cost: kind, id, amount, diamonds for one piece, buy step.</summary>
    public class WingsCostItem
    {
        public WingsUprankLvlCostType bType;
        public uint dwID;
        public uint dwAmount;
        public uint dwDiamondCost;
        public uint dwFactor;
    }

    /// <summary>One property a wing adds (a BattleEnum.FightProType and its value; rates in ten-thousandths).</summary>
    public class WingsBuffItem
    {
        public int bType;
        public int iValue;
    }

    /// <summary>Resources/Config/WingsSettingData.txt, one row: the wing system's limits.</summary>
    public class WingsSettingData
    {
        /// <summary>Role level the wing needs.</summary>
        public uint dwMinRoleLevel;
        /// <summary>The lowest quality the preview shows.</summary>
        public uint dwMinQuality;
        /// <summary>The highest quality that can be reached now.</summary>
        public uint dwLimitUsableQuality;
        /// <summary>Contribution points one material costs when bought with contribution.</summary>
        public uint dwContributionRate;
    }
}
