using Assets.Scripts.Common;

/// <summary>
/// The battle screen's UI root: loads and switches the battle controls.
/// </summary>
public class UIBattleManager : UIManager<UIBattleManager>
{
}
