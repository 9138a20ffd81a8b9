/*
 * Drives the detail card for one family library skill: it shows the skill's name, description,
 * level text and next-level costs, and runs the learn, upgrade, cancel and speed-up flows.
 * RefreshContent must run before Show, because it sets the selected id, the current level, the
 * library info and the upgrade duration that Show and GetLeftTime read. Button clicks go through
 * local checks and confirmation boxes before requests are sent to FamilyLibraryManager. The
 * manager's result events only show a failure tip or ask for fresh library info. Initialize
 * subscribes to those events and UnInitialize unsubscribes them.
 */
using System;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

public class UIFamilySkillBaseInfo : MonoBehaviour
{
    /// <summary>
    /// Id of the skill shown, set by RefreshContent; every request and lookup in this class uses
    /// it.
    /// </summary>
    private uint _id = 0;
    /// <summary>
    /// Confirmed skill level of the shown skill; a value of 0 leads to the "learn" wording and to
    /// the not-open tip in UpgradeBtnClick.
    /// </summary>
    private uint _level = 0;

    public UIEventListener upgradeBtn;

    public UIFamilyUpgradePanel upgradePanel;

    public UILabel descripLabel;

    public UILabel skillIntroduceLabel;

    public UILabel upNeedBP;

    public UILabel upNeedTime;

    public UILabel upNeedMoney;

    public UILabel skillName;

    public UILabel upgradeBtnLabel;

    public UITexture skillMiniIcon;
    /// <summary>
    /// Full upgrade duration of the next level, in the units ConvertSecondToTimeFormat takes; it is
    /// set to uint.MaxValue when there is no next level, so GetLeftTime then returns a large
    /// remainder instead of 0.
    /// </summary>
    private uint _upNeedTime;

    /// <summary>
    /// Library building state; its level, tmpLevel and startUpgradeTime gate the upgrade button.
    /// </summary>
    private FamilyBuildBaseInfo _libraryBaseInfo;
    public UITable table;

    public uint ID
    {
        get { return _id; }
    }

    public void Initialize()
    {
        // The panel delegates are overwritten by assignment, while the manager events are added
        // with +=, so every Initialize needs a matching UnInitialize or the handlers fire more
        // than once.
        upgradeBtn.onClick = UpgradeBtnClick;
        upgradePanel.cancelBtnClickDelegate = CancelUpgradeBtnClick;
        upgradePanel.quickenBtnClickDelegate = QuickenUpgradeBtnClick;
        Singleton<FamilyLibraryManager>.GetInstance().UpgradeSkillDelegate += UpgradeSkillDelegate;
        Singleton<FamilyLibraryManager>.GetInstance().QuickenUpgradeSkillDelegate += QuickenUpgradeSkillDelegate;
        Singleton<FamilyLibraryManager>.GetInstance().CancelUpgradeSkillDelegate += CancelUpgradeSkillDelegate;
    }

    public void UnInitialize()
    {
        // Removes this object's handlers so the singleton manager no longer calls into a destroyed
        // UI.
        Singleton<FamilyLibraryManager>.GetInstance().UpgradeSkillDelegate -= UpgradeSkillDelegate;
        Singleton<FamilyLibraryManager>.GetInstance().QuickenUpgradeSkillDelegate -= QuickenUpgradeSkillDelegate;
        Singleton<FamilyLibraryManager>.GetInstance().CancelUpgradeSkillDelegate -= CancelUpgradeSkillDelegate;
        upgradeBtn = null;
        upgradePanel = null;
        descripLabel = null;
        skillIntroduceLabel = null;
        upNeedBP = null;
        upNeedTime = null;
        upNeedMoney = null;
        skillName = null;
        upgradeBtnLabel = null;
        skillMiniIcon = null;
    }

