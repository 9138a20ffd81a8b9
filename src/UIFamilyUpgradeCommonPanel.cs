/*
 * Shows and drives the upgrade state of one family building. RefreshContent reads the building's
 * level and upgrade start time, looks up the next-level data, and picks one of three states: max
 * level, upgrading (level labels, progress bar and countdown), or idle with the upgrade button.
 * Update decrements the remaining seconds about once a second, and when they run out it asks
 * FamilyMapManager for fresh building info. Each button first runs its optional external delegate
 * and then its own handler, which validates and opens a confirmation whose callback sends the
 * upgrade, cancel or speed-up request.
 */
using UnityEngine;
using Assets.Scripts.Common;

//家族建筑升级的公共控件
public class UIFamilyUpgradeCommonPanel : MonoBehaviour
{
    // Delegates
    public delegate void BtnClickDelegate();

    // Serialize field
    public UIEventListener upgradeBtn;
    public GameObject upgradeGroup;
    public UIEventListener cancelBtn;
    public UIEventListener quickenBtn;
    public UILabel LeftLevelLabel;
    public UILabel RightLevelLabel;

    // public
    public UISliderDouble processBar;
    public UILabel countDownLabel;
    public BtnClickDelegate upgradeBtnClickDelegate;
    public BtnClickDelegate cancelBtnClickDelegate;
    public BtnClickDelegate quickenBtnClickDelegate;

    // private
    private int _timeLeft;
    private uint _upNeedTime;
    private PkgData.FamilyBuildUpgradeData _nextLevelData;
    private PkgCS.FAMILY_BUILD_TYPE_INDEX buildType;
    private bool timerEnable = false;    //计时器开始标志
    private float timer;     //计时器
    private FamilyBuildBaseInfo _buildingBaseInfo;

    // Member function
    void Awake()
    {
        if (upgradeBtn != null)
        {
            upgradeBtn.onClick = UpgradeBtnClick;
        }
        cancelBtn.onClick = CancelBtnClick;
        quickenBtn.onClick = QuickenBtnClick;

        // The bar starts empty until RefreshContent computes the progress.
        processBar.sliderFore.fillAmount = 0;
        timerEnable = true;
    }

    /// <summary>
    /// The external delegate runs before the checks in OnUpgradeBtnClick, so it fires even when the
    /// upgrade is refused.
    /// </summary>
    void UpgradeBtnClick(GameObject go)
    {
        if (upgradeBtnClickDelegate != null)
        {
            upgradeBtnClickDelegate();
        }

        OnUpgradeBtnClick();
    }

    void CancelBtnClick(GameObject go)
    {
        if (cancelBtnClickDelegate != null)
        {
            cancelBtnClickDelegate();
        }
        OnCancelUpgradeBtnClick();
    }

    void QuickenBtnClick(GameObject go)
    {
        if (quickenBtnClickDelegate != null)
        {
            quickenBtnClickDelegate();
        }
        OnQuickenUpgradeBtnClick();
    }

    /// <summary>
    ///  刷新界面
    /// </summary>
    /// <param name="buildingBaseInfo"></param>
    public void RefreshContent(FamilyBuildBaseInfo buildingBaseInfo)
    {
        // Must run before any button handler, since those handlers read the _buildingBaseInfo,
        // _nextLevelData and buildType stored here.
        _buildingBaseInfo = buildingBaseInfo;
        uint curLevel = _buildingBaseInfo.level;
        buildType = (PkgCS.FAMILY_BUILD_TYPE_INDEX)_buildingBaseInfo.type;

        FamilyConstDataManager familyConstDataManager = Singleton<FamilyConstDataManager>.GetInstance();
        PkgData.FamilyBuildUpgradeData curBuildInfo = familyConstDataManager.GetBuildUpgradeData((uint)buildType, curLevel);
        _nextLevelData = familyConstDataManager.GetBuildUpgradeData((uint)buildType, curLevel + 1);
        // 最高级时
        if (_nextLevelData == null)
        {
            upgradeGroup.SetActive(false);            
            if (upgradeBtn != null)
            {
                upgradeBtn.gameObject.SetActive(true);
            }
            return;
        }

        // A non-zero start time marks an upgrade in progress.
        if (_buildingBaseInfo.startUpgradeTime != 0)
        {
            if (upgradeBtn != null)
            {
                upgradeBtn.gameObject.SetActive(false);
            }
            upgradeGroup.SetActive(true);   

            if (LeftLevelLabel != null)
            {
                LeftLevelLabel.text = "Lv." + curLevel;
            }
            if (RightLevelLabel != null)
            {
                RightLevelLabel.text = "Lv." + (curLevel + 1);
            }

            ulong startTime = _buildingBaseInfo.startUpgradeTime;
            ulong speedTime = _buildingBaseInfo.speedTime;
            ulong totalTime = _nextLevelData.dwUpNeedTime;

            // The remaining seconds drive both the first draw and the per-second countdown in
            // Update.
            _timeLeft = GetLeftTime(startTime, speedTime, totalTime);
            timerEnable = true;
            
            _upNeedTime = _nextLevelData.dwUpNeedTime;
            RefreshTime(_timeLeft, _upNeedTime);
        }
        else
        {
            upgradeGroup.SetActive(false);
            if (upgradeBtn != null)
            {
                upgradeBtn.gameObject.SetActive(true);
            }
        }
    }   

