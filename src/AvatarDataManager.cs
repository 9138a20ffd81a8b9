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
    private const string PropPath = "Config/AvatarPropConf";

    public ListView<AvatarPartDefData> partDefList = new ListView<AvatarPartDefData>();

    private ListView<AvatarItemData> mItemList = new ListView<AvatarItemData>();

    private Dictionary<uint, AvatarPropConf> mPropConfs = new Dictionary<uint, AvatarPropConf>();

    /// <summary>The slots (AvatarPartType values) whose tab shows a new-items tip not yet seen.</summary>
    public List<sbyte> avatarTips = new List<sbyte>();

    public override void Init()
    {
        partDefList.AddRange(ConfTable.Load<AvatarPartDefData>(PartDefPath));
        mItemList.AddRange(ConfTable.Load<AvatarItemData>(ItemPath));
        List<AvatarPropConf> props = ConfTable.Load<AvatarPropConf>(PropPath);
        for (int i = 0; i < props.Count; i++)
        {
            mPropConfs[props[i].dwID] = props[i];
        }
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

    /// <summary>
    /// The avatar item ID of part partID in the slot as character wears it (the item whose
    /// classification fits the character, or else one that fits everyone); 0 when there is none.
    /// </summary>
    public uint TransPartID2ID(uint partID, AvatarPartType partType, Character character)
    {
        AvatarPartDefData partDef = GetPartDefData(partType);
        uint fallback = 0;
        for (int i = 0; i < mItemList.Count; i++)
        {
            AvatarItemData item = mItemList[i];
            if (item.partType != partType || item.partID != (int)partID)
            {
                continue;
            }
            if (item.classifyType == 0)
            {
                fallback = item.itemId;
            }
            else if (partDef != null && character != null && item.classifyType == GetClassify((AvatarPartResClassify)partDef.bResClassify, character))
            {
                return item.itemId;
            }
        }
        return fallback;
    }

    private uint GetClassify(AvatarPartResClassify classify, Character character)
    {
        switch (classify)
        {
            case AvatarPartResClassify.AVATARPARTTYPE_RESCLASSIFY_BODY:
                return character.avtInfo == null ? 0 : character.avtInfo.BodyID;
            case AvatarPartResClassify.AVATARPARTTYPE_RESCLASSIFY_PROFESSION:
                return (uint)character.ProfessionType;
            case AvatarPartResClassify.AVATARPARTTYPE_RESCLASSIFY_SEX:
                return character.avtInfo == null ? 0 : character.avtInfo.Sex;
            default:
                return 0;
        }
    }

    /// <summary>The item of part partID in the slot as character wears it (see TransPartID2ID), or null.</summary>
    public AvatarItemData GetAvatarItemData(AvatarPartType partType, long partID, Character character)
    {
        uint itemId = partID > 0 ? TransPartID2ID((uint)partID, partType, character) : 0;
        for (int i = 0; itemId != 0 && i < mItemList.Count; i++)
        {
            if (mItemList[i].itemId == itemId)
            {
                return mItemList[i];
            }
        }
        return null;
    }

    /// <summary>The item of that item ID, or null.</summary>
    public AvatarItemData GetAvatarItemDataByID(uint itemId)
    {
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (mItemList[i].itemId == itemId)
            {
                return mItemList[i];
            }
        }
        return null;
    }

    /// <summary>The item of part partID in the slot (the first the table lists), or null.</summary>
    public AvatarItemData GetAvatarItemData(uint partID, AvatarPartType partType)
    {
        return FindItemByPart(partType, (int)partID);
    }

    /// <summary>The stat bonuses the item gives, or null when it gives none.</summary>
    public AvatarPropConf GetPropConfByAvatarData(AvatarItemData data)
    {
        AvatarPropConf conf;
        if (data == null || data.proID == 0 || !mPropConfs.TryGetValue(data.proID, out conf))
        {
            return null;
        }
        return conf;
    }

    /// <summary>Every item of the slot.</summary>
    public ListView<AvatarItemData> GetAvatarItemDataList(AvatarPartType partType)
    {
        ListView<AvatarItemData> list = new ListView<AvatarItemData>();
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (mItemList[i].partType == partType)
            {
                list.Add(mItemList[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// The parts a suit stands for: its hair, chest (fashion) and cloak items; a part the suit
    /// names but the table lacks is a null entry.
    /// </summary>
    public ListView<AvatarItemData> GetSuitAvatarContainsList(AvatarItemData suit)
    {
        ListView<AvatarItemData> list = new ListView<AvatarItemData>();
        if (suit.HairPartId != 0)
        {
            list.Add(FindItemByPart(AvatarPartType.AVATARPARTTYPE_HAIR, suit.HairPartId));
        }
        if (suit.ChestPartId != 0)
        {
            list.Add(FindItemByPart(AvatarPartType.AVATARPARTTYPE_FASHION, suit.ChestPartId));
        }
        if (suit.CloakPartId != 0)
        {
            list.Add(FindItemByPart(AvatarPartType.AVATARPARTTYPE_CLOAK, suit.CloakPartId));
        }
        return list;
    }

    private AvatarItemData FindItemByPart(AvatarPartType partType, int partID)
    {
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (mItemList[i].partType == partType && mItemList[i].partID == partID)
            {
                return mItemList[i];
            }
        }
        return null;
    }

    /// <summary>Whether any slot has a new-items tip not yet seen.</summary>
    public bool CheckNewAvaTips()
    {
        return avatarTips.Count > 0;
    }

    /// <summary>
    /// Marks a bought item owned for good; a suit also makes each of its parts owned.
    /// </summary>
    public void RefreshAvatarData(AvatarItemData itemData)
    {
        if (itemData == null)
        {
            return;
        }
        itemData.own = true;
        itemData.temporyOwn = false;
        if (itemData.partType == AvatarPartType.AVATAR_PART_SUIT)
        {
            ListView<AvatarItemData> parts = GetSuitAvatarContainsList(itemData);
            for (int i = 0; i < parts.Count; i++)
            {
                if (parts[i] != null)
                {
                    parts[i].own = true;
                    parts[i].temporyOwn = false;
                }
            }
        }
    }

    /// <summary>
    /// A suit that names parts is owned once every part it stands for is owned (a part the table
    /// lacks counts as not owned).
    /// </summary>
    public void RefreshSuitData()
    {
        for (int i = 0; i < mItemList.Count; i++)
        {
            AvatarItemData suit = mItemList[i];
            if (suit.partType != AvatarPartType.AVATAR_PART_SUIT)
            {
                continue;
            }
            ListView<AvatarItemData> parts = GetSuitAvatarContainsList(suit);
            if (parts.Count == 0)
            {
                continue;
            }
            bool own = true;
            for (int j = 0; j < parts.Count; j++)
            {
                if (parts[j] == null || !parts[j].own)
                {
                    own = false;
                    break;
                }
            }
            suit.own = own;
        }
    }

    /// <summary>Asks which avatar items are on sale now; the answer updates showInShop.</summary>
    public void RequestCS_ITEM_CFG_REQ()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_ITEM_CFG_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnItemCfgRes);
    }

    private void OnItemCfgRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CS_ITEM_CFG_RES
            || msg.stBody.stCSItemCfgRes == null || msg.stBody.stCSItemCfgRes.iResult != 0)
        {
            return;
        }
        CSAvatarItemCfg[] items = msg.stBody.stCSItemCfgRes.astItem;
        for (int i = 0; i < items.Length; i++)
        {
            for (int j = 0; items[i] != null && j < mItemList.Count; j++)
            {
                if (mItemList[j].itemId == items[i].dwItemID)
                {
                    mItemList[j].showInShop = (AvatarItemData.SellType)items[i].bShowInShop;
                }
            }
        }
    }
}
