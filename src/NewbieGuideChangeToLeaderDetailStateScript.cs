/*
 * Puts the hall leader info tab into Detail view and completes at once, without a click.
 */
using Assets.Scripts.Common;

public class NewbieGuideChangeToLeaderDetailStateScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		// ChangeViewType is called only when another view is showing.
		if (MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.currentViewType != UILeaderInfoTabControl.ViewType.Detail)
		{
			MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.ChangeViewType(UILeaderInfoTabControl.ViewType.Detail);
		}
		base.Initialize();
		base.CompleteHandler();
	}
}
