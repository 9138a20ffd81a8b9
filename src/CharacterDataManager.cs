using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// The character table (Resources/Config/CharacterData.txt), the profession table
/// (Resources/Config/RoleProfession.txt) and the leader level table
/// (Resources/Config/RoleLevelConf.txt), read on first use.
/// </summary>
public class CharacterDataManager : Singleton<CharacterDataManager>
{
    private const string CharacterDataPath = "Config/CharacterData";
    private const string ProfessionPath = "Config/RoleProfession";
    private const string RoleLevelPath = "Config/RoleLevelConf";

    private ListView<CharacterData> mCharacterList = new ListView<CharacterData>();
    private ListView<RoleProfession> mProfessionList = new ListView<RoleProfession>();
    private ListView<RoleLevelConf> mRoleLevelList = new ListView<RoleLevelConf>();

    public override void Init()
    {
        mCharacterList.AddRange(ConfTable.Load<CharacterData>(CharacterDataPath));
        mProfessionList.AddRange(ConfTable.Load<RoleProfession>(ProfessionPath));
        mRoleLevelList.AddRange(ConfTable.Load<RoleLevelConf>(RoleLevelPath));
    }

    /// <summary>The experience that takes a leader of that level to the next; 0 at the last level or past the table.</summary>
    public uint GetLevelUpExp(uint level)
    {
        for (int i = 0; i < mRoleLevelList.Count; i++)
        {
            if (mRoleLevelList[i].wLevel == level)
            {
                return mRoleLevelList[i].dwExp;
            }
        }
        return 0u;
    }

    /// <summary>The row of the character, or null.</summary>
    public CharacterData GetCharacterData(uint id)
    {
        for (int i = 0; i < mCharacterList.Count; i++)
        {
            if (mCharacterList[i].wID == id)
            {
                return mCharacterList[i];
            }
        }
        return null;
    }

    /// <summary>The professions a new role can take, in table order.</summary>
    public ListView<RoleProfession> GetProfessionList()
    {
        return mProfessionList;
    }

    /// <summary>The profession of that number (CharacterData.bProfession), or null.</summary>
    public RoleProfession GetProfession(byte profession)
    {
        for (int i = 0; i < mProfessionList.Count; i++)
        {
            if (mProfessionList[i].bProfession == profession)
            {
                return mProfessionList[i];
            }
        }
        return null;
    }
}
