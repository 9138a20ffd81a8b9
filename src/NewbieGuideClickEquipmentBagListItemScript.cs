/*
 * Guides the player to pick, from the leader equipment bag list, an item that fits an empty slot.
 * Initialize walks the slots of the character's awake equipment config in order. For the first
 * empty slot, it takes the first nonzero candidate ID that the backpack holds at least one of,
 * storing the slot in index and the ID in id. That item's list entry becomes click region and
 * highlight. When Param[1] is 1, the click equips the item directly, and completion waits for
 * EquipCompleteEvent.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickEquipmentBagListItemScript : NewbieGuideBaseScript
{
    private int index;
    private uint id;

    protected override void Initialize()
    {
        //取看到的第一个能装备的装备配置ID
        Character character = MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.character;
        // With no character or character data it returns at once, calling neither Error nor
        // base.Initialize.
        if (null == character || null == character.data)
        {
            return;
        }

        uint awakeLevel = character.awakeLevel;
        // AwakeID is indexed by the current awake level, so that level must be a valid index into
        // it.
        uint awakeID = character.data.AwakeID[awakeLevel];
        PkgData.AwakeEquipmentConfigData awakeConfData = Singleton<AwakeDataManager>.GetInstance().GetAwakeEquipmentConfig(awakeID);
        // index -1 and id 0 mean nothing was found yet; both loops stop as soon as index is set.
        index = -1;
        id = 0;

        if (null != awakeConfData)
        {
            int slotMaxCount = awakeConfData.astSlotData.Length;
            for (int i = 0; i < slotMaxCount && -1 == index; i++)
            {
                // Only empty slots are searched. Example: slot 0 is filled, and slot 1 is empty
                // with IDs [0, 7, 9] where only 9 is owned; this gives index 1 and id 9.
                if (null == character.EquipmentList[i])
                {
                    int count = awakeConfData.astSlotData[i].ID.Length;
                    for (int j = 0; j < count && -1 == index; j++)
                    {
                        uint equipID = awakeConfData.astSlotData[i].ID[j];
                        if (0 != equipID)
                        {
                            uint myNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(equipID, BaseGoods.GoodsType.EQUIPMENT);
                            if (myNum > 0)
                            {
                                id = equipID;
                                index = i;
                                break;
                            }
                        }
                    }
                }
            }
        }

        GameObject go = null;
        if (0 != id)
        {
            go = MonoSingleton<UIHallManager>.GetInstance().leaderEquipmentControl.GetNewbieGuideListItemGameObject(id, true);

            // The handler is attached only when an item was found and Param[1] is 1; ForceClear
            // removes it under the same Param[1] check.
            if (currentConf.Param[1] == 1)
            {
                MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.EquipCompleteEvent += EquipCompleteHandler;
            }
        }

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickEquipmentBagListItemScript初始化失败，找不到装备");
        }
    }

    protected override void ForceClear()
    {
        if (currentConf.Param[1] == 1)
        {
            MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.EquipCompleteEvent -= EquipCompleteHandler;
        }
    }

    /// <summary>
    /// Unhooks through ForceClear before dispatching, so a later EquipCompleteEvent no longer
    /// reaches this step.
    /// </summary>
    private void EquipCompleteHandler()
    {
        ForceClear();
        DispatchCompleteEvent();
    }

    protected override void ClickHandler(GameObject go)
    {
        // Builds an Equipment from id and hands it to EquipmentChange, with index cast to an equip
        // position. It then calls CompleteHandler and skips the base click handling.
        if (currentConf.Param[1] == 1)
        {
            Equipment equipment = BaseGoodsUtil.CreateEquipment(id);
            MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.EquipmentChange((Equipment.EquipPosition)index, equipment, false);

            CompleteHandler();
            return;
        }

        base.ClickHandler(go);
    }

    /// <summary>
    /// With Param[1] 1, completion comes from EquipCompleteHandler rather than automatically.
    /// </summary>
    protected override bool IsDelegateAutoDispatchCompleteEvent()
    {
        if (currentConf.Param[1] == 1)
        {
            return false;
        }

        return true;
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
