using Assets.Scripts.Common;
using MainRoleSerialize;
using PkgData;

/// <summary>
/// Makes Character objects from the character table: leaders from the account's roles, and
/// characters for display.
/// </summary>
public class CharacterManager : MonoSingleton<CharacterManager>
{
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
}
