using UnityEngine;

/// <summary>One award box shared by the award lists: the goods' icon, count, name and quality border.</summary>
public class UICommAwardItem : MonoBehaviour
{
    public UITexture icon;
    public UILabel numLabel;
    public UILabel nameLabel;
    public UIBaseGoodsBorder border;

    /// <summary>Shows a goods object; null clears the box.</summary>
    public void RefreshContentByBaseGood(BaseGoods goods)
    {
        if (goods == null)
        {
            icon.mainTexture = null;
            numLabel.text = string.Empty;
            nameLabel.text = string.Empty;
            border.Formart(false, 1u);
            return;
        }
        icon.mainTexture = goods.GetIconTextrue();
        numLabel.text = goods.num.ToString();
        nameLabel.text = goods.name;
        bool pieced = goods.goodsType == BaseGoods.GoodsType.ITEM && (goods as BaseItem).isPieced;
        border.Formart(pieced, goods.GetQuality());
    }
}