    /// <summary>
    /// Fills the card from the skill's per-level table, which is keyed by level. Level 1 supplies
    /// the name and description. The current level and level + 1 then pick one of four layouts:
    /// learn (no current entry, next exists), upgrade (both exist), max (current only), or dashes
    /// (neither).
    /// </summary>
    public void RefreshContent(uint dwID, FamilyBuildBaseInfo libraryBaseInfo)
    {
        _libraryBaseInfo = libraryBaseInfo;
        _id = dwID;
        upgradePanel.SetSkillId(_id);
        var skill = GetSkillInfoById(_id);
        if (skill != null)
        {
            _level = skill.bSkillLevel;
            var data = Singleton<FamilyLibraryManager>.GetInstance().GetFamilyLibrarySkillDataById(_id);
            // The name is suffixed with the level only once learned: level 3 gives the name
            // followed by "Lv3", while level 0 shows the bare name.
            if (data.ContainsKey(1))
            {
                descripLabel.text = StringHelper.BytesToString(data[1].szSkillComments);
                if (_level > 0)
                {
                    skillName.text = StringHelper.BytesToString(data[1].szName) + "Lv" + _level;
                }
                else
                {
                    skillName.text = StringHelper.BytesToString(data[1].szName);
                }
            }

            var content = string.Empty;
            var nextLevel = _level + 1;
            // Learn layout: the icon and text come from the next level, because the current level
            // has no entry.
            if (!data.ContainsKey(_level) && data.ContainsKey(nextLevel))
            {
                var texture = MonoSingleton<UIResourcesPool>.GetInstance()
                    .GetSkillTexture(StringHelper.BytesToString(data[nextLevel].szSkillMiniIcon));
                if (texture != null)
                {
                    skillMiniIcon.mainTexture = texture;
                }
                content = Localization.instance.Get("FAMILY_AFTER_LEARN") + "," +
                    StringHelper.BytesToString(data[nextLevel].szSkillLevelIntroduce);

                upNeedBP.text = data[nextLevel].dwUpNeedBP.ToString();
                upNeedMoney.text = data[nextLevel].dwUpNeedMoney.ToString();
                // A zero duration is shown as a dash instead of a formatted time.
                if (data[nextLevel].dwUpNeedTime == 0)
                {
                    upNeedTime.text = "——";
                }
                else
                {
                    upNeedTime.text = UILibraryControl.ConvertSecondToTimeFormat(data[nextLevel].dwUpNeedTime);
                }
                _upNeedTime = data[nextLevel].dwUpNeedTime;
                upgradeBtnLabel.text = Localization.instance.Get("FAMILY_UPGRADE_BUTTON_LEARN");
            }
            else if (data.ContainsKey(_level) && data.ContainsKey(nextLevel))
            {
                var texture = MonoSingleton<UIResourcesPool>.GetInstance()
                    .GetSkillTexture(StringHelper.BytesToString(data[_level].szSkillMiniIcon));
                if (texture != null)
                {
                    skillMiniIcon.mainTexture = texture;
                }
                content = Localization.instance.Get("FAMILY_CURRENT_LEVEL") +
                    StringHelper.BytesToString(data[_level].szSkillLevelIntroduce) + "\n" +
                    Localization.instance.Get("FAMILY_NEXT_LEVEL") +
                    StringHelper.BytesToString(data[nextLevel].szSkillLevelIntroduce);

                upNeedBP.text = data[nextLevel].dwUpNeedBP.ToString();
                upNeedMoney.text = data[nextLevel].dwUpNeedMoney.ToString();
                if (data[nextLevel].dwUpNeedTime == 0)
                {
                    upNeedTime.text = "——";
                }
                else
                {
                    upNeedTime.text = UILibraryControl.ConvertSecondToTimeFormat(data[nextLevel].dwUpNeedTime);
                }
                _upNeedTime = data[nextLevel].dwUpNeedTime;
                upgradeBtnLabel.text = Localization.instance.Get("FAMILY_UPGRADE_BUTTON_UP");
            }
            else if (data.ContainsKey(_level) && !data.ContainsKey(nextLevel))
            {
                var texture = MonoSingleton<UIResourcesPool>.GetInstance()
                    .GetSkillTexture(StringHelper.BytesToString(data[_level].szSkillMiniIcon));
                if (texture != null)
                {
                    skillMiniIcon.mainTexture = texture;
                }
                content = "Lv.Max，" + StringHelper.BytesToString(data[_level].szSkillLevelIntroduce);
                upNeedBP.text = Localization.instance.Get("FAMILY_MAX_LEVEL");
                upNeedMoney.text = Localization.instance.Get("FAMILY_MAX_LEVEL");
                upNeedTime.text = "——";
                _upNeedTime = uint.MaxValue;
                upgradeBtnLabel.text = Localization.instance.Get("FAMILY_UPGRADE_BUTTON_UP");
            }
            else
            {
                upNeedBP.text = "——";
                upNeedMoney.text = "——";
                upNeedTime.text = "——";
                _upNeedTime = uint.MaxValue;
            }
            skillIntroduceLabel.text = content;
            // The table is repositioned after the text changes so that the rows lay out again with
            // the new label heights.
            if (table != null)
            {
                table.Reposition();
            }
        }
    }

