using Assets.Scripts.Common;
using UnityEngine;

/// <summary>Gold (money) given as an award; shown with the common money icon.</summary>
public class MoneyGoods : BaseGoods
{
    public MoneyGoods(uint num)
    {
        goodsType = GoodsType.GOODS_CURRENCY;
        this.num = num;
        name = Localization.instance.Get("Money");
    }

    public override Texture GetIconTextrue()
    {
        return MonoSingleton<UIResourcesPool>.GetInstance().GetCommonIconTexture(UIResourcesPool.CommonIconType.Money);
    }
}
