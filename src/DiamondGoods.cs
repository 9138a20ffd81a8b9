using Assets.Scripts.Common;
using UnityEngine;

/// <summary>Diamonds given as an award; shown with the common diamond icon.</summary>
public class DiamondGoods : BaseGoods
{
    public DiamondGoods(uint num)
    {
        goodsType = GoodsType.GOODS_DIAMOND;
        this.num = num;
        name = Localization.instance.Get("Diamond");
    }

    public override Texture GetIconTextrue()
    {
        return MonoSingleton<UIResourcesPool>.GetInstance().GetCommonIconTexture(UIResourcesPool.CommonIconType.Diamond);
    }
}
