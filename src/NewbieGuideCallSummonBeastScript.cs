/*
 * Completes at once, calling base.Initialize and CompleteHandler before triggering CallSummon on
 * the battle main panel.
 */
using Assets.Scripts.Common;

public class NewbieGuideCallSummonBeastScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		base.Initialize();
		base.CompleteHandler();
		MonoSingleton<UIBattleManager>.GetInstance().mainControl.battleMainPanel.CallSummon();
	}
}
