using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// The checks the tutorial steps make on the role's data to pick what they point at: the
/// character's equipment and advance slots, and the summon beasts.
/// </summary>
public static class NewbieGuideCheckTriggerConditionUtil
{
    /// <summary>
    /// Whether a piece the character wears can be strengthened now: below its top strengthen
    /// level, with a cost the table gives and the gold for it.
    /// </summary>
    public static bool CanEquipmentStrengthen(Character character)
    {
        if (null == character || null == character.EquipmentList)
        {
            return false;
        }
        long money = MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
        for (int i = 0; i < character.EquipmentList.Count; i++)
        {
            Equipment equipment = character.EquipmentList[i];
            if (null == equipment || equipment.strengthenLv >= equipment.maxStrengthenLv)
            {
                continue;
            }
            uint cost = Singleton<EquipmentStrengthenDataManager>.GetInstance().GetStrengthenMoney(equipment.strengthenLv, equipment.quality);
            if (0 != cost && money >= cost)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Whether an empty slot of the character's advance stage has a piece in the backpack that fits
    /// it and that the character's level allows (the same search as the equipment slot step's).
    /// </summary>
    public static bool CheckOwnEquipmentEnableEquipCondition(Character character)
    {
        if (null == character || null == character.data || null == character.EquipmentList
            || character.awakeLevel >= character.data.AwakeID.Length)
        {
            return false;
        }
        AwakeEquipmentConfigData awakeConfData = Singleton<AwakeDataManager>.GetInstance().GetAwakeEquipmentConfig(character.data.AwakeID[character.awakeLevel]);
        if (null == awakeConfData)
        {
            return false;
        }
        for (int i = 0; i < awakeConfData.astSlotData.Length; i++)
        {
            if (i < character.EquipmentList.Count && null != character.EquipmentList[i])
            {
                continue;
            }
            uint[] ids = awakeConfData.astSlotData[i].ID;
            for (int j = 0; j < ids.Length; j++)
            {
                if (0 == ids[j])
                {
                    continue;
                }
                Equipment equipment = BaseGoodsUtil.CreateEquipment(ids[j]);
                if (null != equipment && character.Level >= equipment.limitLv
                    && MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(ids[j], BaseGoods.GoodsType.EQUIPMENT) > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The id of the last summon beast, in table order, whose unlock the role has reached (0: none);
    /// the summon beast choice lists the beasts by id from 1.
    /// </summary>
    public static uint GetSummonBeastUnlockID()
    {
        uint unlockID = 0u;
        List<uint> typeList = Singleton<SummonBeastDataManager>.GetInstance().GetTypeList();
        for (int i = 0; i < typeList.Count; i++)
        {
            SummonBeastData data = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastData(typeList[i]);
            if (null != data && Singleton<UnlockDataManager>.GetInstance().CheckUnlock((PkgCS.UNLOCK_ID_MACRO)data.dwUnlockID))
            {
                unlockID = typeList[i];
            }
        }
        return unlockID;
    }

    /// <summary>
    /// The first summon beast, in table order, not owned yet whose summoning fragments the backpack
    /// holds some of (0: none).
    /// </summary>
    public static uint GetOwnSummonBeastSummonMaterialID()
    {
        List<uint> typeList = Singleton<SummonBeastDataManager>.GetInstance().GetTypeList();
        for (int i = 0; i < typeList.Count; i++)
        {
            if (!MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(typeList[i])
                && Singleton<SummonBeastDataManager>.GetInstance().CheckSummonBeastMaterialOwn(typeList[i]))
            {
                return typeList[i];
            }
        }
        return 0u;
    }

    /// <summary>
    /// The first owned summon beast, in table order, whose next level's fragments the backpack
    /// holds in full (0: none).
    /// </summary>
    public static uint GetOwnSummonBeastUpgradeMaterialID()
    {
        List<uint> typeList = Singleton<SummonBeastDataManager>.GetInstance().GetTypeList();
        for (int i = 0; i < typeList.Count; i++)
        {
            SummonBeast summonBeast = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(typeList[i]);
            if (null != summonBeast
                && Singleton<SummonBeastDataManager>.GetInstance().CheckSummonBeastMaterialEnough(typeList[i], summonBeast.Level + 1))
            {
                return typeList[i];
            }
        }
        return 0u;
    }
}
