namespace PkgData
{
    /// <summary>One row of Resources/Config/WingsHallData.txt: what the wing hall's item fusion allows at one hall level.</summary>
    public class WingsHallData
    {
        /// <summary>The wing hall's level this row is for.</summary>
        public uint dwHallLvl;
        /// <summary>Base fusions a day.</summary>
        public uint dwAFusionDailyTimes;
        /// <summary>Advanced fusions a day.</summary>
        public uint dwBFusionDailyTimes;
        /// <summary>Guild contribution one base fusion costs.</summary>
        public uint dwAFusionContributionCost;
        /// <summary>Guild contribution one advanced fusion costs.</summary>
        public uint dwBFusionContributionCost;
    }

    /// <summary>One row of Resources/Config/WingsFusionFormulaData.txt: a fusion turns dwInCount of item dwInID into dwOutCount of item dwOutID (row 1 base, row 2 advanced).</summary>
    public class WingsFusionFormulaData
    {
        public uint dwInID;
        public uint dwInCount;
        public uint dwOutID;
        public uint dwOutCount;
    }
}
