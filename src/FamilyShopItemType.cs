/// <summary>What a guild shop slot sells: backpack goods, or (other values) a guild quest item.</summary>
public enum FamilyShopItemType
{
    Type_BaseGoods = 0,
}
