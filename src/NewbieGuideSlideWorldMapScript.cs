/*
 * Runs a guided swipe on the world map and completes the step half a second after the swipe
 * control signals completion. Initialize passes Param[0] and Param[1] to StartSlide, enables the
 * control, and subscribes SlideCompleteHandler. That handler sets isComplete and, via ForceClear,
 * completes, unsubscribes and disables the control, leaving Update to count down DELAY_TIME.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideSlideWorldMapScript : NewbieGuideBaseScript
{
	private const float DELAY_TIME = 0.5f;
	
	private uint slideCount = 0;
	private float mCurrentTime = 0;
	private bool isComplete = false;
	
	public NewbieGuideSlideWorldMapScript()
	{}
	
	protected override void Initialize()
	{
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideWorldMapControl.StartSlide(currentConf.Param[0] , currentConf.Param[1]);
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideWorldMapControl.controlEnabled = true;
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideWorldMapControl.CompleteEvent += SlideCompleteHandler;
		
		base.Initialize();
	}
	
	protected override void Update()
	{
		if(isComplete)
		{
			mCurrentTime += Time.deltaTime;
			
			// The check is strictly greater than DELAY_TIME, so the step ends on the first frame
			// past 0.5 s of summed deltaTime.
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
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideWorldMapControl.Complete();
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideWorldMapControl.CompleteEvent -= SlideCompleteHandler;
		MonoSingleton<UINewbieGuideManager>.GetInstance().slideWorldMapControl.controlEnabled = false;
	}
	
	protected override bool IsDelegateShowBlackBackground()
	{
		return false;
	}
}
