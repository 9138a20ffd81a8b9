using Assets.Scripts.Common;
using UnityEngine;

/// <summary>Stamina (hearts) given as an award; shown with the common heart icon.</summary>
public class HeartGoods : BaseGoods
{
    public HeartGoods(uint num)
    {
        goodsType = GoodsType.GOODS_HEART;
        this.num = num;
        name = Localization.instance.Get("Heart");
    }

    public override Texture GetIconTextrue()
    {
        return MonoSingleton<UIResourcesPool>.GetInstance().GetCommonIconTexture(UIResourcesPool.CommonIconType.Heart);
    }
}
