namespace PkgData
{
    /// <summary>
    /// One row of the fusion recipe table (Resources/Config/FusionRecipeData.txt): whether the
    /// recipe of a quality may be exchanged for fusion points, and how often.
    /// </summary>
    public class FusionRecipeData
    {
        /// <summary>The quality of the recipe (ItemPropertyConf.bQuality of the recipe item).</summary>
        public byte bQuality;
        /// <summary>0: the recipe cannot be exchanged.</summary>
        public byte bCanExchange;
        /// <summary>Exchanges allowed without a VIP right.</summary>
        public uint dwExchangeTimes;
        /// <summary>The PkgCS.VIP_RIGHT_TYPE whose value is the exchanges allowed at a VIP level (0: none).</summary>
        public ushort wVIPRightID;
    }
}
