using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Anything a player can own or be given: an item, an equipment, a currency. Holds the common
/// fields (id, count, name, icon) and the type of goods; BaseItem and Equipment fill them from
/// their config tables.
/// </summary>
public class BaseGoods
{
    /// <summary>The kinds of goods the client tells apart.</summary>
    public enum GoodsType
    {
        ITEM,
        EQUIPMENT,
        /// <summary>Guild contribution points (the count is FamilyShopManager.mHelpGongNum).</summary>
        HelpGong,
        GOODS_CURRENCY,
        GOODS_DIAMOND,
        /// <summary>A sigil (rune) sold in the trade shop.</summary>
        GT_SIGIL,
        /// <summary>A summon beast fragment.</summary>
        kSummonChip,
        /// <summary>Stamina (hearts).</summary>
        GOODS_HEART,
        /// <summary>Experience points.</summary>
        GOODS_EXP,
        /// <summary>A hero (Character).</summary>
        CHARACTER,
        /// <summary>An avatar item (AvatarItem).</summary>
        AVATAR
    }

    public GoodsType goodsType;

    /// <summary>Config id of the goods.</summary>
    public uint id;

    /// <summary>How many are owned or given.</summary>
    public uint num;

    public string name = string.Empty;

    /// <summary>Name of the icon texture (UIResourcesPool.GetItemTexture).</summary>
    public string icon = string.Empty;

    /// <summary>Quality grade; the base goods has no config, so its quality is the lowest (0).</summary>
    public virtual uint GetQuality()
    {
        return 0u;
    }

    public virtual Texture GetIconTextrue()
    {
        return MonoSingleton<UIResourcesPool>.GetInstance().GetItemTexture(icon);
    }

    /// <summary>The description shown in info panels; plain goods show their name.</summary>
    public virtual string GetDesc()
    {
        return name;
    }

    /// <summary>Fusion points one piece gives when melted; goods without a config give none.</summary>
    public virtual uint GetFusionPointAdd()
    {
        return 0u;
    }
}
