/*
 * Shows the hall slide guide when the hall is on its Default view, then completes at once. In any
 * other view, or without a UIHallManager, it still completes but shows nothing.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideShowHallArrowScript : NewbieGuideBaseScript
{
	public NewbieGuideShowHallArrowScript()
	{}

	protected override void Initialize()
	{
        if (MonoSingleton<UIHallManager>.HasInstance() && MonoSingleton<UIHallManager>.GetInstance().currentViewType == UIHallManager.ViewType.Default)
		{
            MonoSingleton<UIHallManager>.GetInstance().mainControl.ShowSlideGuide(true);
		}
		
		base.Initialize();
		CompleteHandler();
	}
}
