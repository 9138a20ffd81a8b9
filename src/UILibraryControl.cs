/*
 * Runs the library screen. OnPreInitialize subscribes RefreshContent to the building-info and
 * library-skill events, requests library info and then renders once. RefreshContent reads the
 * library building info, re-arms the skill-upgrade countdown through CheckTimerEvent, fills the
 * panels and shows upgrade tips. When a countdown ends, UpgradeSkillCountDownFinished requests
 * library info again. The close button leaves the skill detail view when it is open, and closes
 * the whole screen when the base info panel is showing.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// 功能：藏书楼界面
/// </summary>
public class UILibraryControl : UIBaseControl
{
    public UIEventListener closeBtn;

    public UIFamilyLibraryBaseInfo libraryBaseInfoPanel;

    public UIFamilySkillBaseInfo skillBaseInfoPanel;

    public UIFamilySkillList skillList;

    /// <summary>
    /// 技能升级是否需要重试
    /// </summary>
    private bool isRetry;
    private FamilyMapManager _familyMapManager;
    private FamilyLibraryManager _familyLibraryManager;
    /// <summary>
    /// Holds the building info from the last refresh. The close and skill-click handlers read it
    /// between refreshes.
    /// </summary>
    private FamilyBuildBaseInfo _libraryBaseInfo;

     /// <summary>
    /// 临时（当前伙伴技能等级）
    /// </summary>
    public UILabel tmpLevelTip;

     /// <summary>
     /// 预初始化
     /// </summary>
    protected override void OnPreInitialize()
    {
        //事件
        _familyMapManager = MonoSingleton<FamilyMapManager>.GetInstance();
        // Both events lead to RefreshContent, and OnDestroy removes both subscriptions.
        _familyMapManager.BuildInfoResEvent += RefreshContent;

        _familyLibraryManager = Singleton<FamilyLibraryManager>.GetInstance();
        _familyLibraryManager.UpdateLibrarySkillsInfoEvent += RefreshContent;

        closeBtn.onClick = OnCloseBtnHandler;

        skillList.skillItemClickDeg = OnSkillClickHandler;
        skillList.HideSelected();

        skillBaseInfoPanel.Initialize();
        skillBaseInfoPanel.gameObject.SetActive(false);

        skillList.HideSelected();

        isRetry = false;
        _familyLibraryManager.RequestFamilyLibraryInfo();
        // This first render uses whatever data the managers hold at this point. Later data arrives
        // through the two events subscribed above.
        RefreshContent();                
    }
    /// <summary>
    /// 程序不退出时最后销毁
    /// </summary>
    void OnDestroy()
    {
        // Each step has a null guard, so destroying the control before the managers are set does
        // not throw.
        if (skillBaseInfoPanel != null)
        {
            skillBaseInfoPanel.UnInitialize();
        }

        if (_familyLibraryManager != null)
        {
            _familyLibraryManager.UpdateLibrarySkillsInfoEvent -= RefreshContent;
        }

        if (_familyMapManager != null)
        {
            _familyMapManager.BuildInfoResEvent -= RefreshContent;
        }        
    }

    /// <summary>
    /// 刷新藏书楼 建筑升级 技能升级
    /// </summary>
    private void RefreshContent()
    {
        _libraryBaseInfo = _familyMapManager.GetBuildingInfo(FAMILY_BUILD_TYPE_INDEX.FAMILY_LIBRARY);
        // This runs before the type check, so timers are re-armed even when the returned info is
        // not the library's.
        CheckTimerEvent();
        if (_libraryBaseInfo.type == (int)FAMILY_BUILD_TYPE_INDEX.FAMILY_LIBRARY)
        {
            // For example, a level of 5 and a tmpLevel of 3 show the tip with the value 2.
            if (_libraryBaseInfo.tmpLevel < _libraryBaseInfo.level)
            {
                tmpLevelTip.gameObject.SetActive(true);
                tmpLevelTip.text = Localization.instance.Get("FAMILY_BUILDING_TEMP_LEVEL", _libraryBaseInfo.level - _libraryBaseInfo.tmpLevel);
            }
            else
            {
                tmpLevelTip.gameObject.SetActive(false);
            }

            libraryBaseInfoPanel.RefreshContent(_libraryBaseInfo);
            skillList.ShowSkills(_libraryBaseInfo.level);

            // The detail panel is refreshed only if it is already open, and it keeps showing the
            // same skill ID.
            if (skillBaseInfoPanel.gameObject.activeSelf)
            {
                skillBaseInfoPanel.RefreshContent(skillBaseInfoPanel.ID, _libraryBaseInfo);
                skillBaseInfoPanel.Show();
            }

            //建筑升级提示
            if (_familyMapManager.IsShowBuidingUpgrade(FAMILY_BUILD_TYPE_INDEX.FAMILY_LIBRARY))
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_LIBRARY_UPGRADE_SUCCESS", _libraryBaseInfo.level), null);
            }

            //技能升级提示
            var list = _familyLibraryManager.IsShowLibrarySkillUpgrade();
            if (list!=null && list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {                    
                    // The displayed level is read from the current skill list and matched by skill
                    // id.
                    byte level = GetSkillInfoById(list[i]).bSkillLevel;
                    var skillName = Singleton<FamilyLibraryDataManager>.GetInstance().GetSkillNameById(list[i]);
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_SKILL_UPGRADE_SUCCESS", skillName, level), null);                    
                }
                
            }

            _familyMapManager.SetBuidingLocalData(FAMILY_BUILD_TYPE_INDEX.FAMILY_LIBRARY);
            _familyLibraryManager.SetLastLibraryData();
        }        
    }

    /// <summary>
    /// Does a linear search by bSkillId. Returns null when the list is null or has no match.
    /// </summary>
    private FamilyLibrarySkill  GetSkillInfoById(uint id)
    {
        var list = Singleton<FamilyLibraryManager>.GetInstance().familyLibrarySkills;
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].bSkillId == id)
                {
                    return list[i];
                }
            }
        }

        return null;
    }

    private void CheckTimerEvent()
    {
        bool bNeedRetry = false;

        // 技能升级倒计时 设置
        var list = _familyLibraryManager.familyLibrarySkills;
        // Only one upgrade countdown is kept at a time, so any pending one is removed before a new
        // one is chosen.
        MonoSingleton<Scheduler>.GetInstance().RemoveTimer(UpgradeSkillCountDownFinished);
        // RemoveTimer
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // A skill counts as upgrading when its start time is nonzero and its id is
                // positive.
                if (list[i].tStartUpgradeTime != 0 && list[i].bSkillId > 0)
                {
                    var dataInfo = _familyLibraryManager.GetFamilyLibrarySkillDataByIdAndLevel(list[i].bSkillId, list[i].bSkillLevel + 1u);
                    if (dataInfo != null)
                    {
                        MonoSingleton<Scheduler>.GetInstance().RemoveTimer(UpgradeSkillCountDownFinished);
                        // Remaining seconds are start plus the next level's duration minus the
                        // server time. Casting to long lets the result go negative. For example,
                        // start 1000, duration 600 and now 1500 give 100.
                        float cd = (float)((long)(list[i].tStartUpgradeTime + dataInfo.dwUpNeedTime) - (long)HeartBeat.Instance.CurrentServerSec);
                       
                        if (cd > 0)
                        {
                            MonoSingleton<Scheduler>.GetInstance().AddTimer(cd, false, UpgradeSkillCountDownFinished);
                        }
                        else
                        {
                            
                            // When the time is overdue, one 2-second retry is scheduled. While
                            // isRetry stays true, later refreshes remove that timer and do not add
                            // another.
                            bNeedRetry = true;
                            if (!isRetry)
                            {
                                isRetry = true;
                                MonoSingleton<Scheduler>.GetInstance().AddTimer(2f, false, UpgradeSkillCountDownFinished);
                            }
                        }
                        
                    }
                    // Only the first upgrading skill is considered, even when its next-level data
                    // is missing.
                    break;
                }
            }
        }

        // isRetry is cleared only in a pass that finds no overdue skill, which allows a new retry
        // later.
        if (!bNeedRetry)
        {
            isRetry = false;
        }
        
    }


    /// <summary>
    /// 关闭Panel
    /// </summary>
    private void OnCloseBtnHandler(GameObject go)
    {
        //技能说明子页面
        if (libraryBaseInfoPanel.gameObject.activeSelf)
        {
            // With the base info panel visible, the close button closes the whole library screen
            // and re-enables the building management control.
            controlEnabled = false;
            MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.FAMILY_LIBRARY);
            MonoSingleton<UIFamilyManager>.GetInstance().buildingManangeControl.controlEnabled = true;
        }
        //技能界面
        else 
        {
            // Clearing isRetry before CheckTimerEvent allows a fresh 2-second retry if an upgrade
            // is still overdue.
            MonoSingleton<Scheduler>.GetInstance().RemoveTimer(UpgradeSkillCountDownFinished);
            isRetry = false;
            CheckTimerEvent();
            skillBaseInfoPanel.gameObject.SetActive(false);
            skillList.HideSelected();
            libraryBaseInfoPanel.Show();
            // Shows the tip again after OnSkillClickHandler hid it. The text is the one set at the
            // last refresh.
            if (_libraryBaseInfo.tmpLevel < _libraryBaseInfo.level)
            {
                tmpLevelTip.gameObject.SetActive(true);
            } 
        }
      
    }

    private void UpgradeSkillCountDownFinished()
    {
        _familyLibraryManager.RequestFamilyLibraryInfo();
    }

    private void UpgradeLibraryCountDownFinished()
    {
        _familyMapManager.RequestFamilyBuildBaseInfo();
    }


    /// <summary>
    /// 查看单个技能说明
    /// </summary>
    /// <param name="id">技能ID</param>
    private void OnSkillClickHandler(uint id)
    {
        // Hiding the base info panel is what makes the close button return to this screen instead
        // of closing it.
        libraryBaseInfoPanel.gameObject.SetActive(false);
        tmpLevelTip.gameObject.SetActive(false);
        skillBaseInfoPanel.RefreshContent(id,_libraryBaseInfo);
        skillBaseInfoPanel.Show();
    }

    /// <summary>
    /// 将 秒 转换成 时分秒 显示
    /// </summary>
    /// <param name="second">秒</param>
    /// <returns>时间字符串</returns>
    public static string ConvertSecondToTimeFormat(uint second)
    {
        // Splits the seconds into days, hours, minutes and seconds. It shows the first nonzero
        // unit, plus the next unit only if that one is nonzero. For example, 90061 gives day and
        // hour text, 3605 gives only hour text, and 0 returns "0".
        int maxLength = 4;
        uint[] timeNumber = new uint[maxLength];
        string[] apostropheString = new string[maxLength];
        timeNumber[0] = second / 86400;
        timeNumber[1] = (second - timeNumber[0] * 86400) / 3600;
        timeNumber[2] = (second - timeNumber[0] * 86400 - timeNumber[1] * 3600) / 60;
        timeNumber[3] = second - timeNumber[0] * 86400 - timeNumber[1] * 3600 - timeNumber[2] * 60;
        apostropheString[0] = Localization.instance.Get("FAMILY_UPGRADE_COUNT_DOWN_DAY", timeNumber[0]);
        apostropheString[1] = Localization.instance.Get("FAMILY_UPGRADE_COUNT_DOWN_HOUR", timeNumber[1]);
        apostropheString[2] = Localization.instance.Get("FAMILY_UPGRADE_COUNT_DOWN_MINUTE", timeNumber[2]);
        apostropheString[3] = Localization.instance.Get("FAMILY_UPGRADE_COUNT_DOWN_SECOND", timeNumber[3]);
        int firstIndex = 0;
        while (firstIndex < maxLength)
        {
            if (timeNumber[firstIndex] == 0)
            {
                firstIndex ++;
            }
            else
            {
                break;
            }
        }
        if (firstIndex != maxLength)
        {
            string timeTemplet = apostropheString[firstIndex];
            if (firstIndex + 1 < maxLength && timeNumber[firstIndex + 1] != 0)
            {
                timeTemplet += apostropheString[firstIndex + 1];
            }
            return timeTemplet;
        }
        return "0";
    }
}
