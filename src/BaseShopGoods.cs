/// <summary>Goods that a shop can sell: items and equipment (TradeShop/FamilyShop items hold one as baseShopGoods).</summary>
public class BaseShopGoods : BaseGoods
{
}
