/*
 * Forces any running gank action in battle to stop, then completes the step straight away.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideStopGankScript : NewbieGuideBaseScript
{
	public NewbieGuideStopGankScript()
	{}
	
	protected override void Initialize()
	{
		MonoSingleton<BattleGankManager>.GetInstance().ForcesStopGankAction();
		
		base.Initialize();
		CompleteHandler();
	}
}
