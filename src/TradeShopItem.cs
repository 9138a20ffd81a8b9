using PkgCS;

/// <summary>One offer of a trade shop: the goods, their price and currency, and whether it is sold.</summary>
public class TradeShopItem
{
    /// <summary>The server's id of the offer, sent back to buy it.</summary>
    public ulong code;
    public BaseShopGoods baseShopGoods;
    public uint cost;
    public MONEY_TYPE_MACRO currencyType;
    /// <summary>Already bought (sold out).</summary>
    public bool isSell;
    /// <summary>Price factor of a sale (0.8: 20% off); 1 without one.</summary>
    public float discount = 1f;

    /// <summary>True when the offer is on sale; discount is then its price factor.</summary>
    public bool GetDiscount(out float discount)
    {
        discount = this.discount;
        return this.discount > 0f && this.discount < 1f;
    }
}