    /// <summary>
    ///  刷新界面显示
    /// </summary>
    /// <param name="timeLeft"></param>
    private void RefreshTime(int timeLeft, uint totalTime)
    {
        // Fill is the elapsed fraction: a total of 3600 with 2700 left gives (3600 - 2700) / 3600
        // = 0.25. A non-positive remainder shows as 0 in the label, and a zero total shows a full
        // bar.
        if (totalTime != 0)
        {
            processBar.sliderFore.fillAmount = ((float)totalTime - timeLeft) / totalTime;
            if (timeLeft > 0)
            {
                countDownLabel.text = StringHelper.GetLeftTimeString((uint)timeLeft);
            }
            else 
            {
                countDownLabel.text = StringHelper.GetLeftTimeString(0);
            }            
        }
        else
        {
            processBar.sliderFore.fillAmount = 1;
        }
    }

    void Update()
    {
		if (timerEnable)
		{
			timer += Time.deltaTime;
			// Each tick takes more than one second of frame time and removes exactly one second,
			// so the count follows frame time rather than the server clock.
			if (timer > 1)
			{
				timer = 0.0f;
				_timeLeft--;
				if (_timeLeft >= 0)
				{
					RefreshTime(_timeLeft, _upNeedTime);
				}
				else
				{
					// The countdown is stopped before the request so the request is sent once per
					// expiry.
					timerEnable = false;
                    //作为升级倒计时结束的结束标志，需要重新请求建筑数据
                    MonoSingleton<FamilyMapManager>.GetInstance().RequestFamilyBuildBaseInfo();
				}
			}
		}
    }
    
