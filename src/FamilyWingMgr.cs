using Assets.Scripts.Common;

/// <summary>
/// The guild wings of the role. It is made at role login so that it lives from then on; its
/// screens come with the guild wing area.
/// </summary>
public class FamilyWingMgr : MonoSingleton<FamilyWingMgr>
{
}
