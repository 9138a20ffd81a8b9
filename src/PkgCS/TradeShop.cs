namespace PkgCS
{
    /// <summary>The currency a trade shop item is paid with (the shop's currency icons start at MONEY_TYPE_MONEY).</summary>
    public enum MONEY_TYPE_MACRO
    {
        MONEY_TYPE_MONEY = 1,
        MONEY_TYPE_DIAMOND = 2,
        /// <summary>Reputation (prestige).</summary>
        MONEY_TYPE_RONGYU = 3,
        /// <summary>Kung-fu coins.</summary>
        MONEY_TYPE_KUNGFU = 4,
    }

    /// <summary>The trade shops; tab i of the trade shop screen is type i + 1.</summary>
    public enum SHOP_TYPE_MACRO
    {
        SHOP_TYPE_NORMAL = 1,
        /// <summary>The time-limited activity shop (black market).</summary>
        SHOP_TYPE_ACTIVITY = 2,
        /// <summary>Unlocked by a dungeon.</summary>
        SHOP_TYPE_SECRET = 3,
    }
}
