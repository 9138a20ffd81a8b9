using Assets.Scripts.Common;
using PkgData;

/// <summary>The hero combine table (Resources/Config/TeammateCombineData): which hero a fragment item makes.</summary>
public class TeammateCombineDataManager : Singleton<TeammateCombineDataManager>
{
    private const string TablePath = "Config/TeammateCombineData";

    private ListView<TeammateCombineData> mRows = new ListView<TeammateCombineData>();

    public override void Init()
    {
        mRows.AddRange(ConfTable.Load<TeammateCombineData>(TablePath));
    }

    /// <summary>The character row of the hero that fragment item makes, or null.</summary>
    public CharacterData GetPetInfobyPieceID(int pieceId)
    {
        for (int i = 0; i < mRows.Count; i++)
        {
            if (mRows[i].wPieceID == (uint)pieceId)
            {
                return Singleton<CharacterDataManager>.GetInstance().GetCharacterData(mRows[i].wCharacterID);
            }
        }
        return null;
    }
}
