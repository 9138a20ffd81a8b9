using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The avatar tables: the slots (Resources/Config/AvatarPartDef.txt) and the items
/// (Resources/Config/AvatarItem.txt), read on first use.
/// </summary>
public class AvatarDataManager : Singleton<AvatarDataManager>
{
    private const string PartDefPath = "Config/AvatarPartDef";
    private const string ItemPath = "Config/AvatarItem";

    public ListView<AvatarPartDefData> partDefList = new ListView<AvatarPartDefData>();

    private ListView<AvatarItemData> mItemList = new ListView<AvatarItemData>();

    public override void Init()
    {
        partDefList.AddRange(ConfTable.Load<AvatarPartDefData>(PartDefPath));
        mItemList.AddRange(ConfTable.Load<AvatarItemData>(ItemPath));
    }

    /// <summary>The definition of the slot, or null.</summary>
    public AvatarPartDefData GetPartDefData(AvatarPartType partType)
    {
        for (int i = 0; i < partDefList.Count; i++)
        {
            if (partDefList[i] != null && partDefList[i].bPartType == (byte)partType)
            {
                return partDefList[i];
            }
        }
        return null;
    }

    /// <summary>The items of the slot a new role may choose for free.</summary>
    public ListView<AvatarItem> GetFreeItemList(AvatarPartType partType)
    {
        ListView<AvatarItem> list = new ListView<AvatarItem>();
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (mItemList[i].partType == partType && mItemList[i].initialOptional)
            {
                list.Add(new AvatarItem(mItemList[i]));
            }
        }
        return list;
    }

    /// <summary>Whether any item of the slot is offered (in the shop or free at creation).</summary>
    public bool isHaveItemSell(AvatarPartType partType)
    {
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (mItemList[i].partType == partType && (mItemList[i].showInShop != AvatarItemData.SellType.Disable || mItemList[i].initialOptional))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The icon name of the item as worn by character: slot_part, followed by the body of the
    /// character when it has one (e.g. "3_2_1").
    /// </summary>
    public string GetIconString(AvatarItemData data, Character character)
    {
        string icon = (int)data.partType + "_" + data.partID;
        if (character != null && character.avtInfo != null)
        {
            icon += "_" + character.avtInfo.BodyID;
        }
        return icon;
    }

    /// <summary>For a suit: the diamonds taken off when all its parts are bought together.</summary>
    public uint GetSuitDiscount(AvatarItemData suit)
    {
        return suit.suitDiscount;
    }

    /// <summary>
    /// The sale price of a suit: its price for good less its suit discount; 0 when it has no
    /// discount (or the discount covers the whole price).
    /// </summary>
    public uint GetSuitCostDiscount(AvatarItemData suit)
    {
        uint discount = GetSuitDiscount(suit);
        if (discount == 0 || discount >= suit.costValueForever)
        {
            return 0;
        }
        return suit.costValueForever - discount;
    }
}
