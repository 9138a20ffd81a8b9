/*
 * Enables clicks on the summon beast control in the battle UI when Param[0] is 0 and disables them
 * for any other value, then completes the step at once.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideSwitchSummonBeastScript : NewbieGuideBaseScript
{
	public NewbieGuideSwitchSummonBeastScript()
	{}
	
	protected override void Initialize()
	{
        MonoSingleton<UIBattleManager>.GetInstance().mainControl.SwitchSummonBeastClickEnable(currentConf.Param[0] == 0 ? true : false);
		
		base.Initialize();
		CompleteHandler();
	}
}
