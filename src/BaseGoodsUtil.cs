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

    /// <summary>
    /// The goods an award shows as, and how it is shown: gold as a currency goods, an item or an
    /// equipment as itself, a hero as a goods of the hero's id and name, shown with the new-hero
    /// animation. False (goods and type left as they were) for an award of no known type.
    /// </summary>
    public static bool TransformForEffect(ref BaseGoods goods, ref SpecialAwardDisplayType displayType, CommonRandomReward award)
    {
        if (award == null || award.stGoodsInfo == null)
        {
            return false;
        }
        CSGoodsInfo info = award.stGoodsInfo;
        switch ((RandomRewardType)award.wType)
        {
            case RandomRewardType.RANDOM_REWARD_TYPE_MONEY:
                BaseGoods money = new BaseGoods();
                money.goodsType = BaseGoods.GoodsType.GOODS_CURRENCY;
                money.num = info.dwMoney;
                money.name = Localization.instance.Get("Money");
                goods = money;
                displayType = SpecialAwardDisplayType.Normal;
                return true;
            case RandomRewardType.RANDOM_REWARD_TYPE_ITEM:
                if (info.stItem == null)
                {
                    return false;
                }
                goods = CreateBaseItem(info.stItem.dwId, info.stItem.dwNum);
                displayType = SpecialAwardDisplayType.Normal;
                return true;
            case RandomRewardType.RANDOM_REWARD_TYPE_EQUIP:
                if (info.stEquip == null)
                {
                    return false;
                }
                goods = CreateEquipment(info.stEquip.dwId, info.stEquip.dwNum);
                displayType = SpecialAwardDisplayType.Normal;
                return true;
            case RandomRewardType.RANDOM_REWARD_TYPE_PET:
                if (info.stPetData == null)
                {
                    return false;
                }
                BaseGoods hero = new BaseGoods();
                hero.id = info.stPetData.wResID;
                hero.num = 1;
                PkgData.CharacterData data = Assets.Scripts.Common.Singleton<CharacterDataManager>.GetInstance().GetCharacterData(hero.id);
                if (data != null)
                {
                    hero.name = StringHelper.BytesToString(data.szName);
                    hero.icon = data.PrefabName;
                }
                goods = hero;
                displayType = SpecialAwardDisplayType.NEW_CHARACTER;
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// The goods a guild red-packet gift shows as (always shown as it is); false when its goods
    /// type is not a bag good (goods and type left as they were).
    /// </summary>
    public static bool TransformGiftForEffect(ref BaseGoods goods, ref SpecialAwardDisplayType displayType, CSFamilyRedPacketGoods gift)
    {
        if (gift == null)
        {
            return false;
        }
        BaseGoods created = CreateBaseGoods((GoodsType)gift.dwType, gift.dwID, gift.dwCount);
        if (created == null)
        {
            return false;
        }
        goods = created;
        displayType = SpecialAwardDisplayType.Normal;
        return true;
    }

    /// <summary>
    /// The goods server rewards show as (see TransformForEffect), in their order; rewards of no
    /// known type are left out. Null for a null list.
    /// </summary>
    public static ListView<BaseGoods> Transform(CommonRandomReward[] awards)
    {
        if (awards == null)
        {
            return null;
        }
        ListView<BaseGoods> list = new ListView<BaseGoods>();
        for (int i = 0; i < awards.Length; i++)
        {
            BaseGoods goods = null;
            SpecialAwardDisplayType displayType = SpecialAwardDisplayType.Normal;
            if (TransformForEffect(ref goods, ref displayType, awards[i]) && goods != null)
            {
                list.Add(goods);
            }
        }
        return list;
    }

    /// <summary>
    /// The goods a list of awards shows as, one for each award that is a goods (param[0] the id,
    /// param[1] the count), in the list's order; with merge, awards of the same kind and id
    /// are shown as one goods of their added counts. Null for a null list.
    /// </summary>
    public static BaseGoods[] Transform(ListView<AwardData> awards, bool merge = true)
    {
        if (awards == null)
        {
            return null;
        }
        ListView<BaseGoods> list = new ListView<BaseGoods>();
        ListView<AwardData> shown = new ListView<AwardData>();
        for (int i = 0; i < awards.Count; i++)
        {
            AwardData award = awards[i];
            if (award == null || award.param == null || award.param.Length < 2)
            {
                continue;
            }
            uint id = (uint)award.param[0];
            uint num = (uint)award.param[1];
            if (merge)
            {
                int same = -1;
                for (int j = 0; j < shown.Count; j++)
                {
                    if (shown[j].type == award.type && shown[j].param[0] == award.param[0])
                    {
                        same = j;
                    }
                }
                if (same >= 0)
                {
                    list[same].num += num;
                    continue;
                }
            }
            BaseGoods goods = CreateAwardGoods(award.type, id, num);
            if (goods != null)
            {
                list.Add(goods);
                shown.Add(award);
            }
        }
        return list.ToArray();
    }

    /// <summary>
    /// The goods a table award of a DungeonAwardType kind shows as: gold, diamonds, stamina and
    /// experience as their currency goods of num, an item or an equipment of id; null for other
    /// kinds (heroes and costumes are no goods objects).
    /// </summary>
    public static BaseGoods CreateAwardGoods(PkgData.DungeonAwardType type, uint id, uint num)
    {
        switch (type)
        {
            case PkgData.DungeonAwardType.DA_MONEY:
                return new MoneyGoods(num);
            case PkgData.DungeonAwardType.DA_DIAMOND:
                return new DiamondGoods(num);
            case PkgData.DungeonAwardType.DA_POWER:
                return new HeartGoods(num);
            case PkgData.DungeonAwardType.DA_EXP:
                return new ExpGoods(num);
            case PkgData.DungeonAwardType.DA_ITEM:
                return CreateBaseItem(id, num);
            case PkgData.DungeonAwardType.DA_EQUIP:
                return CreateEquipment(id, num);
            default:
                return null;
        }
    }

    /// <summary>
    /// The avatar item of part id in slot partType, with its table row when the avatar table has
    /// one (otherwise an entry of that part and slot only).
    /// </summary>
    public static AvatarItem CreateAvatarItem(uint id, AvatarPartType partType)
    {
        ListView<AvatarItemData> list = Assets.Scripts.Common.Singleton<AvatarDataManager>.GetInstance().GetAvatarItemDataList(partType);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].partID == (int)id)
            {
                return new AvatarItem(list[i]);
            }
        }
        return new AvatarItem((int)id, partType);
    }
}
