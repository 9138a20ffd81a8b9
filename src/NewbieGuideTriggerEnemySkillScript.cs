/*
 * Makes a pre-created enemy, found in DungeonMgr by Param[0] and Param[1], cast skill Param[2]
 * through its AIBehaviors component, then completes at once. If no such object exists, it calls
 * Error instead.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideTriggerEnemySkillScript : NewbieGuideBaseScript
{
	public NewbieGuideTriggerEnemySkillScript()
	{}

	protected override void Initialize()
	{
		GameObject enemyObj = MonoSingleton<DungeonMgr>.GetInstance().GetPreCreateEnenmy(currentConf.Param[0] , currentConf.Param[1]);
		
		if(null != enemyObj)
		{
			enemyObj.GetComponent<AIBehaviors>().UseSkill(currentConf.Param[2]);

			base.Initialize();
			CompleteHandler();
		}
		else
		{
			Error("NewbieGuideTriggerEnemySkillScript初始化失败，找不到角色");
		}
	}
	
	protected override bool IsDelegateShowBlackBackground()
	{
		return false;
	}
}
