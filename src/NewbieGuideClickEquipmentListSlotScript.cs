/*
 * Guides a click on one equipment slot of the leader info tab. Param[0] chooses the search. With
 * 0, it finds the first empty slot that has an owned candidate, from the awake equipment config,
 * that the character's level allows. With any other value, it finds the first empty, open slot
 * whose fragment check with the instance ID in Param[1] gives a nonzero ID. A result of -1 skips
 * the slot lookup and leads to Error.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickEquipmentListSlotScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        int index = -1;
        if (0 == currentConf.Param[0])
        {
            index = GetHasEquipmentSlot();
        }
        else
        {
            index = GetFusionSlot();
        }
        GameObject go = null;
        if (-1 != index)
        {
            go = MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.GetNewbieGuideEquipmentSlot(index);
        }

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickEquipmentListSlotScript初始化失败，找不到装备插槽");
        }
    }

    private int GetHasEquipmentSlot()
    {
        Character character = MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.character;
        // Returns 0 rather than -1 when character or data is missing, so the slot lookup then goes
        // ahead with slot 0.
        if (null == character || null == character.data)
        {
            return 0;
        }

        uint awakeLevel = character.awakeLevel;
        uint awakeID = character.data.AwakeID[awakeLevel];
        PkgData.AwakeEquipmentConfigData awakeConfData = Singleton<AwakeDataManager>.GetInstance().GetAwakeEquipmentConfig(awakeID);

        int index = -1;
        if (null != awakeConfData)
        {
            int slotMaxCount = awakeConfData.astSlotData.Length;
            // The outer loop stops once index is set; the inner break ends the current slot's
            // candidate scan.
            for (int i = 0; i < slotMaxCount && -1 == index; i++)
            {
                if (null == character.EquipmentList[i])
                {
                    int count = awakeConfData.astSlotData[i].ID.Length;
                    for (int j = 0; j < count && -1 == index; j++)
                    {
                        uint equipID = awakeConfData.astSlotData[i].ID[j];
                        if (0 != equipID)
                        {
                            Equipment equipMent = BaseGoodsUtil.CreateEquipment(equipID);
                            // A candidate counts only if it builds into an Equipment, its limitLv
                            // is met, and at least one is owned. Example: at level 10, an owned ID
                            // with limitLv 12 is skipped.
                            if (null != equipMent && character.Level >= equipMent.limitLv)
                            {
                                uint myNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(equipID, BaseGoods.GoodsType.EQUIPMENT);
                                if (myNum > 0)
                                {
                                    index = i;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        return index;
    }

    private int GetFusionSlot()
    {
        // Returns -1 when the leader info tab is missing, before its character is read.
        if (null == MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl)
        {
            return -1;
        }
        Character character = MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.character;
        if (null == character || null == character.EquipmentList)
        {
            return -1;
        }

        uint instanceID = currentConf.Param[1];
        for (int i = 0; i < character.EquipmentList.Count; i++)
        {
            // A slot qualifies only if it is empty and open. The first one for which
            // GetLackEquipmentFragmentIDCheckDungeonEnable returns a nonzero ID with instanceID
            // wins.
            if (null == character.EquipmentList[i]
                && MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.IsEquipmentSlotOpen(i))
            {
                uint eid = NewbieGuideCheckTriggerConditionUtil.GetLackEquipmentFragmentIDCheckDungeonEnable(character, i, instanceID);
                if (0 != eid)
                {
                    return i;
                }
            }
        }

        return -1;
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
