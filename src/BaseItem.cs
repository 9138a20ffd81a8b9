using PkgData;

/// <summary>An item (consumable, fragment, chest, material ...) with its row of the item table.</summary>
public class BaseItem : BaseShopGoods
{
    /// <summary>The item's row of the item table; null when the table has no such id.</summary>
    public ItemPropertyConf data;

    public ItemType itemType;

    /// <summary>True for an equipment fragment (shown with the fragment border).</summary>
    public bool isPieced;

    public BaseItem(uint id) : this(id, 1u)
    {
    }

    public BaseItem(uint id, uint num)
    {
        this.goodsType = GoodsType.ITEM;
        this.id = id;
        this.num = num;
        this.data = Assets.Scripts.Common.Singleton<ItemDataManager>.GetInstance().GetItemData(id);
        if (this.data != null)
        {
            this.name = StringHelper.BytesToString(this.data.szName);
            this.icon = StringHelper.BytesToString(this.data.szIcon);
            this.itemType = (ItemType)this.data.wType;
            this.isPieced = this.itemType == ItemType.EQUIP_PIECE;
        }
    }

    public override uint GetQuality()
    {
        return this.data != null ? (uint)this.data.bQuality : 0u;
    }

    public override string GetDesc()
    {
        return this.data != null ? StringHelper.BytesToString(this.data.szDesc) : string.Empty;
    }

    public override uint GetFusionPointAdd()
    {
        return this.data != null ? this.data.dwFusionPointAdd : 0u;
    }

    /// <summary>Diamonds that stand in for one missing item.</summary>
    public uint GetDiamondCost()
    {
        return this.data != null ? this.data.dwDiamondCost : 0u;
    }

    /// <summary>True when a leader of this level may use the item.</summary>
    public bool CheckLvLimitEnable(uint level)
    {
        return this.data == null || level >= this.data.wUseLvLowLimit;
    }

    /// <summary>True when the item has no profession limit or it is the given profession.</summary>
    public bool CheckProfressionLimitEnable(System.Enum profession)
    {
        return this.data == null || this.data.bUseProfessionLimit == 0
            || System.Convert.ToInt32(profession) == this.data.bUseProfessionLimit;
    }

    /// <summary>True when the item has no quality limit or the given quality reaches it.</summary>
    public bool CheckQualityLimitEnable(ushort quality)
    {
        return this.data == null || quality >= this.data.bUseQualityLimit;
    }
}