    /// <summary>
    /// Linear search of the manager's server-side skill list; returns null when the list is null or
    /// has no matching id.
    /// </summary>
    private FamilyLibrarySkill GetSkillInfoById(uint id)
    {
        var skills = Singleton<FamilyLibraryManager>.GetInstance().familyLibrarySkills;
        if (skills != null)
        {
            for (var i = 0; i < skills.Count; i++)
            {
                if (skills[i].bSkillId == id)
                {
                    return skills[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A nonzero tStartUpgradeTime means an upgrade is in progress. In that case the upgrade button
    /// is hidden, and the panel is filled with the remaining time and the step from the current
    /// level to the next.
    /// </summary>
    public void Show()
    {
        var skill = GetSkillInfoById(_id);
        if (skill != null && skill.tStartUpgradeTime != 0)
        {
            var leftTime = GetLeftTime(skill.tStartUpgradeTime, skill.tSpeedTime);
            upgradePanel.RefreshContent(1, skill.bSkillLevel, skill.bSkillLevel + 1u, leftTime, _upNeedTime, _id);
            gameObject.SetActive(true);
            upgradeBtn.gameObject.SetActive(false);
            upgradePanel.gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(true);
            upgradeBtn.gameObject.SetActive(true);
            upgradePanel.gameObject.SetActive(false);
        }
        if (table != null)
        {
            table.Reposition();
        }
    }

    /// <summary>
    /// The checks run in order and the first one that fails shows its tip and stops: popularity,
    /// ownership, whether a next level exists, the library level (with a "not open" wording when
    /// the skill is unlearned), the library tmpLevel, and whether any skill or the library itself
    /// is already upgrading. Only then is a cost confirmation box shown.
    /// </summary>
    private void UpgradeBtnClick(GameObject go)
    {
        if (Singleton<FamilyManager>.GetInstance().IsFamilyPopularityShortage())
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_POPULARITY_NOT_ENOUGH_OPER"), null);
            return;
        }

        if (!Singleton<FamilyLibraryManager>.GetInstance().IsFamilyOwner())
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_OPER_NO_MASTER"), null);
            return;
        }

        var nextLevelData = Singleton<FamilyLibraryManager>.GetInstance().GetFamilyLibrarySkillDataByIdAndLevel(_id, _level + 1);
        if (nextLevelData == null)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_SKILL_MAX_LEVEL"), null);
            return;
        }

        if (nextLevelData.dwLibraryLevel > _libraryBaseInfo.level)
        {
            // For an unlearned skill the tip includes the library level the next level needs.
            if (_level == 0)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_SKILL_NOT_OPEN", nextLevelData.dwLibraryLevel), null);
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_SKILL_UPGRADE_LIMIT_BY_LIBRARY_LEVEL"), null);
            }
            return;
        }

        if (nextLevelData.dwLibraryLevel > _libraryBaseInfo.tmpLevel)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_SKILL_LIMIT_BY_LOWER_RANK"), null);
            return;
        }

        if (Singleton<FamilyLibraryManager>.GetInstance().CheckSkillUpgradeStatus() || _libraryBaseInfo.startUpgradeTime != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_SKILL_LIMIT_BY_OTHER_UP"), null);
            return;
        }

        string content = UIBuildingManageControl.GetConstructConfirmContent(nextLevelData.dwUpNeedBP, nextLevelData.dwUpNeedTime, nextLevelData.dwUpNeedMoney);
        // OkUpgrade runs only when the OK button is pressed; Cancel does nothing.
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(content, UIMessageBox.Type.OKCancel, OkUpgrade);

    }

    /// <summary>
    /// Fetches the next level's data again and sends a single UPGRADE request, but only if both the
    /// construction power and the family money checks pass.
    /// </summary>
    private void OkUpgrade(UIMessageBox mb)
    {
        var nextLevelData = Singleton<FamilyLibraryManager>.GetInstance().GetFamilyLibrarySkillDataByIdAndLevel(_id, _level + 1);

        if (Singleton<FamilyManager>.GetInstance().CheckConstructPower(nextLevelData.dwUpNeedBP) && Singleton<FamilyManager>.GetInstance().CheckFamilyMoney(nextLevelData.dwUpNeedMoney))
        {
            Singleton<FamilyLibraryManager>.GetInstance().RequestOperSkill(_id, FAMILY_BUILD_OP_TYPE.UPGRADE, 1);
        }
    }

