using UnityEngine;

/// <summary>
/// 阵法升级需要材料
/// </summary>
public class UIDeployUpgradeItem : UIBaseGoodsTipsBase
{
    /// <summary>
    /// 图标
    /// </summary>
    public UITexture icon;

    /// <summary>
    /// 数量
    /// </summary>
    public UILabel numLabel;

    /// <summary>
    /// 名字
    /// </summary>
    public UILabel nameLabel;
    
    public void RefreshContent(BaseGoods data)
    {
        // Stored so the base tips class can show details for this item.
        baseGoods = data;
		icon.mainTexture = data.GetIconTextrue();
        // The name label is optional on some prefabs; icon and count are always set.
        if (null != nameLabel)
        {
            nameLabel.text = data.name;
        }
        numLabel.text = "x" + data.num;
    }
}
