/*
 * Step that sets a minimum HP fraction on one enemy and completes.
 */
using Assets.Scripts.Common;

public class NewbieGuideSetEnemyHpMinLimitScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // Param[0] is an index into Enemys. An out-of-range index returns null, which leads to
        // Error.
        Actor actor = GetActor(Actor.EActorType.MONSTER_ACTOR, (int)this.currentConf.Param[0]);

        if (null != actor)
        {
            // Param[1] is a percentage; for example, 30 becomes 0.3.
            actor.minHPLimitPercentage = (float)this.currentConf.Param[1] / (float)100;

            base.Initialize();
            CompleteHandler();
        }
        else
        {
            Error("NewbieGuideSetEnemyHpMinLimitScript初始化失败，找不到角色");
        }
    }

    /// <summary>
    /// Returns null for a null list or an index outside 0 to Count-1; any type other than
    /// HERO_ACTOR reads Enemys.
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
