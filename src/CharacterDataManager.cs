using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// The character table (Resources/Config/CharacterData.txt) and the profession table
/// (Resources/Config/RoleProfession.txt), read on first use.
/// </summary>
public class CharacterDataManager : Singleton<CharacterDataManager>
{
    private const string CharacterDataPath = "Config/CharacterData";
    private const string ProfessionPath = "Config/RoleProfession";

    private ListView<CharacterData> mCharacterList = new ListView<CharacterData>();
    private ListView<RoleProfession> mProfessionList = new ListView<RoleProfession>();

    public override void Init()
    {
        mCharacterList.AddRange(ConfTable.Load<CharacterData>(CharacterDataPath));
        mProfessionList.AddRange(ConfTable.Load<RoleProfession>(ProfessionPath));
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
