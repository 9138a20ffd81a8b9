/*
 * Initialize does nothing but call Error. It neither initializes the base class nor completes the
 * step.
 */
using UnityEngine;

public class NewbieGuideShowLeaderAdvanceTipScript : NewbieGuideBaseScript
{
	public NewbieGuideShowLeaderAdvanceTipScript()
	{}
	
	protected override void Initialize()
	{
		Error("NewbieGuideShowLeaderAdvanceTipScript已弃用");
	}
}
