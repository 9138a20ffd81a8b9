using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The role's backpack: items (one entry per item id, with its count) and equipment (one entry per
/// piece, each with its own code). Filled from the server by SyncBackpack and kept up to date by the
/// screens that gain or spend goods.
/// </summary>
public class BackpackManager : MonoSingleton<BackpackManager>
{
    private ListView<BaseItem> mItems = new ListView<BaseItem>();
    private ListView<Equipment> mEquipments = new ListView<Equipment>();
    private ListView<AvatarItem> mAvatars = new ListView<AvatarItem>();

    /// <summary>Next code given to an equipment piece put in the bag.</summary>
    private ulong mNextEquipCode = 1;

    /// <summary>Asks the server for the whole backpack; the reply replaces what the client holds.</summary>
    public void SyncBackpack()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_BACKPACK_SYNC_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnSyncBackpackRes);
    }

    private void OnSyncBackpackRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSBackpackSyncRes == null)
        {
            return;
        }
        CSBackpackSyncRes res = msg.stBody.stCSBackpackSyncRes;
        if (res.iResult != 0)
        {
            ssLogger.LogError("backpack sync failed: " + res.iResult);
            return;
        }
        mItems.Clear();
        mEquipments.Clear();
        for (int i = 0; res.astItemList != null && i < res.astItemList.Length; i++)
        {
            AddBaseItem(res.astItemList[i]);
        }
        for (int i = 0; res.astEquipList != null && i < res.astEquipList.Length; i++)
        {
            AddEquipment(res.astEquipList[i]);
        }
    }

    /// <summary>Adds items to the entry of their id (made when missing); returns that entry.</summary>
    public BaseItem AddBaseItem(BaseItem item)
    {
        if (item == null)
        {
            return null;
        }
        BaseItem owned = FindBaseItem(item.id);
        if (owned == null)
        {
            owned = new BaseItem(item.id, 0u);
            mItems.Add(owned);
        }
        owned.num += item.num;
        return owned;
    }

    public BaseItem AddBaseItem(Item info)
    {
        if (info == null)
        {
            return null;
        }
        return AddBaseItem(new BaseItem(info.dwId, info.dwNum));
    }

    /// <summary>Puts num pieces of an equipment in the bag, each with its own code; returns the last.</summary>
    public Equipment AddEquipment(uint id, uint num)
    {
        Equipment last = null;
        for (uint i = 0; i < num; i++)
        {
            last = new Equipment(id, 1u);
            last.code = mNextEquipCode++;
            mEquipments.Add(last);
        }
        return last;
    }

    public Equipment AddEquipment(Item info)
    {
        if (info == null)
        {
            return null;
        }
        return AddEquipment(info.dwId, info.dwNum);
    }

    /// <summary>Adds goods of either kind; other goods (currencies ...) are not kept in the bag.</summary>
    public BaseGoods AddGoods(BaseGoods goods)
    {
        if (goods is BaseItem)
        {
            return AddBaseItem((BaseItem)goods);
        }
        if (goods is Equipment)
        {
            return AddEquipment(goods.id, goods.num);
        }
        return goods;
    }

    public BaseGoods AddGoods(Item info, BaseGoods.GoodsType type)
    {
        if (type == BaseGoods.GoodsType.EQUIPMENT)
        {
            return AddEquipment(info);
        }
        return AddBaseItem(info);
    }

    /// <summary>Takes up to num items of an id out of the bag; the entry goes when none are left.</summary>
    public void RemoveBaseItem(uint id, uint num)
    {
        BaseItem owned = FindBaseItem(id);
        if (owned == null)
        {
            return;
        }
        owned.num = owned.num > num ? owned.num - num : 0u;
        if (owned.num == 0)
        {
            mItems.Remove(owned);
        }
    }

    /// <summary>Takes up to num pieces of an equipment id out of the bag, the weakest first.</summary>
    public void RemoveEquipment(uint id, uint num)
    {
        for (uint n = 0; n < num; n++)
        {
            Equipment weakest = null;
            for (int i = 0; i < mEquipments.Count; i++)
            {
                if (mEquipments[i].id == id && (weakest == null || mEquipments[i].strengthenLv < weakest.strengthenLv))
                {
                    weakest = mEquipments[i];
                }
            }
            if (weakest == null)
            {
                return;
            }
            mEquipments.Remove(weakest);
        }
    }

    /// <summary>
    /// Removes goods: an equipment piece itself (or, for goods made from a reply, that many pieces
    /// of its id), or the item count of an item.
    /// </summary>
    public void RemoveGoods(BaseGoods goods)
    {
        if (goods is Equipment)
        {
            if (!mEquipments.Remove((Equipment)goods))
            {
                RemoveEquipment(goods.id, goods.num);
            }
        }
        else if (goods is BaseItem)
        {
            RemoveBaseItem(goods.id, goods.num);
        }
    }

    public uint GetBaseItemNum(uint id)
    {
        BaseItem owned = FindBaseItem(id);
        return owned == null ? 0u : owned.num;
    }

    /// <summary>How many of an id are owned: the item count, or the number of equipment pieces.</summary>
    public uint GetBaseGoodsNum(uint id, BaseGoods.GoodsType type)
    {
        if (type == BaseGoods.GoodsType.EQUIPMENT)
        {
            uint count = 0;
            for (int i = 0; i < mEquipments.Count; i++)
            {
                if (mEquipments[i].id == id)
                {
                    count += mEquipments[i].num;
                }
            }
            return count;
        }
        return GetBaseItemNum(id);
    }

    /// <summary>The equipment piece with a code (items have no code), or null.</summary>
    public BaseGoods GetBaseGoodsByCode(ulong code, BaseGoods.GoodsType type)
    {
        if (type != BaseGoods.GoodsType.EQUIPMENT)
        {
            return null;
        }
        for (int i = 0; i < mEquipments.Count; i++)
        {
            if (mEquipments[i].code == code)
            {
                return mEquipments[i];
            }
        }
        return null;
    }

    public ListView<BaseGoods> GetBaseGoodsByType(BaseGoods.GoodsType type)
    {
        return GetListCopy(type);
    }

    /// <summary>A new list with the owned goods of a type (the goods themselves are shared).</summary>
    public ListView<BaseGoods> GetListCopy(BaseGoods.GoodsType type)
    {
        ListView<BaseGoods> list = new ListView<BaseGoods>();
        if (type == BaseGoods.GoodsType.EQUIPMENT)
        {
            list.AddRange(mEquipments);
        }
        else if (type == BaseGoods.GoodsType.ITEM)
        {
            list.AddRange(mItems);
        }
        return list;
    }

    /// <summary>A new list with the owned goods of one class (BaseItem or Equipment).</summary>
    public ListView<T> GetListCopy<T>() where T : BaseGoods
    {
        ListView<T> list = new ListView<T>();
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i] is T)
            {
                list.Add(mItems[i] as T);
            }
        }
        for (int i = 0; i < mEquipments.Count; i++)
        {
            if (mEquipments[i] is T)
            {
                list.Add(mEquipments[i] as T);
            }
        }
        return list;
    }

    /// <summary>One entry per item id, with the counts of the entries of that id added up.</summary>
    public ListView<BaseItem> CombineBaseItem(ListView<BaseItem> items)
    {
        ListView<BaseItem> combined = new ListView<BaseItem>();
        for (int i = 0; i < items.Count; i++)
        {
            BaseItem same = null;
            for (int j = 0; j < combined.Count; j++)
            {
                if (combined[j].id == items[i].id)
                {
                    same = combined[j];
                    break;
                }
            }
            if (same == null)
            {
                combined.Add(new BaseItem(items[i].id, items[i].num));
            }
            else
            {
                same.num += items[i].num;
            }
        }
        return combined;
    }

    public bool HasItemType(ItemType type)
    {
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i].itemType == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Position of goods in the bag (items first, then equipment), or -1 when not in it.</summary>
    public int GetGoodsIndex(BaseGoods goods)
    {
        int index = goods is BaseItem ? mItems.IndexOf((BaseItem)goods) : -1;
        if (index != -1)
        {
            return index;
        }
        index = goods is Equipment ? mEquipments.IndexOf((Equipment)goods) : -1;
        return index == -1 ? -1 : mItems.Count + index;
    }

    /// <summary>Everything in the bag: items, then equipment.</summary>
    public ListView<BaseGoods> allList
    {
        get
        {
            ListView<BaseGoods> list = new ListView<BaseGoods>();
            list.AddRange(mItems);
            list.AddRange(mEquipments);
            return list;
        }
    }

    /// <summary>Fragments (equipment and hero pieces).</summary>
    public ListView<BaseGoods> allPieceList
    {
        get
        {
            ListView<BaseGoods> list = new ListView<BaseGoods>();
            for (int i = 0; i < mItems.Count; i++)
            {
                if (IsPiece(mItems[i]))
                {
                    list.Add(mItems[i]);
                }
            }
            return list;
        }
    }

    /// <summary>Items that are not fragments.</summary>
    public ListView<BaseGoods> consumList
    {
        get
        {
            ListView<BaseGoods> list = new ListView<BaseGoods>();
            for (int i = 0; i < mItems.Count; i++)
            {
                if (!IsPiece(mItems[i]))
                {
                    list.Add(mItems[i]);
                }
            }
            return list;
        }
    }

    public ListView<BaseGoods> equipmentList
    {
        get
        {
            ListView<BaseGoods> list = new ListView<BaseGoods>();
            list.AddRange(mEquipments);
            return list;
        }
    }

    /// <summary>
    /// Sorts the bag (items by type then id, equipment by quality then strengthen level, higher
    /// first) and returns the goods of a tab (0 all, 1 pieces, 2 consumables, 3 equipment).
    /// </summary>
    public ListView<BaseGoods> SortOut(int tab)
    {
        mItems.Sort(CompareItem);
        mEquipments.Sort(CompareEquipment);
        switch (tab)
        {
            case 1:
                return allPieceList;
            case 2:
                return consumList;
            case 3:
                return equipmentList;
            default:
                return allList;
        }
    }

    private static int CompareItem(BaseItem a, BaseItem b)
    {
        if (a.itemType != b.itemType)
        {
            return a.itemType.CompareTo(b.itemType);
        }
        return a.id.CompareTo(b.id);
    }

    private static int CompareEquipment(Equipment a, Equipment b)
    {
        if (a.quality != b.quality)
        {
            return b.quality.CompareTo(a.quality);
        }
        if (a.strengthenLv != b.strengthenLv)
        {
            return b.strengthenLv.CompareTo(a.strengthenLv);
        }
        return a.id.CompareTo(b.id);
    }

    private static bool IsPiece(BaseItem item)
    {
        return item.itemType == ItemType.EQUIP_PIECE || item.itemType == ItemType.IT_CHAR_PIECE;
    }

    private BaseItem FindBaseItem(uint id)
    {
        for (int i = 0; i < mItems.Count; i++)
        {
            if (mItems[i].id == id)
            {
                return mItems[i];
            }
        }
        return null;
    }

    /// <summary>Puts an avatar item the role now owns in the bag.</summary>
    public void AddAvatar(AvatarItem item)
    {
        if (item != null && item.data != null)
        {
            item.data.own = true;
            mAvatars.Add(item);
        }
    }

    /// <summary>The avatar items in the bag for that slot.</summary>
    public ListView<AvatarItem> GetAvatarItemList(AvatarPartType partType)
    {
        ListView<AvatarItem> list = new ListView<AvatarItem>();
        for (int i = 0; i < mAvatars.Count; i++)
        {
            if (mAvatars[i].data.partType == partType)
            {
                list.Add(mAvatars[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Takes in the first num awards of a reply: money to the leader, items and equipment into the
    /// bag (a hero award is not a bag good and is left to the role's own data). With showTips a
    /// tip lists what was got.
    /// </summary>
    public void AddAward(int num, CommonRandomReward[] awards, bool showTips)
    {
        if (awards == null)
        {
            return;
        }
        string tips = string.Empty;
        for (int i = 0; i < num && i < awards.Length; i++)
        {
            CommonRandomReward award = awards[i];
            if (award == null || award.stGoodsInfo == null)
            {
                continue;
            }
            BaseGoods got = null;
            switch ((RandomRewardType)award.wType)
            {
                case RandomRewardType.RANDOM_REWARD_TYPE_MONEY:
                    MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney += (int)award.stGoodsInfo.dwMoney;
                    tips += (tips.Length > 0 ? "\n" : "") + Localization.instance.Get("GetMoney") + award.stGoodsInfo.dwMoney;
                    break;
                case RandomRewardType.RANDOM_REWARD_TYPE_ITEM:
                    got = AddBaseItem(award.stGoodsInfo.stItem);
                    break;
                case RandomRewardType.RANDOM_REWARD_TYPE_EQUIP:
                    got = AddEquipment(award.stGoodsInfo.stEquip);
                    break;
            }
            if (got != null)
            {
                Item info = award.wType == (ushort)RandomRewardType.RANDOM_REWARD_TYPE_ITEM ? award.stGoodsInfo.stItem : award.stGoodsInfo.stEquip;
                tips += (tips.Length > 0 ? "\n" : "") + got.name + " x" + info.dwNum;
            }
        }
        if (showTips && tips.Length > 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tips);
        }
    }
}
