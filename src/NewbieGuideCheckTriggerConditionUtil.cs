using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// The checks the tutorial steps make on the role's data to pick what they point at: the
/// character's skills, equipment and advance slots, and the summon beasts.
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
    /// The skill points the role has not spent. The login reply gives them on the leader, and they
    /// serve every character's skills.
    /// </summary>
    private static uint GetFreeSkillPoints()
    {
        Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        if (null == leader || leader.SkillCost <= leader.UseSkillCost)
        {
            return 0u;
        }
        return leader.SkillCost - leader.UseSkillCost;
    }

    /// <summary>Whether the character has a learnt skill (level above 0) and a skill point to raise it.</summary>
    public static bool CanUpgradeSkill(Character character)
    {
        if (null == character || null == character.SkillList || 0 == GetFreeSkillPoints())
        {
            return false;
        }
        for (int i = 0; i < character.SkillList.Count; i++)
        {
            if (null != character.SkillList[i] && character.SkillList[i].Level > 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Whether the character has a skill not learnt yet (level 0) and a skill point to learn it.</summary>
    public static bool CanStudySkill(Character character)
    {
        if (null == character || null == character.SkillList || 0 == GetFreeSkillPoints())
        {
            return false;
        }
        for (int i = 0; i < character.SkillList.Count; i++)
        {
            if (null != character.SkillList[i] && 0 == character.SkillList[i].Level)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The equipment for an empty slot of the character's advance stage that the character's level
    /// allows, that the backpack does not hold, and whose fragments the backpack holds fewer of than
    /// it takes (0: none). dungeonID is the dungeon the guide sends the player to for them (0: none
    /// named); the dungeon table names no drops, so it is only required to be a dungeon of the table.
    /// </summary>
    public static uint GetLackEquipmentFragmentID(Character character, int pos, uint dungeonID)
    {
        if (null == character || null == character.data || null == character.EquipmentList
            || character.awakeLevel >= character.data.AwakeID.Length
            || (0 != dungeonID && null == Singleton<DungeonDataManager>.GetInstance().GetDungeonInfo((ushort)dungeonID)))
        {
            return 0u;
        }
        AwakeEquipmentConfigData awakeConfData = Singleton<AwakeDataManager>.GetInstance().GetAwakeEquipmentConfig(character.data.AwakeID[character.awakeLevel]);
        if (null == awakeConfData || pos < 0 || pos >= awakeConfData.astSlotData.Length
            || (pos < character.EquipmentList.Count && null != character.EquipmentList[pos]))
        {
            return 0u;
        }
        uint[] ids = awakeConfData.astSlotData[pos].ID;
        for (int i = 0; i < ids.Length; i++)
        {
            if (0 == ids[i])
            {
                continue;
            }
            Equipment equipment = BaseGoodsUtil.CreateEquipment(ids[i]);
            if (null != equipment && character.Level >= equipment.limitLv && equipment.pieceId > 0
                && 0 == MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(ids[i], BaseGoods.GoodsType.EQUIPMENT)
                && MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum((uint)equipment.pieceId) < equipment.pieceNum)
            {
                return ids[i];
            }
        }
        return 0u;
    }

    /// <summary>
    /// GetLackEquipmentFragmentID, when the dungeon named can be gone to: the role has cleared it
    /// (the dungeons a "where to get it" window lists). With no dungeon named (0) it is the same.
    /// </summary>
    public static uint GetLackEquipmentFragmentIDCheckDungeonEnable(Character character, int pos, uint dungeonID)
    {
        if (0 != dungeonID && !DungeonSerialize.GetSerialize().IsDungeonPassed((ushort)dungeonID))
        {
            return 0u;
        }
        return GetLackEquipmentFragmentID(character, pos, dungeonID);
    }

    /// <summary>
    /// Whether a slot of the character's advance stage lacks the fragments of its equipment, with
    /// the dungeon named for them open (see GetLackEquipmentFragmentIDCheckDungeonEnable).
    /// </summary>
    public static bool CheckLackEquipmentFragmentCondition(Character character, uint dungeonID)
    {
        if (null == character || null == character.data || character.awakeLevel >= character.data.AwakeID.Length)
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
            if (0 != GetLackEquipmentFragmentIDCheckDungeonEnable(character, i, dungeonID))
            {
                return true;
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
