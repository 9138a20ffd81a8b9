/*
 * Plays the cut scene numbered Param[0] and completes the step when the cut-scene control raises
 * CompleteEvent. The handler is subscribed before Play so that a completion raised inside Play
 * still reaches it. CutSceneCompleteHandler unsubscribes via ForceClear before completing, and
 * OnPause stops the playback.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideTriggerCutSceneScript : NewbieGuideBaseScript
{
	public NewbieGuideTriggerCutSceneScript()
	{}
	
	protected override void Initialize()
	{
		MonoSingleton<UINewbieGuideManager>.GetInstance().cutSceneControl.CompleteEvent += CutSceneCompleteHandler;
		MonoSingleton<UINewbieGuideManager>.GetInstance().cutSceneControl.Play(currentConf.Param[0]);
		
		base.Initialize();
	}
	
	private void CutSceneCompleteHandler()
	{
		ForceClear();
		CompleteHandler();
	}
	
	protected override void ForceClear ()
	{
		MonoSingleton<UINewbieGuideManager>.GetInstance().cutSceneControl.CompleteEvent -= CutSceneCompleteHandler;
	}
	
	protected override void OnPause ()
	{
		MonoSingleton<UINewbieGuideManager>.GetInstance().cutSceneControl.Stop();
	}
	
	protected override bool IsDelegateShowBlackBackground()
	{
		return false;
	}
}
