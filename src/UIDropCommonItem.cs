using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// A goods cell used in award and drop lists: icon, name, count and quality border of one goods,
/// with an optional VIP flag.
/// </summary>
public class UIDropCommonItem : MonoBehaviour
{
    public UITexture icon;
    public UILabel nameLabel;
    public UILabel labelNum;
    public UIBaseGoodsBorder baseGoodsBorder;
    public GameObject vipFlag;

    /// <summary>The goods the cell shows.</summary>
    public BaseGoods baseGoods;

    private bool mTipsEnabled;

    protected virtual void Awake()
    {
        if (vipFlag != null)
        {
            vipFlag.SetActive(false);
        }
    }

    /// <summary>Shows the goods (nothing for null); showVipFlag shows the VIP flag.</summary>
    public virtual void RefreshContentByBaseGood(BaseGoods award, bool showVipFlag = false)
    {
        baseGoods = award;
        if (vipFlag != null)
        {
            vipFlag.SetActive(showVipFlag);
        }
        if (icon != null)
        {
            icon.mainTexture = award == null ? null : award.GetIconTextrue();
        }
        if (nameLabel != null)
        {
            nameLabel.text = award == null ? string.Empty : award.name;
        }
        if (labelNum != null)
        {
            labelNum.text = award == null ? string.Empty : award.num.ToString();
        }
        if (baseGoodsBorder != null && award != null)
        {
            BaseItem item = award as BaseItem;
            baseGoodsBorder.Formart(item != null && item.isPieced, award.GetQuality());
        }
    }

    /// <summary>
    /// Whether pressing the cell shows the goods' tip (name, count, description) above it until the
    /// press ends; while disabled a press shows nothing.
    /// </summary>
    public void EnableTips(bool enable)
    {
        mTipsEnabled = enable;
        UIEventListener.Get(gameObject).onPress = OnPressTips;
    }

    private void OnPressTips(GameObject go, bool isPressed)
    {
        UIItemTipsControl tips = MonoSingleton<UICommonManager>.GetInstance().itemTipsControl;
        if (isPressed && mTipsEnabled && baseGoods != null)
        {
            tips.RefreshItemForFamilyStoreItem(baseGoods, transform, new Vector3(0, 110, 0), baseGoods.num);
        }
        else if (tips.controlEnabled)
        {
            tips.controlEnabled = false;
        }
    }
}
