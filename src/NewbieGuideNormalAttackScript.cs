/*
 * Guide step that makes one battle actor attack another. It picks the attacker and target by list
 * index, clears the attacker's guide control, and sets its nextTarget. The step completes only
 * when the attacker's ReturnState raises CompleteEvent; at that point ForceClear restores the
 * saved control flag and unhooks the handler.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideNormalAttackScript : NewbieGuideBaseScript
{
    /// <summary>
    /// source is kept after Initialize so that ForceClear can reach the same actor again.
    /// </summary>
    Actor source;
    /// <summary>
    /// Holds the attacker's isNewbieGuideControl value from before the attack; ForceClear writes it
    /// back.
    /// </summary>
    bool mOriginalState;

    protected override void Initialize()
    {
        Actor target = null;
        if (MonoSingleton<BattleManager>.HasInstance())
        {
            // Param[0] = 0 makes hero Param[1] attack monster Param[2]; any other value swaps the
            // roles. Indexes refer to Players and Enemys respectively.
            if (this.currentConf.Param[0] == 0)
            {
                source = GetActor(Actor.EActorType.HERO_ACTOR, (int)this.currentConf.Param[1]);
                target = GetActor(Actor.EActorType.MONSTER_ACTOR, (int)this.currentConf.Param[2]);
            }
            else
            {
                source = GetActor(Actor.EActorType.MONSTER_ACTOR, (int)this.currentConf.Param[1]);
                target = GetActor(Actor.EActorType.HERO_ACTOR, (int)this.currentConf.Param[2]);
            }
        }

        if (null != source && null != target && null != source.AIBehaviors)
        {
            // If the attacker has no ReturnState, no handler is hooked, so nothing in this script
            // calls CompleteHandler.
            ReturnState rs = source.AIBehaviors.GetState<ReturnState>();
            if (null != rs)
            {
                rs.CompleteEvent += AttackCompleteHandler;
            }

            mOriginalState = source.isNewbieGuideControl;

            // Setting isNewbieGuideControl to false lets the attacker act on nextTarget.
            source.isNewbieGuideControl = false;
            source.nextTarget = target;

            base.Initialize();
        }
        else
        {
            Error("NewbieGuideNormalAttackScript找不到actor");
        }
    }

    protected override void ForceClear()
    {
        if (null != source && null != source.AIBehaviors)
        {
            source.isNewbieGuideControl = mOriginalState;

            ReturnState rs = source.AIBehaviors.GetState<ReturnState>();
            if (null != rs)
            {
                rs.CompleteEvent -= AttackCompleteHandler;
            }
        }
    }


    /// <summary>
    /// ForceClear runs before CompleteHandler, so the handler is unhooked and the control flag is
    /// restored before completion.
    /// </summary>
    void AttackCompleteHandler()
    {
        ForceClear();
        CompleteHandler();
    }

    /// <summary>
    /// Returns the actor at index from Players for HERO_ACTOR, or from Enemys for any other type.
    /// Returns null for a null list or an index outside 0 to Count-1; for example, index 3 in a
    /// list of 3 gives null.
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