    /// <summary>
    /// On success it only asks for the library info again; the shown card changes when that info
    /// arrives and is applied elsewhere.
    /// </summary>
    private void UpgradeSkillDelegate(uint skillId, bool success)
    {
        if (success)
        {
            Singleton<FamilyLibraryManager>.GetInstance().RequestFamilyLibraryInfo();
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_SKILL_UPGRADE_FAILED"), null);
        }
    }

    /// <summary>
    /// Only the family owner gets the confirmation box; the CANCELUPGRADE request is sent from its
    /// OK callback with the id the panel passed in.
    /// </summary>
    private void CancelUpgradeBtnClick(uint id)
    {
        if (Singleton<FamilyLibraryManager>.GetInstance().IsFamilyOwner())
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FAMILY_CANCEL_SKILL_UPGRADE"), mb =>
            {
                Singleton<FamilyLibraryManager>.GetInstance().RequestOperSkill(id, FAMILY_BUILD_OP_TYPE.CANCELUPGRADE, 1);
            }, mb => { });
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_OPER_NO_MASTER"), null);
        }
    }

    private void CancelUpgradeSkillDelegate(uint skillId, bool success)
    {
        if (success)
        {
            Singleton<FamilyLibraryManager>.GetInstance().RequestFamilyLibraryInfo();
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_CANCEL_FAILED"), null);
        }
    }

    /// <summary>
    /// The skill record is looked up by _id, but the cost data is looked up by the id passed in.
    /// The consume callback is set before the panel is filled; once a choice is made, it checks the
    /// diamond total and sends SPEEDUP with the chosen number of times.
    /// </summary>
    private void QuickenUpgradeBtnClick(uint id)
    {
        if (Singleton<FamilyManager>.GetInstance().IsFamilyPopularityShortage())
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_POPULARITY_NOT_ENOUGH_OPER"), null);
            return;
        }

        var skillInfo = GetSkillInfoById(_id);
        if (skillInfo == null) return;
        var leftTime = GetLeftTime(skillInfo.tStartUpgradeTime, skillInfo.tSpeedTime);


        var diamondMax = Singleton<FamilyLibraryDataManager>.GetInstance().CountSpeedUpDiamond(id, _level + 1, leftTime);
        var nextLevelData = Singleton<FamilyLibraryDataManager>.GetInstance().GetFamilyLibrarySkillDataByIdAndLevel(id, _level + 1);

        MonoSingleton<UICommonManager>.GetInstance().quickenUpgradePanel.consumeEvent = (quickenTimes, totalCost) =>
        {
            if (Singleton<FamilyManager>.GetInstance().CheckDiamond(totalCost))
            {
                Singleton<FamilyLibraryManager>.GetInstance().RequestOperSkill(id, FAMILY_BUILD_OP_TYPE.SPEEDUP, quickenTimes);
            }
        };
        // The panel is filled only when next-level data exists; without it the panel keeps its
        // earlier values.
        if (nextLevelData != null)
        {
            MonoSingleton<UICommonManager>.GetInstance().quickenUpgradePanel.SetData((int)nextLevelData.dwSpeedCostDiamond,
                (int)nextLevelData.dwSpeedReturnContribution, (int)leftTime, 1);
        }
    }

    /// <summary>
    /// A state of 0 means success. State 11212 shows a status-changed tip and still asks for the
    /// info again. Any other state only shows a failure tip.
    /// </summary>
    private void QuickenUpgradeSkillDelegate(uint skillId, int state)
    {
        if (state == 0)
        {
            Singleton<FamilyLibraryManager>.GetInstance().RequestFamilyLibraryInfo();
        }
        else if (state == 11212)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_STATUS_CHANGED"), null);
            Singleton<FamilyLibraryManager>.GetInstance().RequestFamilyLibraryInfo();
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_SPEED_UP_UPGRADE_FAILED"), null);
        }
    }

    /// <summary>
    /// The effective start is startTime − speedTime, so time already sped up counts as elapsed, and
    /// both subtractions clamp at 0. Example: start 1000, speed 100, now 1500 gives an elapsed time
    /// of 600; with _upNeedTime 3600 the result is 3000.
    /// </summary>
    private uint GetLeftTime(ulong startTime, ulong speedTime)
    {
        var lostTime = UITools.Now() >= (startTime - speedTime) ? UITools.Now() - (startTime - speedTime) : 0;
        var leftTime = _upNeedTime >= lostTime ? (uint)(_upNeedTime - lostTime) : 0;
        return leftTime;
    }
}
