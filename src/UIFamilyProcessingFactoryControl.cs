/*
 * Runs the processing factory window: it redraws whenever the map manager sends building info and
 * on each repeat initialization. A redraw shows a temporary-level notice when the temporary level
 * is below the real one, and it fills the base-info panel. During an upgrade it schedules a
 * callback at the upgrade end time that asks the fusion manager for info again. If that end time
 * has already passed, it schedules a single retry after two seconds.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

/// <summary>
/// 家族加工厂面板类
/// </summary>
public class UIFamilyProcessingFactoryControl : UIBaseControl
{
    public UIEventListener                  closeBtn;
    public UIFamilyProcessingFactoryBaseInfo buildingBaseInfoPanel;
    public UILabel                          tempLevelTipLabel;

    private bool isRetry = false;

    protected override void OnPreInitialize()
    {
        closeBtn.onClick = OnCloseBtnHandler;
        tempLevelTipLabel.gameObject.SetActive(false);
        isRetry = false;
        MonoSingleton<FamilyMapManager>.GetInstance().BuildInfoResEvent += RefreshAllContent;
    }

    protected override void OnDispose()
    {
        MonoSingleton<FamilyMapManager>.GetInstance().BuildInfoResEvent -= RefreshAllContent;
    }

    protected override void OnIntializeRepeat()
    {
        RefreshAllContent();
    }

    private void RefreshAllContent()
    {
        FamilyBuildBaseInfo buildingBaseInfo = MonoSingleton<FamilyMapManager>.GetInstance().GetBuildingInfo(FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY);
        // Timers are checked before the labels are filled, using the same building info read again
        // inside.
        CheckTimerEvent();

        // 设置临时等级提示信息
        if (buildingBaseInfo.tmpLevel < buildingBaseInfo.level)
        {
            tempLevelTipLabel.gameObject.SetActive(true);
            // The notice shows how far the temporary level lags, e.g. level 3 with temporary level
            // 1 shows 2.
            tempLevelTipLabel.text = Localization.instance.Get("FAMILY_BUILDING_TEMP_LEVEL", buildingBaseInfo.level - buildingBaseInfo.tmpLevel);
        }

        buildingBaseInfoPanel.RefreshContent(buildingBaseInfo);
    }
    
    private void CheckTimerEvent()
    {
        FamilyBuildBaseInfo buildingBaseInfo    = MonoSingleton<FamilyMapManager>.GetInstance().GetBuildingInfo(FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY);

        bool tNeedRetry = false;


        // Removing any pending callback first stops repeated refreshes from stacking timers.
        MonoSingleton<Scheduler>.GetInstance().RemoveTimer(UpgradeCountDownFinished);

        if (buildingBaseInfo.type == (int)FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY &&
            buildingBaseInfo.startUpgradeTime != 0)
        {
            float countDownLeftTime = 0;
            // Upgrade data is read for the next level, the one being upgraded to.
            FamilyBuildUpgradeData aimLevelUpgradeData = Singleton<FamilyConstDataManager>.GetInstance().GetBuildUpgradeData((uint)FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY, buildingBaseInfo.level + 1);
            if(aimLevelUpgradeData!=null)
            {
                // Seconds left are the start time plus the upgrade duration minus server time,
                // e.g. start 1000, duration 600, now 1500 gives 100.
                countDownLeftTime = (float)(buildingBaseInfo.startUpgradeTime + aimLevelUpgradeData.dwUpNeedTime - HeartBeat.Instance.CurrentServerSec);

                if (countDownLeftTime > 0)
                {
                    MonoSingleton<Scheduler>.GetInstance().AddTimer(countDownLeftTime, false, UpgradeCountDownFinished);
                }
                else
                {
                    tNeedRetry = true;
                    // An overdue end time schedules only one two-second retry; isRetry stays set
                    // until a refresh finds no overdue upgrade.
                    if (!isRetry)
                    {
                        isRetry = true;
                        MonoSingleton<Scheduler>.GetInstance().AddTimer(2, false, UpgradeCountDownFinished);
                    }
                }
            }
            else
            {
                ssLogger.LogError("family processing factory databin is error");
            }
        }

        if(!tNeedRetry)
        {
            isRetry = false;
        }
    }

    private void UpgradeCountDownFinished()
    {
        MonoSingleton<JuexingManager>.GetInstance().RequestFusionItemInfo();
    }

    void OnCloseBtnHandler(GameObject go)
    {
        controlEnabled = false;
        MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.BuildingProcessingFactory);
        // The building management control is re-enabled after this window closes.
        MonoSingleton<UIFamilyManager>.GetInstance().buildingManangeControl.controlEnabled = true;
    }
}
