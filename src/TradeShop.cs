using PkgCS;
using PkgData;

/// <summary>One trade shop as the server last gave it: its table row, its goods and today's refreshes.</summary>
public class TradeShop
{
    public SHOP_TYPE_MACRO type;
    /// <summary>The table row (null when the table lacks the shop).</summary>
    public TradeShopData data;
    /// <summary>
    /// Server time (seconds) until which the shop is open: the activity shop's end, or the end of a
    /// while in which a VIP shop is open to all (0: not open past its VIP level).
    /// </summary>
    public ulong disappearTime;
    /// <summary>Server local time (seconds) at which the goods were last renewed.</summary>
    public ulong lastRefreshTime;
    /// <summary>Manual refreshes done today.</summary>
    public uint manualRefreshCount;
    public ListView<TradeShopItem> itemList = new ListView<TradeShopItem>();
}
