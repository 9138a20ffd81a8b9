using PkgCS;

/// <summary>An avatar item as a list entry; data is the item it shows.</summary>
public class AvatarItem
{
    public AvatarItemData data;

    public AvatarItem(AvatarItemData data)
    {
        this.data = data;
    }

    /// <summary>An entry for part partID of the slot partType (0: the empty slot).</summary>
    public AvatarItem(int partID, AvatarPartType partType)
    {
        data = new AvatarItemData();
        data.partID = partID;
        data.partType = partType;
    }
}
