/*
 * Fills one skill row on the summon beast strengthen screen. One RefreshContent overload shows the
 * beast's passive buff: it takes the first buff entry with a nonzero fight property and formats it
 * with FormartPasstiveSkillDesc. The other overload shows a skill, and when an old skill is given
 * it also lists how each status value changes toward the new skill. Both overloads store the beast
 * in a shared field, which the buff formatter and the active-skill counters read. UpdateSkillInfo
 * runs at the end of the skill overload and again every frame from Update, so the counters and
 * timers stay current while the active flag is set.
 */
using UnityEngine;
using PkgData;
using Assets.Scripts.Common;
public class UISummonBeastStrengthenInfoSkillItem : MonoBehaviour
{
    public UITexture icon;  //技能图标
    public GameObject skillGo;  
    public UILabel nameLabel;  //技能名称
    public UILabel descLabel;  //技能描述
    public UILabel descLabel2;  // 第二个属性加成

    public UILabel strengthenLabel;//强化属性

    //主动技能
    public UILabel skillUsedCountLabel;  //技能已用次数
    public UILabel skillTotalCountLabel;  //技能总使用次数
    public UILabel skillCDTimeLabel;  //技能CD 剩余时间
    public UILabel skillRefreshTimeLabel;  //技能刷新时间（剩余）

    public UILabel skillOwnDesc;  // 统御技能和未统御技能描述文本

    /// <summary>
    /// Set only by the skill overload. When it is true and a beast is stored, UpdateSkillInfo
    /// writes the use counts and timers each frame.
    /// </summary>
    bool isInitiative;
    SummonBeast summonBeast;
    /// <summary>
    /// The skill whose name and description are on screen: the old skill when one was passed,
    /// otherwise the new one.
    /// </summary>
    Skill mDisplaySkill;
    /// <summary>
    /// 更新技能信息
    /// </summary>
    public void RefreshContent(SummonBeast summonBeast)
    {
        // Removes any long-press handler left on the skill object by an earlier refresh of this
        // row.
        UIEventListener.Get(skillGo).onLongPress = null;

        SummonBeast curBeast = MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeast();  // 获取当前统御召唤兽

        this.summonBeast = summonBeast;

        // The name is cleared before the null checks, so a row given a null or incomplete beast
        // shows no old name; the other labels keep their previous text.
        nameLabel.text = null;
        if (summonBeast == null || summonBeast.summonBeastData == null || summonBeast.summonBeastData.astBuf == null)
        {
            return;
        }

        // Only the first entry with a nonzero wFightProp is shown, because the loop breaks after
        // it. If no entry has one, the name stays empty.
        for (int i = 0, length = summonBeast.summonBeastData.astBuf.Length; i < length; i++)
        {
            if (summonBeast.summonBeastData.astBuf[i].wFightProp != 0)
            {
                nameLabel.text = StringHelper.BytesToString(summonBeast.summonBeastData.astBuf[i].szName);
                descLabel.text = string.Format(Localization.instance.Get("SummonBeastPasstiveSkillDesc"), FormartPasstiveSkillDesc(summonBeast.summonBeastData.astBuf[i]));
                if (descLabel2 != null)
                {
                    // The second label shows the entry right after the chosen one, formatted the
                    // same way.
                    descLabel2.text = string.Format(Localization.instance.Get("SummonBeastPasstiveSkillDesc"), FormartPasstiveSkillDesc(summonBeast.summonBeastData.astBuf[i + 1]));
                }
                // The icon path is built from the beast id, so id 7 loads "Icon/Skill/Buff_7".
                icon.mainTexture = MonoSingleton<ResourceLoader>.GetInstance().LoadObject("Icon/Skill/Buff_" + summonBeast.summonBeastId) as Texture2D; ;

                if (skillOwnDesc != null)
                {
                    // Shows the owned text only when the current beast exists and has the same
                    // data wID as the displayed beast. Otherwise, including when there is no
                    // current beast, it shows the unowned text.
                    skillOwnDesc.text = Localization.instance.Get( (curBeast != null && curBeast.data != null && curBeast.data.wID == summonBeast.data.wID)? "SummonBeastSkillOwnDesc" : "SummonBeastSkillUnownDesc");
                }
                break;
            }
        }
    }

    /// <summary>
    /// Builds "name+value" for one buff entry, where the value is dwValue plus dwLevelAddition for
    /// each level above 1 of the stored beast. The beast field must be set before this runs.
    /// Example: dwValue 150, dwLevelAddition 10, Level 3 gives 150 + 20 = 170, shown as "1.7%" in
    /// percent form or "170" otherwise.
    /// </summary>
    string FormartPasstiveSkillDesc(PkgData.SummonBeastBufItem item)
    {
        BattleEnum.FightProType fightProType = (BattleEnum.FightProType)item.wFightProp;
        string name = Equipment.GetFightProTypeString(fightProType);
        string value = null;

        // With wValueType 0, the fight property decides between percent and plain form. Any other
        // value type is always shown as value / 100 with a percent sign.
        if (item.wValueType == 0)
        {
            if (Character.IsPrecentage(fightProType))
            {
                value = (float)(item.dwValue + item.dwLevelAddition * (summonBeast.Level - 1u)) / 100f + "%";
            }
            else
            {
                value = (item.dwValue + item.dwLevelAddition * (summonBeast.Level - 1u)).ToString();
            }
        }
        else
        {
            value = ((float)(item.dwValue + item.dwLevelAddition * (summonBeast.Level - 1u)) / 100f).ToString() + "%";
        }

        return name + "+" + value;
    }

