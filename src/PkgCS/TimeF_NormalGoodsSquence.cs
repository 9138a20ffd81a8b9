namespace PkgCS
{
    /// <summary>
    /// Hall functions that follow the activities in the server's lock list (cast to ActivityBattleID
    /// for Boot.IsServerUnlock).
    /// </summary>
    public enum TimeF_NormalGoodsSquence
    {
        /// <summary>The trade shop's offer to sell junk items automatically.</summary>
        TimeF_NormalGoodsSquence_Vendor = 6,
    }
}
