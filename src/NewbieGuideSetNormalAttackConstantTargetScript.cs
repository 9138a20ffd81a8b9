/*
 * Gives one actor a fixed normal-attack target and then completes the step at once. Param[0] picks
 * the roles: 0 means player Param[1] attacks enemy Param[2], and any other value makes enemy
 * Param[1] attack player Param[2]. Without a BattleManager instance, or when either lookup fails,
 * both actors stay null and Error is called.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideSetNormalAttackConstantTargetScript : NewbieGuideBaseScript
{
	public NewbieGuideSetNormalAttackConstantTargetScript()
	{}
	
	protected override void Initialize()
	{
		Actor tmpAttacker = null;
		Actor tmpConstantTarget = null;

		if(MonoSingleton<BattleManager>.HasInstance())
		{
            // For example, Param = {1, 0, 2} makes enemy 0 the attacker and player 2 its constant
            // target.
            if (currentConf.Param[0] == 0)
            {
                tmpAttacker = GetActor(Actor.EActorType.HERO_ACTOR, currentConf.Param[1]);
                tmpConstantTarget = GetActor(Actor.EActorType.MONSTER_ACTOR, currentConf.Param[2]);
            }
            else
            {
                tmpAttacker = GetActor(Actor.EActorType.MONSTER_ACTOR, currentConf.Param[1]);
                tmpConstantTarget = GetActor(Actor.EActorType.HERO_ACTOR, currentConf.Param[2]);
            }
		}
		
		if(null != tmpAttacker && null != tmpConstantTarget)
		{
			tmpAttacker.constantTarget = tmpConstantTarget;
			
			base.Initialize();
			CompleteHandler();
		}
		else
		{
			Error("NewbieGuideSetNormalAttackConstantTargetScript找不到actor");
		}
	}
	
	/// <summary>
	/// Players is used for HERO_ACTOR and Enemys for anything else. A null list or an out-of-range
	/// index gives null.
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
