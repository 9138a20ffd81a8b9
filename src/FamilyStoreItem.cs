/// <summary>
/// Wraps one store entry sent by the server. It keeps the entry's ID, type and count, and builds a
/// goods object for it through BaseGoodsUtil, picking the factory by type: material, equipment, or
/// any other goods type. The ItemNum setter caps counts at 9999, but the constructor stores the
/// incoming count without that cap.
/// </summary>
public class FamilyStoreItem
{
    #region Ctor & Public Methods

    public FamilyStoreItem(PkgCS.StoreItem source)
    {
        mItemID = -1;
        mItemNum = (uint)source.iItemNum;
        mGoodsType = (PkgCS.GoodsType)source.chItemType;
        mItemID = source.iItemID;
        if (source.chItemType==(sbyte)PkgCS.GoodsType.GOODS_TYPE_MATERIAL)
        {
            var baseItemBind=BaseGoodsUtil.CreateBaseItem((uint)source.iItemID, (uint)source.iItemNum);
            mBindGoods = baseItemBind;
        }else if (source.chItemType == (sbyte) PkgCS.GoodsType.GOODS_TYPE_EQUIP)
        {
            mBindGoods=BaseGoodsUtil.CreateEquipment((uint)source.iItemID, (uint)source.iItemNum);
        }
        else
        {
            // FamilyStoreManager.InitStoreItems checks BindGoods for null and leaves out any item
            // whose goods object wasn't built.
            mBindGoods = BaseGoodsUtil.CreateBaseGoods((PkgCS.GoodsType) source.chItemType, (uint) source.iItemID,(uint)source.iItemNum);
        }
        
    }

    #endregion

    #region Fields

    private int mItemID;

    private BaseGoods mBindGoods;

    private uint mItemNum;

    private PkgCS.GoodsType mGoodsType;

    #endregion

    #region Properties

    public uint ItemNum
    {
        get { return mItemNum; }
        // Caps at 9999: for example, 9000 + 1500 = 10500 is stored as 9999. Only mItemNum changes
        // here, not the count held by BindGoods.
        set {
            mItemNum = value;
            if (mItemNum >= 9999)
                mItemNum = 9999;
        }
    }

    public BaseGoods BindGoods
    {
        get { return mBindGoods; }
    }

    public int ItemID
    {
        get { return mItemID; }
    }

    public PkgCS.GoodsType GoodsType
    {
        get { return mGoodsType; }
    }
    #endregion
}
