namespace PkgCS
{
    /// <summary>Type of goods in server messages and award tables (dwType / wType / chItemType fields).</summary>
    public enum GoodsType
    {
        INVALID = 0,
        GOODS_TYPE_ITEM = 1,
        GOODS_TYPE_EQUIP = 2,
        GOODS_TYPE_PET = 3,
        GOODS_TYPE_MATERIAL = 4
    }
}