    /// <summary>
    /// 更新技能信息
    /// </summary>
    public void RefreshContent(Skill oldSkill, Skill newSkill, bool isInitiative, SummonBeast summonBeast)
    {
        // On the old-skill path this is replaced by the old skill's texture.
        icon.mainTexture = newSkill.SkillTexture;
        this.isInitiative = isInitiative;
        this.summonBeast = summonBeast;

        if (oldSkill == null)
        {
            nameLabel.text = newSkill.Name;
            descLabel.text = newSkill.GetValueDescribe(summonBeast);
            this.strengthenLabel.text = null;
            mDisplaySkill = newSkill;
        }
        else
        {
            icon.mainTexture = oldSkill.SkillTexture;
            nameLabel.text = oldSkill.Name;
            descLabel.text = oldSkill.GetValueDescribe(summonBeast);
            this.strengthenLabel.text = null;
            mDisplaySkill = oldSkill;
            // The status count comes from the old skill group and is zero if any link in that
            // chain is null. The new skill's astStatus is read with the same index j, so it must
            // have at least that many entries.
            for (int statusCount = oldSkill != null && oldSkill.SkillGroup != null && oldSkill.SkillGroup.Data != null && oldSkill.SkillGroup.Data.astStatus != null ? oldSkill.SkillGroup.Data.astStatus.Length : 0, j = 0; j < statusCount; j++)
            {
                if (oldSkill != null && oldSkill.SkillGroup != null && oldSkill.SkillGroup.Data != null && oldSkill.SkillGroup.Data.astStatus != null && oldSkill.SkillGroup.Data.astStatus[j].wStatuType != 0)
                {
                    SkillUtil.SkillParamData skillParam = SkillUtil.SkillParamGroupDataCompare(oldSkill.SkillGroup.Data.astStatus[j], oldSkill.SkillGroup.Data, newSkill.SkillGroup.Data.astStatus[j], newSkill.SkillGroup.Data);
                    // Skips statuses that have no comparison result, or where both the old and new
                    // values are null.
                    if (skillParam == null || (skillParam.newValue == null && skillParam.oldValue == null))
                    {
                        continue;
                    }
                    if (this.strengthenLabel.text != null)
                    {
                        this.strengthenLabel.text += "\n";
                    }
                    // Each line holds the old value, an arrow, and the new value wrapped in the
                    // NGUI color markup [1eff00]…[-], followed by the suffix marking the
                    // strengthened value.
                    this.strengthenLabel.text += (skillParam.oldValue + " → [1eff00]" + skillParam.newValue + "[-](强化后)");
                }
            }
        }

        // Fills the active-skill counters immediately instead of waiting for the next frame.
        UpdateSkillInfo();
    }

    /// <summary>
    /// Formats seconds as hh:mm:ss with two-digit fields. For example, 3725 gives 1 hour, 125 %
    /// 3600 / 60 = 2 minutes and 5 seconds, so "01:02:05". Hours do not wrap at 24, so 90000 gives
    /// "25:00:00".
    /// </summary>
    string SecondToString(uint second)
    {
        uint hour = second / 3600;
        uint minute = (second % 3600) / 60;
        uint s = second % 60;

        return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, s);
    }

    void UpdateSkillInfo()
    {
        // A row without a cooldown label shows no counters. The other three counter labels are
        // used without their own null checks.
        if (null == skillCDTimeLabel)
        {
            return;
        }

        if (isInitiative && summonBeast != null)
        {
            uint usedCount = summonBeast.GetSkillUseCount();

            uint totalCount = summonBeast.GetSkillTotalCount(); 

            uint cdTime = summonBeast.GetSkillCD();
            
            skillCDTimeLabel.text = SecondToString(cdTime);
            
            skillUsedCountLabel.text = usedCount.ToString();
            skillTotalCountLabel.text = totalCount.ToString();

            // Seconds left until the daily refresh, taken from the heartbeat.
            uint refreshTime = HeartBeat.Instance.GetDailyFreshLeftTime();

            skillRefreshTimeLabel.text = SecondToString(refreshTime);
        } 
    }

    /// <summary>
    /// Runs every frame so the cooldown and daily-refresh timers count down on screen.
    /// </summary>
    void Update()
    {
        UpdateSkillInfo();
    }
}
