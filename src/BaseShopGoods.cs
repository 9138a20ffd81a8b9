/// <summary>Goods that a shop can sell: items and equipment (TradeShop/FamilyShop items hold one as baseShopGoods).</summary>
public class BaseShopGoods : BaseGoods
{
    /// <summary>The shown name of a shop currency (empty for an unknown one).</summary>
    public static string GetCurrencyString(PkgCS.MONEY_TYPE_MACRO type)
    {
        switch (type)
        {
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_MONEY:
                return Localization.instance.Get("Money");
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_DIAMOND:
                return Localization.instance.Get("Diamond");
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_RONGYU:
                return Localization.instance.Get("Reputation");
            case PkgCS.MONEY_TYPE_MACRO.MONEY_TYPE_KUNGFU:
                return Localization.instance.Get("KungFuCoin");
            default:
                return string.Empty;
        }
    }
}
