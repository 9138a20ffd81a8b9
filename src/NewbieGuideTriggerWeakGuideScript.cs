/*
 * Asks NewbieGuideManager to trigger the weak guide numbered Param[0], passing true only when
 * Param[1] is 1, then completes the step immediately.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideTriggerWeakGuideScript : NewbieGuideBaseScript
{
	public NewbieGuideTriggerWeakGuideScript()
	{}

	protected override void Initialize()
	{
		MonoSingleton<NewbieGuideManager>.GetInstance().TriggerWeakNewbieGuide((uint)currentConf.Param[0] ,currentConf.Param[1] == 1 ? true : false);
		
		base.Initialize();
		CompleteHandler();
	}
}
