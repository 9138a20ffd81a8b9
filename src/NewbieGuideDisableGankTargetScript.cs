/*
 * Step that finds the first enemy whose wID equals Param[0] and sets its selectedEnableOnGank to
 * false, then completes.
 */
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 禁用击杀目标
/// 
/// 0 : 那个虎,
/// </summary>
public class NewbieGuideDisableGankTargetScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        var enemys = MonoSingleton<BattleManager>.GetInstance().Enemys;

        // With a null enemy list, Initialize returns without reporting Error and without
        // completing.
        if (null == enemys)
        {
            return;
        }

        int enemyCount = enemys.Count;
        Actor enemy = null;
        for ( int i = 0; i < enemyCount; i++ )
        {
            if ( enemys[i].CharacterInfo.data.wID == this.currentConf.Param[0])
            {
                enemy = enemys[i];
                break;
            }
        }

        // When no enemy matches, Error is reported and base.Initialize does not run.
        if (null != enemy)
        {
            enemy.selectedEnableOnGank = false;

            base.Initialize();
            CompleteHandler();
        }
        else
        {
            Error("NewbieGuideDisableGankTargetScript初始化失败，找不到角色");
        }
    }
}
