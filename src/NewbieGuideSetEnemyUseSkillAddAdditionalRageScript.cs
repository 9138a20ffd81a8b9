/*
 * Step that sets or clears the extra-rage skill rule on one enemy's AIBehaviors and then
 * completes. The enemy is found by index Param[0] in Enemys.
 */
using Assets.Scripts.Common;

public class NewbieGuideSetEnemyUseSkillAddAdditionalRageScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        Actor actor = GetActor(Actor.EActorType.MONSTER_ACTOR, (int)this.currentConf.Param[0]);

        if (null != actor)
        {
            AIBehaviors ai = actor.AIBehaviors;

            if (null != ai)
            {
                // Param[3] = 0 installs a new UseSkillAdditionalRage with skillID Param[1] and
                // leaderSkillIndex Param[2], replacing any earlier one. Any other value sets the
                // rule to null.
                if (this.currentConf.Param[3] == 0)
                {
                    ai.useSkillAdditionalRage = new AIBehaviors.UseSkillAdditionalRage();
                    ai.useSkillAdditionalRage.skillID = (uint)this.currentConf.Param[1];
                    ai.useSkillAdditionalRage.leaderSkillIndex = (uint)this.currentConf.Param[2];
                }
                else
                {
                    ai.useSkillAdditionalRage = null;
                }
            }

            // This runs even when the enemy has no AIBehaviors. Only a missing enemy leads to
            // Error.
            base.Initialize();
            CompleteHandler();
        }
        else
        {
            Error("NewbieGuideSetEnemyUseSkillAddAdditionalRageScript初始化失败，找不到角色");
        }
    }

    /// <summary>
    /// Returns null for a null list or an index outside 0 to Count-1; for example, index -1 gives
    /// null. Any type other than HERO_ACTOR reads Enemys.
    /// </summary>
    Actor GetActor(Actor.EActorType type, int index)
    {
        ListView<Actor> tl = null;

        if (type == Actor.EActorType.HERO_ACTOR)
        {
            tl = MonoSingleton<BattleManager>.GetInstance().Players;
        }
        else
        {
            tl = MonoSingleton<BattleManager>.GetInstance().Enemys;
        }

        if (null != tl && tl.Count > index && index >= 0)
        {
            return tl[index];
        }
        else
        {
            return null;
        }
    }
}
