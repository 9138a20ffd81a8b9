/*
 * Initialize only calls Error. It never calls base.Initialize or CompleteHandler.
 */
using UnityEngine;


public class NewbieGuideShowAreaDungeonTipScript : NewbieGuideBaseScript
{
	public NewbieGuideShowAreaDungeonTipScript()
	{}
	
	protected override void Initialize()
	{
		Error("NewbieGuideShowAreaDungeonTipScript已弃用");
	}
}
