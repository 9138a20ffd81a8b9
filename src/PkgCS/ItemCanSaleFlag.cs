namespace PkgCS
{
    /// <summary>Whether the trade shop offers to sell an item automatically (ItemConf.iCanSellAuto).</summary>
    public enum ItemCanSaleFlag
    {
        Disable = 0,
        Enable = 1,
    }
}
