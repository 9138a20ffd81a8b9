/*
 * Step that toggles guide control for every actor in BattleManager.AllActors and then completes at
 * once.
 */
using Assets.Scripts.Common;

public class NewbieGuideDisableAIScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        if (MonoSingleton<BattleManager>.HasInstance())
        {
            var actorList = MonoSingleton<BattleManager>.GetInstance().AllActors;
            if (null != actorList)
            {
                for (int i = 0, icnt = actorList.Count; i < icnt; i++)
                {
                    Actor actor = actorList[i];
                    if (null != actor && null != actor.AIBehaviors)
                    {
                        // Param[0] = 0 gives disableAi true: each actor with AIBehaviors gets
                        // isNewbieGuideControl true, and each monster among them also gets
                        // AutoCastSkill false. Any other value reverses both settings.
                        bool disableAi = this.currentConf.Param[0] == 0 ? true : false;

                        actor.isNewbieGuideControl = disableAi;
                        if (actor.ActorType == Actor.EActorType.MONSTER_ACTOR)
                        {
                            actor.AIBehaviors.AutoCastSkill = !disableAi;
                        }
                    }
                }
            }
        }

        // This and CompleteHandler run even when BattleManager has no instance.
        base.Initialize();

        CompleteHandler();
    }
}
