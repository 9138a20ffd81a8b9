using PkgCS;

/// <summary>
/// An avatar item as a list entry; data is the item it shows. As goods (an award) it is one of
/// the item of data.itemId, named as the table names it.
/// </summary>
public class AvatarItem : BaseGoods
{
    public AvatarItemData data;

    public AvatarItem(AvatarItemData data)
    {
        this.data = data;
        goodsType = GoodsType.AVATAR;
        num = 1;
        if (data != null)
        {
            id = data.itemId;
            name = data.name ?? string.Empty;
        }
    }

    /// <summary>An entry for part partID of the slot partType (0: the empty slot).</summary>
    public AvatarItem(int partID, AvatarPartType partType)
    {
        data = new AvatarItemData();
        data.partID = partID;
        data.partType = partType;
        goodsType = GoodsType.AVATAR;
        num = 1;
    }

    /// <summary>Its avatar icon (the icon of its part, not worn by anyone).</summary>
    public override UnityEngine.Texture GetIconTextrue()
    {
        return Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetAvatorIconTexture(
            Assets.Scripts.Common.Singleton<AvatarDataManager>.GetInstance().GetIconString(data, null));
    }
}
