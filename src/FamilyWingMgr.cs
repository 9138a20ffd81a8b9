using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The guild wings of the role. It is made at role login so that it lives from then on; it keeps
/// the leader's wing (level, experience, quality, shown or not), answers what the next level or
/// quality costs and adds, and sends the wing requests (base info, first wing, level, quality,
/// buying materials, showing the wing). Display, upgrade and property parts are its helpers.
/// </summary>
public class FamilyWingMgr : MonoSingleton<FamilyWingMgr>
{
    public delegate void OnBuyItem();
    public delegate void OnBuyItemError();
    public delegate void OnLoadBaseInfoSuccess(CharacterFamilyWingInfo info);
    public delegate void OnInitWing();

    /// <summary>Called when bought materials have arrived.</summary>
    public OnBuyItem onBuyItemEvent;
    /// <summary>Called when a purchase failed or got no reply.</summary>
    public OnBuyItemError onBuyItemErrorEvent;
    /// <summary>Called on every successful base info reply.</summary>
    public OnLoadBaseInfoSuccess onLoadBaseInfoSuccessEvent;
    /// <summary>Called when the first wing has been given.</summary>
    public OnInitWing onInitWingSuccess;

    private CharacterFamilyWingInfo mLeaderWingInfo = new CharacterFamilyWingInfo();
    private ListView<FamilyWingBuff> mSelfTeamWingBuffs = new ListView<FamilyWingBuff>();

    /// <summary>Made at role login: asks for the leader's wing right away.</summary>
    protected override void Init()
    {
        QueryBaseInfo(false);
    }

    public CharacterFamilyWingInfo GetLeaderWingInfo()
    {
        return mLeaderWingInfo;
    }

    public FamilyWingDisplayMgr GetDisplayMgr()
    {
        return Singleton<FamilyWingDisplayMgr>.GetInstance();
    }

    public FamilyWingUpgradeMgr GetUpgradeMgr()
    {
        return Singleton<FamilyWingUpgradeMgr>.GetInstance();
    }

    public FamilyWingBuffMgr GetWingBuffMgr()
    {
        return Singleton<FamilyWingBuffMgr>.GetInstance();
    }

    /// <summary>Takes level, experience and quality from a reply and recounts the wing's properties.</summary>
    public void UpdateLeaderWingInfoBase(uint level, uint exp, uint quality)
    {
        mLeaderWingInfo.Level = level;
        mLeaderWingInfo.Exp = exp;
        mLeaderWingInfo.Quality = quality;
        RefreshSelfTeamWingBuff();
    }

    private void UpdateLeaderWingInfo(CSWingsInfo info)
    {
        mLeaderWingInfo.IsDisp = info.bDisp != 0;
        mLeaderWingInfo.LevelUpDiamondCost = info.dwNowCost;
        mLeaderWingInfo.LevelUpDiamondUseBalance = info.dwCanUseBalance;
        UpdateLeaderWingInfoBase(info.wWingsLvl, info.dwWingsExp, info.wWingsRank);
    }

    /// <summary>Recounts the properties the leader's wing gives the team (levels and qualities reached).</summary>
    public void RefreshSelfTeamWingBuff()
    {
        mSelfTeamWingBuffs = GetWingBuffMgr().GetAccumulatedBuffs(mLeaderWingInfo.Level, mLeaderWingInfo.Quality);
    }

    #region table answers
    public string GetCurrentWingName()
    {
        return GetDisplayMgr().GetWingNameByQuality(mLeaderWingInfo.Quality);
    }

    public uint GetCurrentWingIdOfQuality()
    {
        return GetDisplayMgr().GetWingIdOfQuality(mLeaderWingInfo.Quality);
    }

    /// <summary>Everything the wing adds now (its levels and qualities).</summary>
    public ListView<FamilyWingBuff> GetCurrentAllAccumulatedBuffs()
    {
        return mSelfTeamWingBuffs;
    }

    /// <summary>What the qualities reached add.</summary>
    public ListView<FamilyWingBuff> GetCurrentAccumulatedBuffsOfQuality()
    {
        return GetWingBuffMgr().GetAccumulatedBuffsOfQuality(mLeaderWingInfo.Quality);
    }

    /// <summary>What the next level adds (empty at the last level).</summary>
    public ListView<FamilyWingBuff> GetNextLevelBuffList()
    {
        ListView<FamilyWingBuff> list = GetWingBuffMgr().GetBuffListOfLevel(mLeaderWingInfo.Level + 1);
        return list == null ? new ListView<FamilyWingBuff>() : list;
    }

