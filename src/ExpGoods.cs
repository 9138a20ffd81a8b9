using Assets.Scripts.Common;
using UnityEngine;

/// <summary>Experience given as an award; shown with the common experience icon.</summary>
public class ExpGoods : BaseGoods
{
    public ExpGoods(uint num)
    {
        goodsType = GoodsType.GOODS_EXP;
        this.num = num;
        name = Localization.instance.Get("Exp");
    }

    public override Texture GetIconTextrue()
    {
        return MonoSingleton<UIResourcesPool>.GetInstance().GetCommonIconTexture(UIResourcesPool.CommonIconType.Exp);
    }
}
