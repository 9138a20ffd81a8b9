/*
 * Initialize only reports through Error, without calling base.Initialize or CompleteHandler.
 */
using UnityEngine;


public class NewbieGuideShowDailyActivityTipScript : NewbieGuideBaseScript
{
	public NewbieGuideShowDailyActivityTipScript()
	{}

	protected override void Initialize()
	{
		Error("NewbieGuideShowDailyActivityTipScript已弃用");
	}
}
