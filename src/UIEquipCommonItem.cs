using Assets.Scripts.Common;
using UnityEngine;

/// <summary>An equipment cell: icon, name, quality border, selection mark and how many are owned.</summary>
public class UIEquipCommonItem : MonoBehaviour
{
    public UITexture icon;
    public UILabel nameLabel;
    public UILabel countLabel;
    public UIBaseGoodsBorder baseGoodsBorder;
    public GameObject selectedIcon;

    /// <summary>
    /// Shows the equipment (nothing for null); selected shows the selection mark; countKey is the
    /// Localization format of the owned count ({0}).
    /// </summary>
    public void RefreshEquip(Equipment equipment, bool selected, string countKey)
    {
        if (selectedIcon != null)
        {
            selectedIcon.SetActive(selected);
        }
        if (icon != null)
        {
            icon.mainTexture = equipment == null ? null : equipment.GetIconTextrue();
        }
        if (nameLabel != null)
        {
            nameLabel.text = equipment == null ? string.Empty : equipment.name;
        }
        if (countLabel != null)
        {
            countLabel.text = equipment == null ? string.Empty : Localization.instance.Get(countKey,
                MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(equipment.id, BaseGoods.GoodsType.EQUIPMENT));
        }
        if (baseGoodsBorder != null && equipment != null)
        {
            baseGoodsBorder.Formart(false, equipment.GetQuality());
        }
    }
}
