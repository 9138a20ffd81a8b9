/*
 * Step that removes one skill ID from a pre-created enemy's disable list, reversing the enemy
 * skill disable step with the same Param[0] to Param[2]. It then completes.
 */
using Assets.Scripts.Common;

/// <summary>
/// 恢复
/// </summary>
public class NewbieGuideRemoveDisableEnemySkillScript : NewbieGuideBaseScript 
{
    protected override void Initialize()
    {
        UnityEngine.GameObject go = MonoSingleton<DungeonMgr>.GetInstance().GetPreCreateEnenmy((int)this.currentConf.Param[0], (int)this.currentConf.Param[1]);

        if (null != go)
        {
            AIBehaviors behavior = go.GetComponent<AIBehaviors>();
            if (null != behavior)
            {
                // A null list is skipped. List.Remove deletes only the first matching entry, so an
                // ID added twice stays disabled once.
                if (null != behavior.disableSkillID)
                {
                    behavior.disableSkillID.Remove((uint)this.currentConf.Param[2]);
                }
            }

            base.Initialize();
            CompleteHandler();
        }
        else
        {
            Error("NewbieGuideTriggerEnemySkillScript初始化失败，找不到角色");
        }
    }
}
