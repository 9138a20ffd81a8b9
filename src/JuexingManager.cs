using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// Awakening (Juexing) of heroes: sends the awakening requests and tells the screens how they went.
/// </summary>
public class JuexingManager : MonoSingleton<JuexingManager>
{
    public delegate void IntDelegate(int val);

    public delegate void VoidDelegate();

    public delegate void RspDelegate(CSJuexingRsp rsp);

    public delegate void ExchangeInfoDelegate(CSExchangeInfoRsp rsp);

    public delegate void ExchangeItemDelegate(CSExchangeItemRsp rsp);

    /// <summary>The guild factory's fusions left today arrived.</summary>
    public event JuexingManager.ExchangeInfoDelegate onFusionItemInfoSuccessEvent;

    /// <summary>Asking for the fusions left failed; the argument is the server's result code, or -1 when no reply came.</summary>
    public event JuexingManager.IntDelegate onFusionItemInfoErrorEvent;

    /// <summary>A guild factory fusion was made (the bag, gold and contribution are already updated).</summary>
    public event JuexingManager.ExchangeItemDelegate onFusionItemSuccessEvent;

    /// <summary>A guild factory fusion was refused; the argument is the server's result code, or -1 when no reply came.</summary>
    public event JuexingManager.IntDelegate onFusionItemErrorEvent;

    /// <summary>An upgrade attempt gained bless or a level (the character is already updated).</summary>
    public event JuexingManager.RspDelegate onUpgradeSuccessEvent;

    /// <summary>An upgrade attempt gained nothing.</summary>
    public event JuexingManager.RspDelegate onUpgradeFailEvent;

    /// <summary>An upgrade was refused; the argument is the server's result code, or -1 when no reply came.</summary>
    public event JuexingManager.IntDelegate onUpgradeErrorEvent;

    /// <summary>A character's awakening level or bless changed.</summary>
    public event JuexingManager.VoidDelegate onInfoNTF;

    /// <summary>An item exchange failed; the argument is the server's result code, or -1 when no reply came.</summary>
    public event JuexingManager.IntDelegate onExchangeErrorEvent;

    public event JuexingManager.VoidDelegate onExchangeSuccessEvent;

    private uint mLeftDiamondUpgradeCount;

    /// <summary>
    /// How many diamond upgrades the player may still do (given by the login reply).
    /// </summary>
    public void SetLeftDiamondUpgradeCount(uint count)
    {
        mLeftDiamondUpgradeCount = count;
    }

