using PkgCS;

/// <summary>Makes goods objects from ids and server goods types.</summary>
public class BaseGoodsUtil
{
    /// <summary>How an award is shown in the award views.</summary>
    public enum SpecialAwardDisplayType
    {
        /// <summary>Shown as it is.</summary>
        Normal,
        /// <summary>A hero the player did not own: the new-hero animation plays.</summary>
        NEW_CHARACTER,
        /// <summary>A hero already owned, turned into fragments.</summary>
        Decomposed
    }

    public static BaseItem CreateBaseItem(uint id, uint num)
    {
        return new BaseItem(id, num);
    }

    public static Equipment CreateEquipment(uint id, uint num = 1u)
    {
        return new Equipment(id, num);
    }

    /// <summary>
    /// An item (items and materials) or an equipment by server goods type; other types (heroes,
    /// INVALID) are not backpack goods and give null.
    /// </summary>
    public static BaseGoods CreateBaseGoods(GoodsType type, uint id, uint num)
    {
        switch (type)
        {
            case GoodsType.GOODS_TYPE_ITEM:
            case GoodsType.GOODS_TYPE_MATERIAL:
                return CreateBaseItem(id, num);
            case GoodsType.GOODS_TYPE_EQUIP:
                return CreateEquipment(id, num);
            default:
                return null;
        }
    }
}
