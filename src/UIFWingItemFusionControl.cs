/*
 * Drives the wing-hall fusion panel, where the player picks how many batches of one input item to
 * fuse into an output item, on a base tab (index 0) or an advanced tab (index 1). Remaining
 * counts, formulas and daily caps come from FamilyWingItemFusionMgr; item stock comes from
 * BackpackManager; contribution comes from FamilyManager. The plus and minus buttons change
 * _prepareToFusionCnt within those limits and redraw four displays. Start runs a progress bar in
 * Update, and when the bar fills the fusion request is sent. Success, failure, tab changes and
 * building-info updates all go through RefreshFusionContent, which resets the planned count and
 * the bar.
 */
using Assets.Scripts.Common; using System.Collections.Generic; using UnityEngine; using PkgData; using PkgCS; using Assets.Scripts;

public class UIFWingItemFusionControl : UIBaseControl
{


    /// <summary>
    /// Values match the tab indices used throughout the control, though the code compares plain
    /// ints rather than these members.
    /// </summary>
    public enum FWingItemFusionViewType
    {
        BASE = 0,
        ADVANCED,
    };

    /// <summary>
    /// Starts at 1 so that CanAddPrepareCnt can return 0 to mean the count may grow.
    /// </summary>
    public enum FusionNumErrType
    {
        RUNNING = 1,
        SHORT_OF_ITEMS,
        MAX_CAN_ADD,
    };
    
    public UIEventListener closeBtn;

    public UIFamilyWingItemFusionBaseInfo buildingBaseInfoPanel;
    public UILabel tempLevelTipLabel;
    
    /// <summary>
    /// Allows at most one 2-second follow-up timer after the upgrade end time has passed; it is
    /// cleared once an upgrade is no longer seen as finished.
    /// </summary>
    private bool isRetry = false;
    private FamilyBuildBaseInfo _buildingBaseInfo;

    public UITabBar tabBar;

    public UIFWingFusionItem fromFusionItem;
    public UIFWingFusionItem toFusionItem;

    public UISliderDouble processBar;

    public UILabel prepareFusionLabel;

    public UILabel fusionCntLabel;

    public UILabel contributionCostValLabel;//消耗贡献值

    public UIEventListener addCntBtn;
    public UIEventListener reduceCntBtn;
    public UIEventListener startFusionBtn;
    public UIEventListener cancelFusionBtn;

    /// <summary>
    /// Remaining fusions for the current tab, read from the manager's info; it caps how far
    /// _prepareToFusionCnt can grow.
    /// </summary>
    private uint _currentLeftFusionTime = 0;
    /// <summary>
    /// Planned batch count; zero means nothing is chosen yet, and several displays then show
    /// single-batch values.
    /// </summary>
    private uint _prepareToFusionCnt = 0;

    /// <summary>
    /// True while the progress bar is filling; it blocks count changes and is cleared when the
    /// request is sent or the panel resets.
    /// </summary>
    private bool isOnPreparing = false;

    /// <summary>
    /// Set once per instance and not reset on reopen, so the long-press hint appears only on the
    /// first plus or minus click.
    /// </summary>
    private bool isFirstClick = true;

    /// <summary>
    /// Hooks up the manager events once; OnDestroy removes these same handlers.
    /// </summary>
    protected override void OnPreInitialize()
    {
        MonoSingleton<FamilyMapManager>.GetInstance().BuildInfoResEvent += RefreshAllContent;
        MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().onInitInfoSuccess += OnFusionInfoUpdate;
        MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().onFusionSuccess += OnFusionSuccess;
        MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().onFusionFail += OnFusionFail;



        closeBtn.onClick = OnCloseBtnHandler;

        tempLevelTipLabel.gameObject.SetActive(false);
        isRetry = false;

        tabBar.StateChangeEvent += TabBarStateChangeHandler;

        addCntBtn.onClick = OnAddPrepareCnt;
        addCntBtn.onLongPress = OnAddAddPrepareCntLong;
        // With looping on, holding the button calls the long-press handler repeatedly, so each
        // call adds one batch.
        addCntBtn.longPressLoop = true;
        addCntBtn.longPressDuration = 0.2f;

        
        reduceCntBtn.onClick = OnReducePrepareCnt;
        reduceCntBtn.onLongPress = OnReducePrepareCntLong;
        reduceCntBtn.longPressLoop = true;
        reduceCntBtn.longPressDuration = 0.2f;

        startFusionBtn.onClick = StartFusion;
        cancelFusionBtn.onClick = CancelFusion;
    }