    #region 升级 事件处理
    /// <summary>
    /// The checks run in a fixed order, and the first failure shows its tip and stops: unopened
    /// type 0, popularity shortage, not the owner, max level, the cap set by the family level, then
    /// the building-specific rule.
    /// </summary>
    private void OnUpgradeBtnClick()
    {
        // 家族建设暂时不开放
        if (buildType == 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.ShowTips(Localization.instance.Get("TASK_SYSTEM_NOT_OPEN"));
            return;
        }
        //家族声望不足
        if (Singleton<FamilyManager>.GetInstance().IsFamilyPopularityShortage())
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_POPULARITY_NOT_ENOUGH_OPER"));
            return;
        }
        //不是族长
        if (!Singleton<FamilyManager>.GetInstance().IsFamilyOwner())
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_OPER_NO_MASTER"));
            return;
        }

        //满级
        if (_nextLevelData == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_BUILDING_MAX_LEVEL"));
            return;
        }

        //受家族等级限制
        int maxLevel = Singleton<FamilyConstDataManager>.GetInstance().GetBuildingMaxLevel(Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyLevel, (uint)buildType);
        if (_buildingBaseInfo.level >= maxLevel)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_BUILDING_UPGRADE_LIMIT_BY_FAMILY_LEVEL"));
            return;
        }

        // 升级条件判断， 比如: 图书室和修练院不能同时升级
        if (!CheckBuildSpecialUpgradeCondition(_buildingBaseInfo))
            return;// 别的升级已经在进行中

        //最终升级确认界面
        string content = Localization.instance.Get("FamilyConstructBuilding", _nextLevelData.dwUpNeedBP, _nextLevelData.dwUpNeedTime/3600, _nextLevelData.dwUpNeedMoney);
        if (_buildingBaseInfo.level == 0)
        {
            content = UIBuildingManageControl.GetConstructConfirmContent(_nextLevelData.dwUpNeedBP, _nextLevelData.dwUpNeedTime, _nextLevelData.dwUpNeedMoney);            
        }
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(content, UIMessageBox.Type.OKCancel, OkUpgrade);
    }

    protected bool CheckBuildSpecialUpgradeCondition(FamilyBuildBaseInfo buildbaseInfo)
    {
        // The library and the training hall are both blocked, with the same tip, while
        // FamilyLibraryManager reports a skill upgrade in progress; all other types pass.
        if (buildbaseInfo.type == (int)PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_LIBRARY)
        {
            if (Singleton<FamilyLibraryManager>.GetInstance().CheckSkillUpgradeStatus())
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_LIBRARY_LIMIT_BY_OTHER_UP"));
                return false;
            }
        }
        else if (buildbaseInfo.type == (int)PkgCS.FAMILY_BUILD_TYPE_INDEX.TRAINING_HALL)
        {
            if (Singleton<FamilyLibraryManager>.GetInstance().CheckSkillUpgradeStatus())
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_LIBRARY_LIMIT_BY_OTHER_UP"));
                return false;
            }
        }
        return true;
    }

    void OkUpgrade(UIMessageBox mb)
    {
        // Build points are checked before money with short-circuit evaluation, and then one
        // UPGRADE step is requested; if either check fails, nothing is sent.
        if (Singleton<FamilyManager>.GetInstance().CheckConstructPower(_nextLevelData.dwUpNeedBP)
            && Singleton<FamilyManager>.GetInstance().CheckFamilyMoney(_nextLevelData.dwUpNeedMoney))
        {
            MonoSingleton<FamilyMapManager>.GetInstance().RequestUpgradeBuilding(buildType, PkgCS.FAMILY_BUILD_OP_TYPE.UPGRADE, 1);
        }
    }
    #region 取消升级 事件处理
    private void OnCancelUpgradeBtnClick()
    {
        // Only the owner can cancel; at level 0 the text refers to cancelling construction.
        if (Singleton<FamilyManager>.GetInstance().IsFamilyOwner())
        {
            string content = Localization.instance.Get("FamilyCancelUpgradeBuilding");
            if (_buildingBaseInfo.level == 0)
            {
                content = Localization.instance.Get("FamilyCancelConstructBuilding");
            }
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(content, UIMessageBox.Type.OKCancel, OkCancel);
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_OPER_NO_MASTER"));
        }
    }

    void OkCancel(UIMessageBox mb)
    {
        MonoSingleton<FamilyMapManager>.GetInstance().RequestUpgradeBuilding(buildType, PkgCS.FAMILY_BUILD_OP_TYPE.CANCELUPGRADE, 1);
    }
    #endregion 取消升级 事件处理
    #region 加速升级 事件处理
    private void OnQuickenUpgradeBtnClick()
    {
        //家族声望不足
        if (Singleton<FamilyManager>.GetInstance().IsFamilyPopularityShortage())
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_POPULARITY_NOT_ENOUGH_OPER"));
            return;
        }
        // The cost per speed-up and the returned contribution come from the next level's data, and
        // the current _timeLeft is passed as the remaining time.
        PkgData.FamilyBuildUpgradeData nextLevelData = Singleton<FamilyConstDataManager>.GetInstance().GetBuildUpgradeData((uint)buildType, _buildingBaseInfo.level + 1);
        //加速升级 
        MonoSingleton<UICommonManager>.GetInstance().quickenUpgradePanel.consumeEvent = OkQuickUpgrade;
        if(nextLevelData!=null)
        MonoSingleton<UICommonManager>.GetInstance().quickenUpgradePanel.SetData((int)nextLevelData.dwSpeedCostDiamond, (int)nextLevelData.dwSpeedReturnContribution, _timeLeft, 1);

    }

    void OkQuickUpgrade(int quickenTimes, int totalCost)
    {
        // CheckSpeedUpLevel runs only when the diamond check passes, so its tip appears only then.
        // The quickenTimes value from the panel is passed through as the speed-up count.
        if (Singleton<FamilyManager>.GetInstance().CheckDiamond(totalCost) && CheckSpeedUpLevel())
        {
            MonoSingleton<FamilyMapManager>.GetInstance().RequestUpgradeBuilding(buildType, PkgCS.FAMILY_BUILD_OP_TYPE.SPEEDUP, quickenTimes);
        }
    }

    private bool CheckSpeedUpLevel()
    {
		// Without a leader character there is no speed-up and no tip.
		if (null == MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter)
		{
			return false;
		}
        uint characterLevel = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level;
        uint levelLimit = Singleton<FamilyConstDataManager>.GetInstance().GetConstantValue(PkgCS.FAMILY_CONST_TYPE.BUILD_SPEED_UP_NEED_LEVEL);
        if (characterLevel < levelLimit)
        {
            string content = Localization.instance.Get("FAMILY_BUILD_SPEED_UP_LEVEL_NOT_ENOUGH", levelLimit);
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(content);
            return false;
        }
        return true;
    }
    #endregion 加速升级 事件处理
    #endregion 升级 事件处理

    #region 其他
    /// <summary>
    /// 计算家族建筑升级时间
    /// </summary>
    private int GetLeftTime(ulong startTime, ulong speedTime, ulong totalTime)
    {
        // Speed-ups count as extra elapsed time, and elapsed time is clamped at 0 while the start
        // is still ahead. For example, start 1000, speed 600, UITools.Now(0) 1300 and total 3600
        // give 900 elapsed and 2700 left. If elapsed exceeds the total, the unsigned difference
        // wraps and the unchecked int cast yields the negative gap, e.g. -400, which RefreshTime
        // shows as 0 and Update treats as expired.
        ulong passTimeSec = (UITools.Now(0) + speedTime >= startTime) ? (UITools.Now(0) + speedTime - startTime) : 0;
        int leftTimeSec = (int)(totalTime - passTimeSec);
        return leftTimeSec;
    }
    #endregion
}
