namespace PkgData
{
    /// <summary>One row of the guild wing table (Resources/Config/WingsMainData.txt): one wing quality.</summary>
    public class WingsMainData
    {
        /// <summary>The wing quality.</summary>
        public uint dwRank;
        /// <summary>The avatar part that shows the wing (in the cloak slot).</summary>
        public uint dwPerformance;
    }
}
