using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The guild library's skills as the server gives them (familyLibrarySkills): asks for them, sends
/// the learn/upgrade, cancel and speed-up requests, and tells the screens about the replies.
/// </summary>
public class FamilyLibraryManager : Singleton<FamilyLibraryManager>
{
    public delegate void SkillOperDelegate(uint skillId, bool success);
    public delegate void SkillQuickenDelegate(uint skillId, int state);

    /// <summary>The skills as the last library reply gave them.</summary>
    public ListView<FamilyLibrarySkill> familyLibrarySkills = new ListView<FamilyLibrarySkill>();

    /// <summary>The skills came (RequestFamilyLibraryInfo).</summary>
    public event FamilyManagerVoidEvent UpdateLibrarySkillsInfoEvent;
    /// <summary>Replies to RequestOperSkill: upgrade and cancel (whether it went through), speed-up (0 or the error code).</summary>
    public event SkillOperDelegate UpgradeSkillDelegate;
    public event SkillOperDelegate CancelUpgradeSkillDelegate;
    public event SkillQuickenDelegate QuickenUpgradeSkillDelegate;

    /// <summary>Skill levels at the last SetLastLibraryData, by skill id.</summary>
    private Dictionary<uint, byte> mLastSkillLevels;

    /// <summary>Asks for the library's skills; UpdateLibrarySkillsInfoEvent tells when they came.</summary>
    public void RequestFamilyLibraryInfo()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_LIBRARY_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (result != CSMsgResult.Success || res == null || res.stHead.dwCmd != (uint)CSCMDID.CS_CMD_FAMILY_LIBRARY_INFO_RES
                || res.stBody.stCSFamilyLibraryInfoRes == null)
            {
                return;
            }
            CSFamilyLibraryInfoRes body = res.stBody.stCSFamilyLibraryInfoRes;
            if (body.iResult != 0)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_OPER_FAILED", body.iResult));
                return;
            }
            familyLibrarySkills.Clear();
            for (int i = 0; body.astSkill != null && i < body.astSkill.Length; i++)
            {
                if (body.astSkill[i] != null)
                {
                    familyLibrarySkills.Add(body.astSkill[i]);
                }
            }
            if (UpdateLibrarySkillsInfoEvent != null)
            {
                UpdateLibrarySkillsInfoEvent();
            }
        });
    }

    /// <summary>
    /// Learns/upgrades a skill, cancels its upgrade, or speeds it up times times; the reply raises
    /// UpgradeSkillDelegate, CancelUpgradeSkillDelegate or QuickenUpgradeSkillDelegate.
    /// </summary>
    public void RequestOperSkill(uint skillId, FAMILY_BUILD_OP_TYPE operType, int times)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_LIBRARY_SKILL_OPER_REQ);
        CSFamilyLibrarySkillOperReq req = msg.stBody.stCSFamilyLibrarySkillOperReq;
        req.dwSkillID = skillId;
        req.bOpType = (byte)operType;
        req.bOpTimes = (byte)times;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            if (result != CSMsgResult.Success || res == null || res.stHead.dwCmd != (uint)CSCMDID.CS_CMD_FAMILY_LIBRARY_SKILL_OPER_RES
                || res.stBody.stCSFamilyLibrarySkillOperRes == null)
            {
                return;
            }
            CSFamilyLibrarySkillOperRes body = res.stBody.stCSFamilyLibrarySkillOperRes;
            switch (operType)
            {
                case FAMILY_BUILD_OP_TYPE.UPGRADE:
                    if (UpgradeSkillDelegate != null)
                    {
                        UpgradeSkillDelegate(skillId, body.iResult == 0);
                    }
                    break;
                case FAMILY_BUILD_OP_TYPE.CANCELUPGRADE:
                    if (CancelUpgradeSkillDelegate != null)
                    {
                        CancelUpgradeSkillDelegate(skillId, body.iResult == 0);
                    }
                    break;
                case FAMILY_BUILD_OP_TYPE.SPEEDUP:
                    if (QuickenUpgradeSkillDelegate != null)
                    {
                        QuickenUpgradeSkillDelegate(skillId, body.iResult);
                    }
                    break;
            }
        });
    }

    /// <summary>Whether the player leads the guild (only the leader upgrades library skills).</summary>
    public bool IsFamilyOwner()
    {
        ulong ownerRoleId = Singleton<FamilyManager>.GetInstance().belongInfo.ownerRoleID;
        ulong myRoleId = (ulong)MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code;
        return ownerRoleId == myRoleId;
    }

    /// <summary>Whether a skill upgrade is under way (only one may run at a time).</summary>
    public bool CheckSkillUpgradeStatus()
    {
        for (int i = 0; i < familyLibrarySkills.Count; i++)
        {
            if (familyLibrarySkills[i].tStartUpgradeTime != 0)
            {
                return true;
            }
        }
        return false;
    }

    public Dictionary<uint, FamilyLibrarySkillConf> GetFamilyLibrarySkillDataById(uint id)
    {
        return Singleton<FamilyLibraryDataManager>.GetInstance().GetFamilyLibrarySkillDataById(id);
    }

    public FamilyLibrarySkillConf GetFamilyLibrarySkillDataByIdAndLevel(uint id, uint level)
    {
        return Singleton<FamilyLibraryDataManager>.GetInstance().GetFamilyLibrarySkillDataByIdAndLevel(id, level);
    }

    /// <summary>
    /// The skills whose level rose since the last SetLastLibraryData (none before the first call),
    /// for the "upgrade finished" tips.
    /// </summary>
    public List<uint> IsShowLibrarySkillUpgrade()
    {
        List<uint> upgraded = new List<uint>();
        if (mLastSkillLevels == null)
        {
            return upgraded;
        }
        for (int i = 0; i < familyLibrarySkills.Count; i++)
        {
            byte last;
            FamilyLibrarySkill skill = familyLibrarySkills[i];
            if (mLastSkillLevels.TryGetValue(skill.bSkillId, out last) && skill.bSkillLevel > last)
            {
                upgraded.Add(skill.bSkillId);
            }
        }
        return upgraded;
    }

    /// <summary>Remembers the skill levels shown, so IsShowLibrarySkillUpgrade tells each rise once.</summary>
    public void SetLastLibraryData()
    {
        mLastSkillLevels = new Dictionary<uint, byte>();
        for (int i = 0; i < familyLibrarySkills.Count; i++)
        {
            mLastSkillLevels[familyLibrarySkills[i].bSkillId] = familyLibrarySkills[i].bSkillLevel;
        }
    }

    /// <summary>
    /// One line per library level (Config/FamilyBuildUpgrade rows of the library): the skills it
    /// opens (level 1 needs at most that library level), the highest skill level it allows, and
    /// its daily upkeep.
    /// </summary>
    public List<IllustrationItem> GetIllustrationData()
    {
        List<IllustrationItem> list = new List<IllustrationItem>();
        ListView<FamilyBuildUpgradeData> levels = Singleton<FamilyConstDataManager>.GetInstance().GetBuildUpgradeDataList((uint)FAMILY_BUILD_TYPE_INDEX.FAMILY_LIBRARY);
        Dictionary<uint, Dictionary<uint, FamilyLibrarySkillConf>> skills = Singleton<FamilyLibraryDataManager>.GetInstance().GetFamilyLibrarySkillAllData();
        for (int i = 0; i < levels.Count; i++)
        {
            IllustrationItem item = new IllustrationItem();
            item.LibraryLevel = levels[i].dwLevel;
            item.MaintainMoney = levels[i].dwMaintainMoney;
            foreach (KeyValuePair<uint, Dictionary<uint, FamilyLibrarySkillConf>> skill in skills)
            {
                FamilyLibrarySkillConf first;
                if (skill.Value.TryGetValue(1, out first) && first.dwLibraryLevel <= item.LibraryLevel)
                {
                    item.OpenSkillNum++;
                }
                foreach (KeyValuePair<uint, FamilyLibrarySkillConf> level in skill.Value)
                {
                    if (level.Value.dwLibraryLevel <= item.LibraryLevel && level.Key > item.SkillMaxLevel)
                    {
                        item.SkillMaxLevel = level.Key;
                    }
                }
            }
            list.Add(item);
        }
        return list;
    }
}
