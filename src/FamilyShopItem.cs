/// <summary>One slot of the guild shop: the goods, the price in contribution points, sold or not.</summary>
public class FamilyShopItem
{
    /// <summary>The slot's code, as the buy request names it.</summary>
    public uint code;
    public BaseShopGoods baseShopGoods;
    public FamilyShopItemType shopItemType;
    /// <summary>Contribution points for one.</summary>
    public uint cost;
    public bool isSell;
}
