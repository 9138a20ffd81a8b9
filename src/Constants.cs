/// <summary>The game's own named values that the guild auction screens compare with.</summary>
public class Constants
{
    /// <summary>The stage of the guild auction (FamilyShop.backPatState).</summary>
    public enum FAMILY_BACKPAT_STATE
    {
        /// <summary>Lots are shown; bidding opens at backPatEndTime.</summary>
        FAMILY_BACKPAT_PREPARE = 0,
        /// <summary>Bidding is open; it is settled at backPatAccountTime.</summary>
        FAMILY_BACKPAT_OPEN = 1,
        /// <summary>Settled: the lots with bids were given to the highest bidders.</summary>
        FAMILY_BACKPAT_PRESENT = 2,
        /// <summary>Closed.</summary>
        FAMILY_BACKPAT_TIMEOUT = 3,
    }

    /// <summary>What a lot is bid in (FamilyShopItem.givePriceType).</summary>
    public enum CURRENCY_TYPE
    {
        CURRENCY_TYPE_DIAMOND = 1,
        /// <summary>Guild contribution points.</summary>
        CURRENCY_TYPE_HELP = 2,
    }
}