    void OnDestroy()
    {
        MonoSingleton<FamilyMapManager>.GetInstance().BuildInfoResEvent -= RefreshAllContent;

        MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().onInitInfoSuccess -= OnFusionInfoUpdate;
        MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().onFusionSuccess -= OnFusionSuccess;
        MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().onFusionFail -= OnFusionFail;
    }

    /// <summary>
    /// Runs on each opening. It asks the manager for fresh fusion info, which arrives later through
    /// onInitInfoSuccess, and meanwhile draws from the data already held. It turns the building top
    /// bar off; OnControlDisable turns it back on.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        startFusionBtn.gameObject.SetActive(true);
        cancelFusionBtn.gameObject.SetActive(false);

        MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().RequestForInitInfo();

        tabBar.SetCurrentIndex(0, false);

        RefreshAllContent();
        isOnPreparing = false;

        MonoSingleton<UIFamilyManager>.GetInstance().familyBuildingTopBarControl.controlEnabled = false;
    }

    protected override void OnControlDisable()
    {
        MonoSingleton<UIFamilyManager>.GetInstance().familyBuildingTopBarControl.controlEnabled = true;
    }

    void RefreshAllContent()
    {
        RefreshContent();
        RefreshFusionContent(tabBar.currentIndex);
    }

    //次数已更新
    void OnFusionInfoUpdate()
    {
        RefreshFusionContent(tabBar.currentIndex);
    }

    void RefreshContent()
    {
        // RefreshContent reads _buildingBaseInfo without a null check, so the building manager
        // must have wings-hall data before this panel refreshes.
        _buildingBaseInfo = MonoSingleton<FamilyMapManager>.GetInstance().GetBuildingInfo(FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL);

        CheckTimerEvent();

        if (_buildingBaseInfo.type == (uint)FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL)
        {
            // A temporary level below the real level shows the gap; for example level 5 and
            // tmpLevel 3 pass 2 to the localized tip.
            if (_buildingBaseInfo.tmpLevel < _buildingBaseInfo.level)
            {
                tempLevelTipLabel.gameObject.SetActive(true);
                tempLevelTipLabel.text = Localization.instance.Get("FAMILY_BUILDING_TEMP_LEVEL", (_buildingBaseInfo.level - _buildingBaseInfo.tmpLevel));
            }

            buildingBaseInfoPanel.RefreshContent(_buildingBaseInfo);
        }
    }

    void CheckTimerEvent()
    {
        bool isUpgradeFinish = false;
        // Clears any earlier timer first so repeated refreshes never stack countdowns.
        MonoSingleton<Scheduler>.GetInstance().RemoveTimer(UpgradeCountDownFinished);
        if (_buildingBaseInfo.type == (uint)FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL && _buildingBaseInfo.startUpgradeTime != 0)
        {
            float timeToEnd = 0;
            // 升级所需时长在库洛表中已配置，升级后的建筑信息目前不会下发update time字段所以只能自己来计算
            FamilyBuildUpgradeData confUpgradeData = Singleton<FamilyConstDataManager>.GetInstance().GetBuildUpgradeData((uint)PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL, _buildingBaseInfo.level + 1);
            if (null != confUpgradeData)
            {
                uint upgradeNeedTime = confUpgradeData.dwUpNeedTime;
                // Example: start 1000, need 600, server time 1300 gives 300 seconds left, so a
                // one-shot timer is scheduled.
                timeToEnd = (float)((_buildingBaseInfo.startUpgradeTime + upgradeNeedTime) - HeartBeat.Instance.CurrentServerSec);

                if (timeToEnd > 0)
                {
                    MonoSingleton<Scheduler>.GetInstance().AddTimer(timeToEnd, false, UpgradeCountDownFinished);
                }
                else
                {
                    isUpgradeFinish = true;
                    // Once the end time has passed, only one 2-second retry is scheduled until the
                    // state changes.
                    if (!isRetry)
                    {
                        isRetry = true;
                        MonoSingleton<Scheduler>.GetInstance().AddTimer(2, false, UpgradeCountDownFinished);
                    }
                }
            }
            else
            {
                ssLogger.LogError("family library databin is error");
            }
        }

        if (!isUpgradeFinish)
        {
            isRetry = false;
        }

    }


    /// <summary>
    /// Hands control back to the building management panel after closing this one.
    /// </summary>
    void OnCloseBtnHandler(GameObject go)
    {
        controlEnabled = false;

        MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.FamilyWingItemFusionControl);
        MonoSingleton<UIFamilyManager>.GetInstance().buildingManangeControl.controlEnabled = true;
    }

    void UpgradeCountDownFinished()
    {
    }

    void TabBarStateChangeHandler()
    {
        RefreshFusionContent(tabBar.currentIndex);
    }


    void UpdatePrepareCntDisp()
    {
        prepareFusionLabel.text = _prepareToFusionCnt.ToString();
    }

    void UpdateFusionCntLabel()
    {
        // The daily caps come from the config row for the building's temporary level; with no row
        // the label is left unchanged.
        WingsHallData conf = MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().GetCurrentItemFusionBaseConfByTmpLevel();
        if (conf == null)
        {
            return;
        }
        uint cond = 0;
        if (tabBar != null && tabBar.currentIndex == 0)
        {
            cond = conf.dwAFusionDailyTimes;
        }
        else if (tabBar != null && tabBar.currentIndex == 1)
        {
            cond = conf.dwBFusionDailyTimes;
        }

        // The subtraction is unsigned; if more remain than the cap, the wrapped value casts to a
        // negative int and is clamped to 0.
        int val = (int)(cond - _currentLeftFusionTime);
        if (val < 0)
        {
            val = 0;
        }
        if (fusionCntLabel != null)
        {
            // Shows used plus planned over the daily cap; for example cap 5, 3 left and 1 planned
            // gives 2 + 1, displayed as "3/5".
            fusionCntLabel.text = (val + _prepareToFusionCnt).ToString() + "/" + cond;
        }
    }


    //左边有哪些物品
    void UpdateFromToItemDisp(int viewTypeIdx)
    {
        // For an index other than 0 or 1, conf stays null and both item slots keep their previous
        // content.
        WingsFusionFormulaData conf = null;
        if (viewTypeIdx == 0)
        {
            conf = MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().GetBaseFormulaConf();
        }else if(viewTypeIdx == 1)
        {
            conf = MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().GetAdvancedFormulaConf();
        }

        uint fromItemLeftCnt = 0;
        uint toItemLeftCnt = 0;
        if (conf != null)
        {
            fromItemLeftCnt = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(conf.dwInID);
            toItemLeftCnt = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(conf.dwOutID);

            BaseItem fromBaseItem = new BaseItem(conf.dwInID);
            BaseItem toBaseItem = new BaseItem(conf.dwOutID);

            // With nothing planned the amounts show one batch, so the player still sees the recipe
            // ratio.
            uint newVal = 1;
            if (_prepareToFusionCnt > 0)
            {
                newVal = _prepareToFusionCnt;
            }

            if (fromBaseItem != null)
            {
                fromFusionItem.RefreshContent(fromBaseItem, false);

                // Required input is the per-batch count times the batches; for example 3 per batch
                // and 4 batches shows "12".
                fromFusionItem.SetDescLabelTxt((conf.dwInCount * newVal).ToString());
                fromFusionItem.SetLeftNumTxt(fromItemLeftCnt.ToString());
            }

            if (toBaseItem != null)
            {
                toFusionItem.RefreshContent(toBaseItem, false);

                toFusionItem.SetDescLabelTxt((conf.dwOutCount * newVal).ToString());
                toFusionItem.SetLeftNumTxt(toItemLeftCnt.ToString());
            }
        }

    }


    /// <summary>
    /// Resets everything for the given tab: the planned count goes to 0, the remaining count is
    /// reloaded, the labels are redrawn and the progress state is cleared.
    /// </summary>
    void RefreshFusionContent(int viewTypeIdx)
    {
        FamilyWingItemFusionMgr.FWingItemFusionInfo info = MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().GetFusionInfo();

        // Cleared before UpdateFromToItemDisp so the item slots show single-batch amounts.
        _prepareToFusionCnt = 0;
        UpdateFromToItemDisp(viewTypeIdx);

        if (viewTypeIdx == 0)
        {
            _currentLeftFusionTime = info.BaseFusionLeft;
        }
        else if (viewTypeIdx == 1)
        {
            _currentLeftFusionTime = info.AdvancedFusionLeft;
        }

        UpdatePrepareCntDisp();
        UpdateFusionCntLabel();

        processBar.sliderFore.fillAmount = 0;

        // A refresh during a running bar, such as a tab switch or a building update, cancels the
        // pending fusion and tells the player.
        if (isOnPreparing)
        {
            isOnPreparing = false;
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_ITEM_FUSION_CANCEL_NOTICE"), null);
        }

        RefreshContributionNeedNum();

        ResumeFusionStatus();
    }

    //n个要消耗的贡献值
    void RefreshContributionNeedNum()
    {
        // If the tab index is neither 0 nor 1 this default is what the label shows.
        uint costVal = 999999;

        WingsHallData wingsHallData = MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().GetCurrentItemFusionBaseConfByTmpLevel();
        
        if (wingsHallData == null)
        {
            return;
        }

        if (tabBar.currentIndex == 0)
        {
            costVal = wingsHallData.dwAFusionContributionCost * _prepareToFusionCnt;
            // Zero batches shows the cost of one batch instead of 0, matching the item display.
            if (_prepareToFusionCnt == 0)
            {
                costVal = wingsHallData.dwAFusionContributionCost;
            }
        }else if(tabBar.currentIndex == 1)
        {
            costVal = wingsHallData.dwBFusionContributionCost * _prepareToFusionCnt;
            if (_prepareToFusionCnt == 0)
            {
                costVal = wingsHallData.dwBFusionContributionCost;
            }
        }

        // Shown as cost over the player's own contribution.
        contributionCostValLabel.text = (costVal).ToString() + "/" + Singleton<FamilyManager>.GetInstance().belongInfo.myContruibution;
    }

    //预备数目增加是否成功，如果不成功返回原因
    int CanAddPrepareCnt()
    {
        if (isOnPreparing)
        {
            return (int)FusionNumErrType.RUNNING;
        }

        if (_prepareToFusionCnt >= _currentLeftFusionTime)
        {
            return (int)FusionNumErrType.MAX_CAN_ADD;
        }

        uint curLeftItemCnt = 0;
        WingsFusionFormulaData conf = null;
        if (tabBar.currentIndex == 0)
        {
            conf = MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().GetBaseFormulaConf();
        }
        else if (tabBar.currentIndex == 1)
        {
            conf = MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().GetAdvancedFormulaConf();
        }

        if (conf != null)
        {
            curLeftItemCnt = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(conf.dwInID);

            // Example: 3 items per batch, 10 in the bag and 3 planned gives 4 * 3 = 12 > 10, so
            // the plus is refused.
            if ((_prepareToFusionCnt + 1) * conf.dwInCount > curLeftItemCnt)
            {
                return (int)FusionNumErrType.SHORT_OF_ITEMS;
            }
        }

        return 0;
    }

    void OnAddPrepareCnt(GameObject go)
    {
        if (isFirstClick)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FIRST_CLICK_LONG_PRESS_PROMPT"), null);
            isFirstClick = false;
        }


        int ret = CanAddPrepareCnt();
        // A RUNNING refusal shows no tip; only the stock and cap refusals are reported.
        if (ret != 0)
        {
            if (ret == (int)FusionNumErrType.SHORT_OF_ITEMS)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_ITEM_FUSION_ADD_ERR_SHORT"), null);
            }

            if (ret == (int)FusionNumErrType.MAX_CAN_ADD)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_ITEM_FUSION_MAX"), null);
            }

        }
        else
        {
            _prepareToFusionCnt = (uint)(_prepareToFusionCnt + 1);
            UpdatePrepareCntDisp();
            UpdateFusionCntLabel();
            UpdateFromToItemDisp(tabBar.currentIndex);
            RefreshContributionNeedNum();
        }
    }

    /// <summary>
    /// Called with state false when the press ends; refusals here are silent so a held button does
    /// not repeat tips.
    /// </summary>
    void OnAddAddPrepareCntLong(GameObject go, bool state)
    {
        isFirstClick = false;
        if (!state)
        {
            return;
        }
        int ret = CanAddPrepareCnt();
        if (ret == 0)
        {
            _prepareToFusionCnt = (uint)(_prepareToFusionCnt + 1);
            UpdatePrepareCntDisp();
            UpdateFusionCntLabel();
            UpdateFromToItemDisp(tabBar.currentIndex);
            RefreshContributionNeedNum();
        }
    }

    void OnReducePrepareCnt(GameObject go)
    {
        if (isFirstClick)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FIRST_CLICK_LONG_PRESS_PROMPT"), null);
            isFirstClick = false;
        }


        if (isOnPreparing)
        {
            return;
        }

        if (_prepareToFusionCnt > 0)
        {
            _prepareToFusionCnt--;
            UpdatePrepareCntDisp();
            UpdateFusionCntLabel();
            UpdateFromToItemDisp(tabBar.currentIndex);
            RefreshContributionNeedNum();
        }
    }

    void OnReducePrepareCntLong(GameObject go, bool state)
    {
        // Unlike the add handler this one does not check state, so any long-press callback removes
        // one batch.
        isFirstClick = false;
        if (isOnPreparing)
        {
            return;
        }

        if (_prepareToFusionCnt > 0)
        {
            _prepareToFusionCnt--;
            UpdatePrepareCntDisp();
            UpdateFusionCntLabel();
            UpdateFromToItemDisp(tabBar.currentIndex);
            RefreshContributionNeedNum();
        }
    }



    //开始升级进度条
    void StartFusion(GameObject go)
    {
        // Checks run in order (planned count, family finances, personal contribution), and the
        // first failure shows its tip and stops.
        if (_prepareToFusionCnt == 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_ITEM_FUSION_START_ERR"), null);
            return;
        }

        if (Singleton<FamilyManager>.GetInstance().IsFamilyPopularityShortage())//家族财政紧张，无法进行建造
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_POPULARITY_NOT_ENOUGH_OPER"), null);
            return;
        }

        //个人贡献点数量不够不能开始
        uint curRes = Singleton<FamilyManager>.GetInstance().belongInfo.myContruibution;
        // If the config row is missing the cost stays at this high default, so the check needs at
        // least that much contribution.
        uint cost = 999999;
        var conf = MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().GetCurrentItemFusionBaseConfByTmpLevel();
        if (conf != null)
        {
            if (tabBar.currentIndex == 0)
            {
                cost = conf.dwAFusionContributionCost * _prepareToFusionCnt;
            }
            else if (tabBar.currentIndex == 1)
            {
                cost = conf.dwBFusionContributionCost * _prepareToFusionCnt;
            }
        }


        if (curRes < cost)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_ITEM_FUSION_START_ERR_CONTRB"), null);
            return;
        }

        processBar.sliderFore.fillAmount = 0;
        isOnPreparing = true;

        // Only cancel is offered while the bar runs; CancelFusion or a refresh brings back the
        // start button.
        startFusionBtn.gameObject.SetActive(false);
        cancelFusionBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns the buttons and bar to their idle state; it does not touch the planned count.
    /// </summary>
    void ResumeFusionStatus()
    {
        isOnPreparing = false;
        processBar.sliderFore.fillAmount = 0;

        startFusionBtn.gameObject.SetActive(true);
        cancelFusionBtn.gameObject.SetActive(false);
    }

    void CancelFusion(GameObject go)
    {
        ResumeFusionStatus();
    }

    void Update()
    {
        if (isOnPreparing)
        {
            if (processBar.sliderFore.fillAmount < 1)
            {
                // At 0.3 per second the bar fills in about 3.3 seconds.
                processBar.sliderFore.fillAmount += 0.3f * Time.deltaTime;
            }
            else
            {
                string errStr = string.Empty;
                if (tabBar.currentIndex == 0)
                {
                    // The request sends the planned batch count for the active tab; the result
                    // arrives through onFusionSuccess or onFusionFail.
                    MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().RequestDoBaseFusion(_prepareToFusionCnt, ref errStr);
                }
                else if (tabBar.currentIndex == 1)
                {
                    MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().RequestDoAdvancedFusion(_prepareToFusionCnt, ref errStr);
                }
                
                // Both buttons stay hidden after sending until a success or failure callback calls
                // ResumeFusionStatus.
                isOnPreparing = false;
                cancelFusionBtn.gameObject.SetActive(false);
                
            }
        }
    }



    /// <summary>
    /// Both outcomes reset the panel and reload the counts, which also sets the planned count back
    /// to 0.
    /// </summary>
    void OnFusionSuccess(int type)
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_ITEM_FUSION_SUCCESS"), null);

        ResumeFusionStatus();
        RefreshAllContent();
    }

    void OnFusionFail(int code)
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_ITEM_FUSION_FAIL_ERR"), null);

        ResumeFusionStatus();
        RefreshAllContent();
    }
}
