using Assets.Scripts.Common;
using MainRoleSerialize;
using PkgCS;
using PkgData;

/// <summary>
/// Makes Character objects from the character table: leaders from the account's roles, and
/// characters for display.
/// </summary>
public class CharacterManager : MonoSingleton<CharacterManager>
{
    /// <summary>The logged-in role's teammates.</summary>
    private ListView<Character> mCharacters = new ListView<Character>();

    /// <summary>
    /// A character of table row id at that level, star, quality, profession stage and awakening;
    /// avtInfo is its look (null: none).
    /// </summary>
    public Character CreateCharacter(uint id, uint level = 1, uint star = 0, ushort quality = 1, AvatarInfo avtInfo = null,
                                     uint phase = 1, uint juexingLevel = 0)
    {
        Character character = new Character();
        character.data = Singleton<CharacterDataManager>.GetInstance().GetCharacterData(id);
        if (character.data != null)
        {
            character.name = StringHelper.BytesToString(character.data.szName);
            character.icon = character.data.PrefabName;
            character.professionData = Singleton<CharacterDataManager>.GetInstance().GetProfession(character.data.bProfession);
        }
        character.Level = level;
        character.Star = star;
        character.Quality = quality;
        character.Phase = (int)phase;
        character.JuexingLevel = juexingLevel;
        character.avtInfo = avtInfo;
        character.originalAvtInfo = avtInfo;
        return character;
    }

    /// <summary>The leader character of one of the account's roles: its ID, name, level and look.</summary>
    public Character CreateLeader(MainRole role)
    {
        Character leader = CreateCharacter(role.CharacterID, role.RoleLevel, 0, 1, role.avtInfo, 1, 0);
        leader.code = role.Code;
        leader.name = role.RoleName;
        return leader;
    }

    /// <summary>The logged-in role's teammates (the list itself).</summary>
    public ListView<Character> GetAllCharacter()
    {
        return mCharacters;
    }

    public void SetCharacterJuexingInfo(Character character, uint juexingLevel, uint blessValue)
    {
        character.JuexingLevel = juexingLevel;
        character.JuexingBless = blessValue;
    }

    /// <summary>
    /// Puts on equipmentList the equipment of the first attribute entry (the character's own),
    /// after emptying it when clear.
    /// </summary>
    public void RefreshEquipmentAndMagicWeapon(Character character, ListView<Equipment> equipmentList, ref RoleAttrInfo[] infos, bool clear)
    {
        if (clear)
        {
            equipmentList.Clear();
        }
        if (infos == null || infos.Length == 0 || infos[0] == null)
        {
            return;
        }
        for (int i = 0; i < infos[0].adwEquipID.Length; i++)
        {
            if (infos[0].adwEquipID[i] != 0)
            {
                equipmentList.Add(new Equipment(infos[0].adwEquipID[i]));
            }
        }
    }

    /// <summary>Gives each teammate the skills the login reply lists for it.</summary>
    public void InitTeammatesSkills(CSPetSkill petSkill)
    {
        for (int i = 0; i < mCharacters.Count; i++)
        {
            mCharacters[i].SkillList = new ListView<Skill>();
        }
        for (int i = 0; i < petSkill.astSkill.Length; i++)
        {
            CSPetSkillInfo info = petSkill.astSkill[i];
            for (int j = 0; j < mCharacters.Count; j++)
            {
                if (info != null && mCharacters[j].code == info.ullPetID)
                {
                    Skill skill = new Skill();
                    skill.id = info.dwSkillID;
                    skill.Data = new SkillConf();
                    skill.Data.dwSkillID = info.dwSkillID;
                    skill.Level = info.dwLevel;
                    mCharacters[j].SkillList.Add(skill);
                }
            }
        }
    }
}
