/// <summary>
/// A guild shop's slots and when the server refreshes them next (seconds since 1970); for the
/// normal shop also the refreshes by hand, for the auction its stage and deadlines.
/// </summary>
public class FamilyShop
{
    public ListView<FamilyShopItem> itemList = new ListView<FamilyShopItem>();
    public ulong AutoRefreshTime;

    /// <summary>Refreshes by hand used today, allowed a day, and the contribution points one costs.</summary>
    public uint currentRefreshCount;
    public uint maxRefreshCount;
    public uint refreshNeedHelpGong;

    /// <summary>The auction's stage (a Constants.FAMILY_BACKPAT_STATE value).</summary>
    public int backPatState;
    /// <summary>When the lots open for bidding, and when bidding is settled (server seconds).</summary>
    public ulong backPatEndTime;
    public ulong backPatAccountTime;

    /// <summary>
    /// Server second before which an automatic re-request is not sent again (0: send at once); the
    /// screens call the auto-refresh every frame once a deadline has passed.
    /// </summary>
    public ulong AutoRefreshRequestInvalidateTime;
}
