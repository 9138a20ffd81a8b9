/// <summary>
/// One slot of the guild shop or lot of the guild auction: the goods, the price, sold or not; an
/// auction lot also has its base price, currency, bid count and the player's own bid. The hand-in
/// screen uses it for an item the guild takes in (cost: contribution points per piece).
/// </summary>
public class FamilyShopItem
{
    /// <summary>The slot's code, as the buy and bid requests name it (the bag code on the hand-in screen).</summary>
    public ulong code;
    public BaseShopGoods baseShopGoods;
    public FamilyShopItemType shopItemType;
    /// <summary>Contribution points for one (an auction lot: its current price).</summary>
    public uint cost;
    public bool isSell;
    /// <summary>Guild money one piece handed in gives the guild (hand-in screen).</summary>
    public uint familyMoney;

    /// <summary>What an auction lot is bid in: a Constants.CURRENCY_TYPE value.</summary>
    public byte givePriceType;
    /// <summary>Whether the player has bid on the lot, and the bid.</summary>
    public bool isBackpat;
    public uint myBackpatPrice;
    /// <summary>The lowest bid the lot takes.</summary>
    public uint basePrice;
    /// <summary>How many bids the lot has.</summary>
    public uint patNums;
    /// <summary>The price coefficient in 1/10000 (10000: the base price), and the count the price tip names with it.</summary>
    public uint priceCoe;
    public uint priceNum;

    public FamilyShopItem()
    {
    }

    /// <summary>An item the guild takes in for its tasks: the bag code, the goods, the points and guild money one piece gives.</summary>
    public FamilyShopItem(ulong code, BaseShopGoods baseShopGoods, uint helpGong, uint familyMoney)
    {
        this.code = code;
        this.baseShopGoods = baseShopGoods;
        this.cost = helpGong;
        this.familyMoney = familyMoney;
        this.givePriceType = (byte)Constants.CURRENCY_TYPE.CURRENCY_TYPE_HELP;
    }

    /// <summary>The name of the currency the price is in (diamonds or contribution points).</summary>
    public string currencyString
    {
        get
        {
            if (givePriceType == (byte)Constants.CURRENCY_TYPE.CURRENCY_TYPE_DIAMOND)
            {
                return Localization.instance.Get("Diamond");
            }
            return Localization.instance.Get("FAMILY_HELP_GONG");
        }
    }
}