    /// <summary>How many levels of the current quality are reached.</summary>
    public uint GetCurrentRelativeLevel()
    {
        uint count = 0;
        WingsLevelData[] rows = Singleton<FamilyWingDataLoader>.GetInstance().GetLevelDataConfigs();
        for (int i = 0; i < rows.Length; i++)
        {
            if (rows[i].dwRank == mLeaderWingInfo.Quality && rows[i].wLevel <= mLeaderWingInfo.Level)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>How many levels the current quality has.</summary>
    public uint GetCurrentQualityLevelCount()
    {
        uint count = 0;
        WingsLevelData[] rows = Singleton<FamilyWingDataLoader>.GetInstance().GetLevelDataConfigs();
        for (int i = 0; i < rows.Length; i++)
        {
            if (rows[i].dwRank == mLeaderWingInfo.Quality)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>Experience the next level needs (0 at the last level).</summary>
    public uint GetUpgradeLevelExpNeed()
    {
        WingsLevelData next = GetNextLevelData();
        return next == null ? 0 : next.dwExp;
    }

    /// <summary>Experience gathered toward the next level.</summary>
    public uint GetCurrentToNextLevelExpValue()
    {
        return mLeaderWingInfo.Exp;
    }

    public uint GetCurrentUpgradeLevelMoneyCost()
    {
        WingsLevelData next = GetNextLevelData();
        return next == null ? 0 : next.dwMoneyCost;
    }

    /// <summary>Diamonds a diamond level-up costs (as the server last said).</summary>
    public uint GetCurrentUpgradeLevelDiamondCost()
    {
        return mLeaderWingInfo.LevelUpDiamondCost;
    }

    public ListView<FamilyWingUpgradeMgr.UpgradeCostItem> GetCurrentUpgradeLevelItemCost()
    {
        WingsLevelData next = GetNextLevelData();
        return FamilyWingUpgradeMgr.ToCostItems(next == null ? null : next.astCost);
    }

    public uint GetCurrentUpgradeQualityMoneyCost()
    {
        WingsMainData next = Singleton<FamilyWingDataLoader>.GetInstance().GetMainData(mLeaderWingInfo.Quality + 1);
        return next == null ? 0 : next.dwUpRankMoney;
    }

    public ListView<FamilyWingUpgradeMgr.UpgradeCostItem> GetCurrentUpgradeQualityItemCost()
    {
        WingsMainData next = Singleton<FamilyWingDataLoader>.GetInstance().GetMainData(mLeaderWingInfo.Quality + 1);
        return FamilyWingUpgradeMgr.ToCostItems(next == null ? null : next.astUpRankCost);
    }

    /// <summary>The quality materials the backpack lacks, as a purchase (bType 0: items).</summary>
    public StWingsRankupItem[] GetCurrentUpgradeQualityNeedBuyItem()
    {
        ListView<FamilyWingUpgradeMgr.UpgradeCostItem> costs = GetCurrentUpgradeQualityItemCost();
        ListView<StWingsRankupItem> lack = new ListView<StWingsRankupItem>();
        for (int i = 0; i < costs.Count; i++)
        {
            BaseGoods goods = GetUpgradeMgr().GetGoodsInfoFromUpgradeCostItem(costs[i]);
            uint has = goods == null ? 0 : goods.num;
            if (has < costs[i].amount)
            {
                StWingsRankupItem item = new StWingsRankupItem();
                item.bType = 0;
                item.dwID = costs[i].id;
                item.dwCount = costs[i].amount - has;
                lack.Add(item);
            }
        }
        return lack.ToArray();
    }

    /// <summary>Diamonds still allowed for wings.</summary>
    public uint GetCurrentDiamondLeftBalance()
    {
        return mLeaderWingInfo.LevelUpDiamondUseBalance;
    }

    /// <summary>Contribution points one material costs.</summary>
    public uint GetWingContributionRate()
    {
        return Singleton<FamilyWingDataLoader>.GetInstance().GetSetting().dwContributionRate;
    }

    private WingsLevelData GetNextLevelData()
    {
        return Singleton<FamilyWingDataLoader>.GetInstance().GetLevelData(mLeaderWingInfo.Level + 1);
    }
    #endregion

    #region checks
    /// <summary>Whether the wing is shown.</summary>
    public bool IsWingVisable()
    {
        return mLeaderWingInfo.IsDisp;
    }

    /// <summary>Whether the whole team sees the leader's wing now.</summary>
    public bool IsEveryOneVisiableNow()
    {
        return GetDisplayMgr().IsEveryOneVisiable(mLeaderWingInfo.Quality);
    }

    /// <summary>Whether the wing is at the last level of its quality and a next quality exists.</summary>
    public bool NeedToUpgradeQualityNow()
    {
        if (Singleton<FamilyWingDataLoader>.GetInstance().GetMainData(mLeaderWingInfo.Quality + 1) == null)
        {
            return false;
        }
        WingsLevelData next = GetNextLevelData();
        return next == null || next.dwRank > mLeaderWingInfo.Quality;
    }

    /// <summary>
    /// Whether a level-up step can be asked for; else reason says why. A diamond step lacking
    /// diamonds leaves reason empty; one beyond the wing diamond balance gives [VIP_DIAMOND_TO_WINGS].
    /// </summary>
    public bool CanUpgradeLevelNow(WingsUpType type, ref string reason)
    {
        if (GetNextLevelData() == null)
        {
            reason = Localization.instance.Get("FWING_LEVEL_MAX");
            return false;
        }
        if (NeedToUpgradeQualityNow())
        {
            reason = Localization.instance.Get("FWING_NEED_QUALITY_UP");
            return false;
        }
        LeaderCharacterManager leader = MonoSingleton<LeaderCharacterManager>.GetInstance();
        if (type == WingsUpType.WINGS_UPTYPE_DIAMOND)
        {
            uint cost = GetCurrentUpgradeLevelDiamondCost();
            if (cost > GetCurrentDiamondLeftBalance())
            {
                reason = Localization.instance.Get("VIP_DIAMOND_TO_WINGS");
                return false;
            }
            if (leader.mDiamond < cost)
            {
                reason = string.Empty;
                return false;
            }
            return true;
        }
        if (leader.mMoney < GetCurrentUpgradeLevelMoneyCost())
        {
            reason = Localization.instance.Get("FWING_UPGRADE_LACK_GOLD");
            return false;
        }
        if (!GetUpgradeMgr().HasAllCostItems(GetCurrentUpgradeLevelItemCost()))
        {
            reason = Localization.instance.Get("FWING_UPGRADE_LACK_ITEM");
            return false;
        }
        return true;
    }

    /// <summary>Whether the quality can be raised now; else reason says why.</summary>
    public bool CanUpgradeQualityNow(ref string reason)
    {
        if (!NeedToUpgradeQualityNow())
        {
            reason = Localization.instance.Get("FWING_NEED_LEVEL_UP");
            return false;
        }
        if (mLeaderWingInfo.Quality >= GetUpgradeMgr().LimitUsableQuality)
        {
            reason = Localization.instance.Get("FWING_QUALITY_MAX");
            return false;
        }
        if (MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney < GetCurrentUpgradeQualityMoneyCost())
        {
            reason = Localization.instance.Get("FWING_UPGRADE_LACK_GOLD");
            return false;
        }
        if (!GetUpgradeMgr().HasAllCostItems(GetCurrentUpgradeQualityItemCost()))
        {
            reason = Localization.instance.Get("FWING_UPGRADE_LACK_ITEM");
            return false;
        }
        return true;
    }

    /// <summary>Asks for a level-up step if it can be had; else gives the reason.</summary>
    public bool UpgradeLevel(WingsUpType type, ref string reason)
    {
        if (!CanUpgradeLevelNow(type, ref reason))
        {
            return false;
        }
        GetUpgradeMgr().RequestUpgradeLevel(type);
        return true;
    }

    /// <summary>Asks for the next quality if it can be had; else gives the reason.</summary>
    public bool UpgradeQuality(ref string reason)
    {
        if (!CanUpgradeQualityNow(ref reason))
        {
            return false;
        }
        GetUpgradeMgr().RequestUpgradeQuality();
        return true;
    }
    #endregion

    #region requests
    /// <summary>Asks for the leader's wing (CS_CMD_WINGS_BASE_INFO_REQ); lockScreen locks the screen until the reply.</summary>
    public void QueryBaseInfo(bool lockScreen)
    {
        if (lockScreen)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_WINGS_BASE_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, (result, res) => OnBaseInfoRes(result, res, lockScreen));
    }

    private void OnBaseInfoRes(CSMsgResult result, CSPKG msg, bool lockScreen)
    {
        if (lockScreen)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        }
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CS_CMD_WINGS_BASE_INFO_RES)
        {
            return;
        }
        CSWingsBaseInfoRsp res = msg.stBody.stCSWingsBaseInfoRsp;
        if (res == null || res.nRetCode != 0 || res.stInfo == null)
        {
            return;
        }
        UpdateLeaderWingInfo(res.stInfo);
        if (onLoadBaseInfoSuccessEvent != null)
        {
            onLoadBaseInfoSuccessEvent(mLeaderWingInfo);
        }
    }

    /// <summary>Asks for the first wing (CS_CMD_WINGS_INIT_REQ); the reply calls onInitWingSuccess.</summary>
    public void RequestInitWing()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_WINGS_INIT_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnInitWingRes);
    }

    private void OnInitWingRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CS_CMD_WINGS_INIT_RES)
        {
            return;
        }
        CSWingsInitRsp res = msg.stBody.stCSWingsInitRsp;
        if (res == null || res.nRetCode != 0 || res.stInfo == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_UPGRADE_ERR"));
            return;
        }
        UpdateLeaderWingInfo(res.stInfo);
        if (onInitWingSuccess != null)
        {
            onInitWingSuccess();
        }
    }

    /// <summary>Buys materials with diamonds or contribution (CS_CMD_WINGS_BUY_ITEM_REQ); the reply calls onBuyItemEvent or onBuyItemErrorEvent.</summary>
    public void RequestBuyItem(StWingsRankupItem[] items, BuyWingsItemMoneyType moneyType)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_WINGS_BUY_ITEM_REQ);
        CSWingsBuyItemReq req = msg.stBody.stCSWingsBuyItemReq;
        req.bMoneyType = (byte)moneyType;
        req.astItem = items == null ? new StWingsRankupItem[0] : items;
        req.bItemNum = (byte)req.astItem.Length;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnBuyItemRes);
    }

    /// <summary>Bought items go into the backpack; the balance and contribution take the server's values.</summary>
    private void OnBuyItemRes(CSMsgResult result, CSPKG msg)
    {
        CSWingsBuyItemRsp res = null;
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_WINGS_BUY_ITEM_RES)
        {
            res = msg.stBody.stCSWingsBuyItemRsp;
        }
        if (res == null || res.nRetCode != 0)
        {
            if (onBuyItemErrorEvent != null)
            {
                onBuyItemErrorEvent();
            }
            return;
        }
        for (int i = 0; res.astItem != null && i < res.astItem.Length; i++)
        {
            StWingsRankupItem item = res.astItem[i];
            if (item == null || item.bType != 0)
            {
                continue;
            }
            BaseItem bought = BaseGoodsUtil.CreateBaseItem(item.dwID, item.dwCount);
            if (bought != null)
            {
                bought.goodsType = BaseGoods.GoodsType.ITEM;
                MonoSingleton<BackpackManager>.GetInstance().AddBaseItem(bought);
            }
        }
        mLeaderWingInfo.LevelUpDiamondUseBalance = res.dwCanUseBalance;
        if (res.bMoneyType == (byte)BuyWingsItemMoneyType.WBIMT_FAMILY_CONTRIBUTION)
        {
            Singleton<FamilyShopManager>.GetInstance().mHelpGongNum = res.dwContribution;
        }
        if (onBuyItemEvent != null)
        {
            onBuyItemEvent();
        }
    }

    /// <summary>Shows or hides the wing (CS_CMD_WINGS_DISP_REQ); called bare when a plain cloak is put on, it hides it.</summary>
    public void RequestWingDisp(bool disp = false)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_WINGS_DISP_REQ);
        msg.stBody.stCSWingsDispReq.bDisp = (byte)(disp ? 1 : 0);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnWingDispRes);
    }

    private void OnWingDispRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CS_CMD_WINGS_DISP_RES)
        {
            return;
        }
        CSWingsDispRsp res = msg.stBody.stCSWingsDispRsp;
        if (res != null && res.nRetCode == 0)
        {
            mLeaderWingInfo.IsDisp = res.bDisp != 0;
        }
    }

    /// <summary>Puts the wing of the current quality in the leader's cloak slot.</summary>
    public void ChangeLeaderCurrentWingAvatarInfo()
    {
        GetDisplayMgr().SetLeaderCloak((ushort)GetCurrentWingIdOfQuality());
    }
    #endregion
}
