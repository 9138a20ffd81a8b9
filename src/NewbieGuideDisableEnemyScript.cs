/*
 * Step that adds one skill ID to the disable list of a pre-created enemy's AIBehaviors and then
 * completes. Param[0] and Param[1] are passed to DungeonMgr.GetPreCreateEnenmy to find the enemy,
 * and Param[2] is the skill ID.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 主要用来禁用引导中使用的怪物技能触发
/// 
/// 0 : 法师里面只有一个怪，法师PVE_ShangGu_FaShi_EnemySpawner_2_24
/// 1 : 法师里面只有一个怪，动物PVE_ShangGu_FaShi_EnemySpawner_2_2
/// 2 : 森林里面有五条蛇，PVE_ShangGu_MuGong_EnemySpawner_2_5  第3条触发怪PVE_ShangGu_MuGong_EnemySpawner_2_3
/// 3 : 炎龙自己发动技能
/// 4 : 破石刚的第一只EnemySpawner_3_4 第5只EnemySpawner_3_5   
/// 5 : 破石刚的第一只EnemySpawner_ 5 EnemySpawner_6
/// </summary>
public class NewbieGuideDisableEnemyScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<DungeonMgr>.GetInstance().GetPreCreateEnenmy((int)this.currentConf.Param[0], (int)this.currentConf.Param[1]);

        if (null != go)
        {
            AIBehaviors behavior = go.GetComponent<AIBehaviors>();
            if (null != behavior)
            {
                // The list is created the first time it is needed. Adding the same ID twice stores
                // two entries, and the matching List.Remove in the restore step deletes only one
                // of them.
                if (null == behavior.disableSkillID)
                {
                    behavior.disableSkillID = new List<uint>();
                }

                behavior.disableSkillID.Add((uint)this.currentConf.Param[2]);
            }

            // If the enemy has no AIBehaviors, the step still completes.
            base.Initialize();
            CompleteHandler();
        }
        else
        {
            Error("NewbieGuideTriggerEnemySkillScript初始化失败，找不到角色");
        }
    }
}
