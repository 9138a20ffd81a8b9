using PkgCS;

/// <summary>
/// A teammate on the team map: its character, where it starts (world units) and its latest
/// server position (thousandths), which position updates overwrite until the model is made.
/// </summary>
public class TeamPveInMapMemberInfo
{
    public Character character;
    public FamilyMapMove initPos;
    public ScenePos scenePos;

    public TeamPveInMapMemberInfo(Character character, FamilyMapMove initPos, ScenePos scenePos)
    {
        this.character = character;
        this.initPos = initPos;
        this.scenePos = scenePos;
    }
}
