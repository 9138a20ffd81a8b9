using UnityEngine;

/// <summary>
/// The tip of a goods item: its name, count and description, placed at an offset from the item
/// that was tapped. Hidden by setting controlEnabled false.
/// </summary>
public class UIItemTipsControl : UIBaseControl
{
    public UILabel nameLabel;
    public UILabel numLabel;
    public UILabel descLabel;
    public UITexture iconTexture;

    /// <summary>Shows the tip of a guild store item (num: how many the store holds).</summary>
    public void RefreshItemForFamilyStoreItem(BaseGoods goods, Transform target, Vector3 offset, uint num)
    {
        nameLabel.text = goods.name;
        numLabel.text = num.ToString();
        descLabel.text = goods.GetDesc();
        iconTexture.mainTexture = goods.GetIconTextrue();
        if (null != target)
        {
            transform.position = target.TransformPoint(offset);
        }
        controlEnabled = true;
    }
}
