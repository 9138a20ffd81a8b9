/// <summary>
/// The battle simulator panel of the launch screen (UIPrefabs/LaunchScene/BattleSimulatorPanel).
/// </summary>
public class UIBattleSimulator : UIBaseControl
{
}
