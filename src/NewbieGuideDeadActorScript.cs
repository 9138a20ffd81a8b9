/*
 * Step that kills one battle actor at once and then completes immediately. It searches the enemy
 * or player list for the first actor whose CharacterInfo.data.wID equals Param[1]. The side comes
 * from Param[0]: 0 searches Enemys and 1 searches Players.
 */
using Assets.Scripts.Common;

/// <summary>
/// 强行杀死目标角色
/// </summary>
public class NewbieGuideDeadActorScript : NewbieGuideBaseScript 
{
    protected override void Initialize()
    {
        Actor actor = null;
        // For any Param[0] other than 0 or 1, no list is searched, actor stays null, and the step
        // still completes without killing anything.
        if (this.currentConf.Param[0] == 0)
        {
            for (int i = 0; i < MonoSingleton<BattleManager>.GetInstance().Enemys.Count; i++)
            {
                if (MonoSingleton<BattleManager>.GetInstance().Enemys[i].CharacterInfo.data.wID == (uint)this.currentConf.Param[1])
                {
                    actor = MonoSingleton<BattleManager>.GetInstance().Enemys[i];
                    break;
                }
            }
        }
        //默认自己人
        else if (this.currentConf.Param[0] == 1)
        {
            for (int i = 0; i < MonoSingleton<BattleManager>.GetInstance().Players.Count; i++)
            {
                if (MonoSingleton<BattleManager>.GetInstance().Players[i].CharacterInfo.data.wID == (uint)this.currentConf.Param[1])
                {
                    actor = MonoSingleton<BattleManager>.GetInstance().Players[i];
                    break;
                }
            }
        }

        // The HP check means an actor already at zero HP does not have DeadNow called again.
        if (null != actor && actor.HP != 0)
        {
            actor.DeadNow();
        }
        
        base.Initialize();

        CompleteHandler();
    }
}
