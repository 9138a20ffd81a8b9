/*
 * Initialize just reports Error. It skips base.Initialize and CompleteHandler.
 */
using UnityEngine;

public class NewbieGuideShowSkillTipScript : NewbieGuideBaseScript
{
	public NewbieGuideShowSkillTipScript()
	{}
	
	protected override void Initialize()
	{
		Error("NewbieGuideShowSkillTipScript已弃用");
	}
}