    /// <summary>
    /// Asks the server to turn awakening pieces into num items.
    /// </summary>
    public void RequestDoItemExchange(ushort num)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_JUEXING_REQ);
        msg.stBody.stCSJuexingReq.bOperation = (byte)EJuexingOperationDef.EJuexingOperationDef_ITEM_EXCHANGE;
        msg.stBody.stCSJuexingReq.wExchangeNum = num;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnItemExchangeRes);
    }

    private void OnItemExchangeRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSJuexingRsp)
        {
            ssLogger.LogError(string.Format("Juexing exchange request failed: {0}", result));
            if (onExchangeErrorEvent != null)
            {
                onExchangeErrorEvent(-1);
            }
            return;
        }
        CSJuexingRsp res = msg.stBody.stCSJuexingRsp;
        if (res.iResult != 0)
        {
            if (onExchangeErrorEvent != null)
            {
                onExchangeErrorEvent(res.iResult);
            }
            return;
        }
        if (onExchangeSuccessEvent != null)
        {
            onExchangeSuccessEvent();
        }
    }

    /// <summary>The bless that fills the character's current awakening level (0 past the table).</summary>
    public uint GetMaxBlessValue(Character character)
    {
        JuexingLevelConf conf = Singleton<JuexingDataManager>.GetInstance().GetLevelConf(character.JuexingLevel);
        return conf == null ? 0u : conf.dwMaxBless;
    }

    /// <summary>The gold of one upgrade attempt at the character's awakening level.</summary>
    public uint GetCostMoney(Character character)
    {
        JuexingLevelConf conf = Singleton<JuexingDataManager>.GetInstance().GetLevelConf(character.JuexingLevel);
        return conf == null ? 0u : conf.dwCostMoney;
    }

    /// <summary>The diamonds of one upgrade attempt at the character's awakening level.</summary>
    public uint GetCostDiamond(Character character)
    {
        JuexingLevelConf conf = Singleton<JuexingDataManager>.GetInstance().GetLevelConf(character.JuexingLevel);
        return conf == null ? 0u : conf.dwCostDiamond;
    }

    /// <summary>The items one upgrade attempt at the character's awakening level takes (null past the table).</summary>
    public ListView<BaseGoods> GetCostBaseGoodsList(Character character)
    {
        JuexingLevelConf conf = Singleton<JuexingDataManager>.GetInstance().GetLevelConf(character.JuexingLevel);
        if (conf == null)
        {
            return null;
        }
        ListView<BaseGoods> list = new ListView<BaseGoods>();
        for (int i = 0; i < conf.astCostItem.Length; i++)
        {
            JuexingCostItem item = conf.astCostItem[i];
            if (item != null && item.dwID != 0)
            {
                list.Add(BaseGoodsUtil.CreateBaseItem(item.dwID, item.dwNum));
            }
        }
        return list;
    }

    /// <summary>Whether the guild factory's awakening fusion makes the item.</summary>
    public bool IsJuexingFusionOutputItem(uint itemId)
    {
        return Singleton<JuexingDataManager>.GetInstance().IsFusionItem(itemId);
    }

    /// <summary>
    /// Whether an upgrade attempt may be asked for: the awakening is below its top (gold) level, the
    /// items are owned, and the gold (or diamonds and a diamond upgrade left) are enough. Otherwise
    /// errorCode and errorTips say why.
    /// </summary>
    public bool CanUpgrade(EJuexingOperationDef opType, Character character, out EJuexingErrorCodeDef errorCode, out string errorTips)
    {
        errorCode = 0;
        errorTips = string.Empty;
        uint topLevel = Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(JUEXING_MAIN_CONTROL_DATA.JUEXING_MAIN_CONTROL_DATA_GOLDMAXLEVEL);
        JuexingLevelConf conf = Singleton<JuexingDataManager>.GetInstance().GetLevelConf(character.JuexingLevel);
        LeaderCharacterManager leader = MonoSingleton<LeaderCharacterManager>.GetInstance();
        if (character.JuexingLevel >= topLevel || conf == null)
        {
            errorCode = EJuexingErrorCodeDef.ERR_JUEXING_LEVEL_IS_MAX;
        }
        else if (!HasCostItems(conf))
        {
            errorCode = EJuexingErrorCodeDef.ERR_JUEXING_NOT_ENOUGH_ITEM;
        }
        else if (opType == EJuexingOperationDef.EJuexingOperationDef_BUY_BLESS_BY_DIAMOND)
        {
            if (mLeftDiamondUpgradeCount == 0)
            {
                errorCode = EJuexingErrorCodeDef.ERR_JUEXING_NO_DIAMOND_UPGRADE_COUNT;
            }
            else if (leader.mDiamond < conf.dwCostDiamond)
            {
                errorCode = EJuexingErrorCodeDef.ERR_JUEXING_NOT_ENOUGH_DIAMOND;
            }
        }
        else if (leader.mMoney < conf.dwCostMoney)
        {
            errorCode = EJuexingErrorCodeDef.ERR_JUEXING_NOT_ENOUGH_MONEY;
        }
        if (errorCode != 0)
        {
            errorTips = GetErrorStringInfo(errorCode, false);
            return false;
        }
        return true;
    }

    private bool HasCostItems(JuexingLevelConf conf)
    {
        for (int i = 0; i < conf.astCostItem.Length; i++)
        {
            JuexingCostItem item = conf.astCostItem[i];
            if (item != null && item.dwID != 0 && MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(item.dwID) < item.dwNum)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>The text of an error (Localization key JuexingError_&lt;name&gt;), with its number when withCode.</summary>
    public string GetErrorStringInfo(EJuexingErrorCodeDef errorCode, bool withCode)
    {
        string message = Localization.instance.Get("JuexingError_" + errorCode);
        return withCode ? message + "(" + (int)errorCode + ")" : message;
    }

    /// <summary>Asks the server for an upgrade attempt of the character's awakening.</summary>
    public void RequestDoUpgrade(EJuexingOperationDef opType, Character character)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_JUEXING_REQ);
        msg.stBody.stCSJuexingReq.bOperation = (byte)opType;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate(CSMsgResult result, CSPKG res)
        {
            OnUpgradeRes(opType, character, result, res);
        });
    }

    /// <summary>
    /// A diamond attempt uses up one of the day's diamond upgrades; the character takes the level
    /// and bless of the reply.
    /// </summary>
    private void OnUpgradeRes(EJuexingOperationDef opType, Character character, CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSJuexingRsp)
        {
            ssLogger.LogError(string.Format("Juexing upgrade request failed: {0}", result));
            if (onUpgradeErrorEvent != null)
            {
                onUpgradeErrorEvent(-1);
            }
            return;
        }
        CSJuexingRsp res = msg.stBody.stCSJuexingRsp;
        if (res.iResult != 0)
        {
            if (onUpgradeErrorEvent != null)
            {
                onUpgradeErrorEvent(res.iResult);
            }
            return;
        }
        if (opType == EJuexingOperationDef.EJuexingOperationDef_BUY_BLESS_BY_DIAMOND && mLeftDiamondUpgradeCount > 0)
        {
            mLeftDiamondUpgradeCount--;
        }
        character.JuexingLevel = res.wJuexingLevel;
        character.JuexingBless = res.dwBlessVal;
        if (onInfoNTF != null)
        {
            onInfoNTF();
        }
        if (res.bSuccess != 0)
        {
            if (onUpgradeSuccessEvent != null)
            {
                onUpgradeSuccessEvent(res);
            }
        }
        else if (onUpgradeFailEvent != null)
        {
            onUpgradeFailEvent(res);
        }
    }

    /// <summary>The items one guild factory fusion takes.</summary>
    public JuexingFusionItems[] GetFusionInputItemConf()
    {
        return Singleton<JuexingDataManager>.GetInstance().GetFusionInputItems();
    }

    /// <summary>How many of an item one guild factory fusion takes (0 when it takes none).</summary>
    public uint GetFusionInputItemNeedBase(uint itemId)
    {
        JuexingFusionItems[] items = GetFusionInputItemConf();
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null && items[i].dwID == itemId)
            {
                return items[i].dwNum;
            }
        }
        return 0u;
    }

    /// <summary>One of the item the guild factory fusion makes, or null when the config names none.</summary>
    public BaseItem GetFusionOutputItem()
    {
        uint id = Singleton<JuexingDataManager>.GetInstance().GetMainConfUintVal(JUEXING_MAIN_CONTROL_DATA.JUEXING_FUSION_OUTPUT_ITEM_ID);
        if (id == 0)
        {
            return null;
        }
        return BaseGoodsUtil.CreateBaseItem(id, 1);
    }

    /// <summary>The contribution num fusions cost at a factory level (0 when the level has no row).</summary>
    public uint GetNeedContibution(uint buildingLevel, uint num)
    {
        JuexingFusion conf = Singleton<JuexingDataManager>.GetInstance().GetFusionData(buildingLevel);
        return conf == null ? 0u : conf.dwContributionCost * num;
    }

    /// <summary>The gold num fusions cost at a factory level (0 when the level has no row).</summary>
    public int GetNeedMoney(uint buildingLevel, uint num)
    {
        JuexingFusion conf = Singleton<JuexingDataManager>.GetInstance().GetFusionData(buildingLevel);
        return conf == null ? 0 : (int)(conf.dwMoneyCost * num);
    }

    /// <summary>
    /// Whether num guild factory fusions may be asked for: at least one, no more than leftCount, the
    /// factory level has a row, and the items, contribution and gold are enough. Otherwise errorCode
    /// and errorTips say why.
    /// </summary>
    public bool CanFusionItem(uint buildingLevel, uint num, uint leftCount, ref EJuexingErrorCodeDef errorCode, ref string errorTips)
    {
        if (num == 0 || num > leftCount || Singleton<JuexingDataManager>.GetInstance().GetFusionData(buildingLevel) == null)
        {
            errorCode = EJuexingErrorCodeDef.ERR_JUEXING_NO_FUSION_COUNT;
            errorTips = Localization.instance.Get("JuexingFusionNoCount");
            return false;
        }
        JuexingFusionItems[] items = GetFusionInputItemConf();
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null && MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(items[i].dwID) < items[i].dwNum * num)
            {
                errorCode = EJuexingErrorCodeDef.ERR_JUEXING_NOT_ENOUGH_ITEM;
                errorTips = Localization.instance.Get("JuexingFusionNotEnoughItem");
                return false;
            }
        }
        if (Singleton<FamilyManager>.GetInstance().belongInfo.myContruibution < GetNeedContibution(buildingLevel, num))
        {
            errorCode = EJuexingErrorCodeDef.ERR_JUEXING_NOT_ENOUGH_CONTRIBUTION;
            errorTips = Localization.instance.Get("FAMILY_HELP_GONG_NOT_ENOUGH");
            return false;
        }
        if (MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney < GetNeedMoney(buildingLevel, num))
        {
            errorCode = EJuexingErrorCodeDef.ERR_JUEXING_NOT_ENOUGH_MONEY;
            errorTips = Localization.instance.Get("JuexingFusionNotEnoughMoney");
            return false;
        }
        return true;
    }

    /// <summary>Asks for the guild factory fusions left today.</summary>
    public void RequestFusionItemInfo()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_EXCHANGE_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate(CSMsgResult result, CSPKG res)
        {
            if (result != CSMsgResult.Success || null == res || null == res.stBody.stCSExchangeInfoRsp)
            {
                if (onFusionItemInfoErrorEvent != null)
                {
                    onFusionItemInfoErrorEvent(-1);
                }
                return;
            }
            CSExchangeInfoRsp rsp = res.stBody.stCSExchangeInfoRsp;
            if (rsp.iResult != 0)
            {
                if (onFusionItemInfoErrorEvent != null)
                {
                    onFusionItemInfoErrorEvent(rsp.iResult);
                }
                return;
            }
            if (onFusionItemInfoSuccessEvent != null)
            {
                onFusionItemInfoSuccessEvent(rsp);
            }
        });
    }

    /// <summary>
    /// Asks the guild factory to fuse num times; on success the items the fusions made in the reply
    /// took are removed, the made items added, and the contribution and gold set to what the reply
    /// says is left.
    /// </summary>
    public void RequestFusionItem(uint num)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_EXCHANGE_ITEM_REQ);
        msg.stBody.stCSExchangeItemReq.wNum = (ushort)num;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate(CSMsgResult result, CSPKG res)
        {
            if (result != CSMsgResult.Success || null == res || null == res.stBody.stCSExchangeItemRsp)
            {
                if (onFusionItemErrorEvent != null)
                {
                    onFusionItemErrorEvent(-1);
                }
                return;
            }
            CSExchangeItemRsp rsp = res.stBody.stCSExchangeItemRsp;
            if (rsp.iResult != 0)
            {
                if (onFusionItemErrorEvent != null)
                {
                    onFusionItemErrorEvent(rsp.iResult);
                }
                return;
            }
            BackpackManager bag = MonoSingleton<BackpackManager>.GetInstance();
            JuexingFusionItems[] items = GetFusionInputItemConf();
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] != null)
                {
                    bag.RemoveBaseItem(items[i].dwID, items[i].dwNum * rsp.wNum);
                }
            }
            BaseItem output = GetFusionOutputItem();
            if (output != null && rsp.wNum > 0)
            {
                bag.AddBaseItem(BaseGoodsUtil.CreateBaseItem(output.id, rsp.wNum));
            }
            Singleton<FamilyManager>.GetInstance().belongInfo.myContruibution = rsp.dwContribution;
            MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney = (int)rsp.dwMoney;
            if (onFusionItemSuccessEvent != null)
            {
                onFusionItemSuccessEvent(rsp);
            }
        });
    }
}
