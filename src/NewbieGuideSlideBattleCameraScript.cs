/*
 * Runs a guided camera swipe in battle and finishes half a second after the swipe control reports
 * completion. Initialize starts the control with Param[0] and Param[1], enables it, and subscribes
 * SlideCompleteHandler. That handler sets isComplete, and through ForceClear it completes,
 * unsubscribes and disables the control. Update then sums deltaTime past DELAY_TIME.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideSlideBattleCameraScript : NewbieGuideBaseScript
{
	private const float DELAY_TIME = 0.5f;
	
	private uint slideCount = 0;
	private float mCurrentTime = 0;
	private bool isComplete = false;
	
	public NewbieGuideSlideBattleCameraScript()
	{}
	
	protected override void Initialize()
	{
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideBattleCameraControl.StartSlide(currentConf.Param[0] , currentConf.Param[1]);
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideBattleCameraControl.controlEnabled = true;
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideBattleCameraControl.CompleteEvent += SlideCompleteHandler;
		
		base.Initialize();
	}
	
	protected override void Update()
	{
		if(isComplete)
		{
			mCurrentTime += Time.deltaTime;

			// The comparison is strictly greater, so completion lands on the first frame after
			// more than 0.5 s has built up.
			if(mCurrentTime > DELAY_TIME)
			{
				CompleteHandler();
			}
		}
	}
	
	private void SlideCompleteHandler()
	{
		isComplete = true;

		ForceClear();
	}
	
	protected override void ForceClear ()
	{
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideBattleCameraControl.Complete();
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideBattleCameraControl.CompleteEvent -= SlideCompleteHandler;
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideBattleCameraControl.controlEnabled = false;
	}
	
	protected override bool IsDelegateShowBlackBackground()
	{
		return false;
	}
}
