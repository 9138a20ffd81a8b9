/*
 * Makes one monster's AI cast a configured skill after a configured number of attacks, then
 * finishes the guide step at once. Initialize looks up enemy Param[0] with GetActor and gives its
 * AIBehaviors a fresh WaitUseSkill holding the count from Param[1] and the skill from Param[2]. If
 * no actor is found, it calls Error instead.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideSetEnemyUseSkillAfterNomalAttackScript : NewbieGuideBaseScript
{	
	public NewbieGuideSetEnemyUseSkillAfterNomalAttackScript()
	{}

	protected override void Initialize()
	{
		Actor tmpActor = GetActor(Actor.EActorType.MONSTER_ACTOR , currentConf.Param[0]);

		if(null != tmpActor)
		{
			AIBehaviors tmpAI = tmpActor.AIBehaviors;

			if(null != tmpAI)
			{
				tmpAI.waitUseSkillData = new AIBehaviors.WaitUseSkill();
				tmpAI.waitUseSkillData.atkCount = currentConf.Param[1];
				tmpAI.waitUseSkillData.skillID = currentConf.Param[2];
			}

			// The step completes even when the actor has no AIBehaviors, and in that case no skill
			// data is written.
			base.Initialize();
			CompleteHandler();
		}
		else
		{
			Error("NewbieGuideSetEnemyUseSkillAfterNomalAttackScript初始化失败，找不到角色");
		}
	}

	/// <summary>
	/// HERO_ACTOR reads Players and every other type reads Enemys. A null list or an index outside
	/// 0..Count-1 returns null.
	/// </summary>
	private Actor GetActor(Actor.EActorType type , int index)
	{
		ListView<Actor> tmpActorList = null;

		if(type == Actor.EActorType.HERO_ACTOR)
		{
			tmpActorList = MonoSingleton<BattleManager>.GetInstance().Players;
		}
		else
		{
			tmpActorList = MonoSingleton<BattleManager>.GetInstance().Enemys;
		}

		if(null != tmpActorList && tmpActorList.Count > index && index >= 0)
		{
			return tmpActorList[index];
		}

		return null;
	}
}
