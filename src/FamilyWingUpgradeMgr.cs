using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// Raises the leader's guild wing: level-ups and quality-ups go to the server here, and their
/// replies reach the wing screen through the events.
/// </summary>
public class FamilyWingUpgradeMgr : Singleton<FamilyWingUpgradeMgr>
{
    /// <summary>One material a wing upgrade costs.</summary>
    public class UpgradeCostItem
    {
        public WingsUprankLvlCostType type;
        public uint id;
        public uint amount;
        /// <summary>Diamonds one missing piece costs.</summary>
        public uint diamondCost;
        /// <summary>How many pieces one tap on + buys.</summary>
        public uint factor;
    }

    public delegate void OnUpgradeLevel(CSUpgradeWingsRsp res);
    public delegate void OnUpgradeQuality(CSUpRankWingsRsp res);
    public delegate void OnUpgradeError(int errorCode);

    public event OnUpgradeLevel onUpgradeLevelEvent;
    public event OnUpgradeError onUpgradeLevelErrorEvent;
    public event OnUpgradeQuality onUpgradeQualityEvent;
    public event OnUpgradeError onUpgradeQualityErrorEvent;

    /// <summary>Role level the wing needs.</summary>
    public uint MinRoleLevel
    {
        get { return Singleton<FamilyWingDataLoader>.GetInstance().GetSetting().dwMinRoleLevel; }
    }

    /// <summary>The lowest quality the preview goes to.</summary>
    public uint MinQuality
    {
        get { return Singleton<FamilyWingDataLoader>.GetInstance().GetSetting().dwMinQuality; }
    }

    /// <summary>The highest quality that can be reached now.</summary>
    public uint LimitUsableQuality
    {
        get { return Singleton<FamilyWingDataLoader>.GetInstance().GetSetting().dwLimitUsableQuality; }
    }

    /// <summary>The materials of a table cost, as cost items.</summary>
    public static ListView<UpgradeCostItem> ToCostItems(WingsCostItem[] costs)
    {
        ListView<UpgradeCostItem> list = new ListView<UpgradeCostItem>();
        for (int i = 0; costs != null && i < costs.Length; i++)
        {
            UpgradeCostItem item = new UpgradeCostItem();
            item.type = costs[i].bType;
            item.id = costs[i].dwID;
            item.amount = costs[i].dwAmount;
            item.diamondCost = costs[i].dwDiamondCost;
            item.factor = costs[i].dwFactor;
            list.Add(item);
        }
        return list;
    }

    /// <summary>The goods of a cost item, with the number the backpack holds (null for an unknown kind).</summary>
    public BaseGoods GetGoodsInfoFromUpgradeCostItem(UpgradeCostItem costItem)
    {
        if (costItem == null)
        {
            return null;
        }
        if (costItem.type == WingsUprankLvlCostType.WINGS_UPRANKLVL_COST_ITEM)
        {
            uint has = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(costItem.id);
            BaseItem item = BaseGoodsUtil.CreateBaseItem(costItem.id, has);
            if (item != null)
            {
                item.goodsType = BaseGoods.GoodsType.ITEM;
            }
            return item;
        }
        if (costItem.type == WingsUprankLvlCostType.WINGS_UPRANKLVL_COST_EQUIPMENT)
        {
            uint has = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum(costItem.id, BaseGoods.GoodsType.EQUIPMENT);
            Equipment equipment = BaseGoodsUtil.CreateEquipment(costItem.id, has);
            if (equipment != null)
            {
                equipment.num = has;
            }
            return equipment;
        }
        return null;
    }

    /// <summary>Whether the backpack holds every material of the list.</summary>
    public bool HasAllCostItems(ListView<UpgradeCostItem> costs)
    {
        for (int i = 0; costs != null && i < costs.Count; i++)
        {
            BaseGoods goods = GetGoodsInfoFromUpgradeCostItem(costs[i]);
            if (goods == null || goods.num < costs[i].amount)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Asks for one level-up step paid the given way (CS_CMD_WINGS_UPGRADE_REQ).</summary>
    public void RequestUpgradeLevel(WingsUpType type)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_WINGS_UPGRADE_REQ);
        msg.stBody.stCSUpgradeWingsReq.dwType = (uint)type;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnUpgradeLevelRes);
    }

    /// <summary>Asks to raise the wing to the next quality (CS_CMD_WINGS_UPRANK_REQ).</summary>
    public void RequestUpgradeQuality()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_WINGS_UPRANK_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnUpgradeQualityRes);
    }

    /// <summary>Replies 0 (done) and 1 (failed, materials given back) go to onUpgradeLevelEvent; other codes and no reply to the error event.</summary>
    private void OnUpgradeLevelRes(CSMsgResult result, CSPKG msg)
    {
        CSUpgradeWingsRsp res = null;
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_WINGS_UPGRADE_RES)
        {
            res = msg.stBody.stCSUpgradeWingsRsp;
        }
        if (res != null && (res.nRetCode == 0 || res.nRetCode == 1))
        {
            if (onUpgradeLevelEvent != null)
            {
                onUpgradeLevelEvent(res);
            }
        }
        else if (onUpgradeLevelErrorEvent != null)
        {
            onUpgradeLevelErrorEvent(res == null ? 0 : res.nRetCode);
        }
    }

    private void OnUpgradeQualityRes(CSMsgResult result, CSPKG msg)
    {
        CSUpRankWingsRsp res = null;
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_WINGS_UPRANK_RES)
        {
            res = msg.stBody.stCSUpRankWingsRsp;
        }
        if (res != null && res.nRetCode == 0)
        {
            if (onUpgradeQualityEvent != null)
            {
                onUpgradeQualityEvent(res);
            }
        }
        else if (onUpgradeQualityErrorEvent != null)
        {
            onUpgradeQualityErrorEvent(res == null ? 0 : res.nRetCode);
        }
    }
}
