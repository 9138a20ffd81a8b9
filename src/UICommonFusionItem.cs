using UnityEngine;

/// <summary>
/// One slot of a fusion formula (an input or the output): the item's icon, name and quality border,
/// with a label for how many are held and one for how many are needed or made.
/// </summary>
public class UICommonFusionItem : MonoBehaviour
{
    public GameObject selectedIcon;

    public UITexture icon;

    public UILabel nameLabel;

    public UILabel leftNumLabel;

    public UILabel needNumLabel;

    public UIBaseGoodsBorder baseGoodsBorder;

    public BaseItem data
    {
        get;
        private set;
    }

    /// <summary>Shows the item (nothing changes but the selection mark for a null item).</summary>
    public void RefreshContent(BaseItem item, bool selected = false)
    {
        if (null != selectedIcon)
        {
            selectedIcon.SetActive(selected);
        }
        data = item;
        if (item != null)
        {
            icon.mainTexture = item.GetIconTextrue();
            nameLabel.text = item.name;
            baseGoodsBorder.Formart(false, item.GetQuality());
        }
    }

    public void SetLeftNumTxt(string txt)
    {
        if (null != leftNumLabel)
        {
            leftNumLabel.text = txt;
        }
    }

    public void SetNeedNumLabelTxt(string txt)
    {
        if (null != needNumLabel)
        {
            needNumLabel.text = txt;
        }
    }
}
