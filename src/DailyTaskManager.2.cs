using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The part of DailyTaskManager that opens hall screens.
/// </summary>
public partial class DailyTaskManager
{
    /// <summary>
    /// Opens the hall screen where the player works on the task: the dungeon screen for dungeon,
    /// tower, arena and exploration tasks, the smithy for equipment tasks, the heroes (deploy)
    /// screen for hero and skill tasks. Other tasks have no screen to go to.
    /// </summary>
    public void JumpToFinishTask(ulong id)
    {
        DailyTaskItem item = GetBaseTaskItem(id) as DailyTaskItem;
        if (item == null)
        {
            return;
        }
        switch (item.completeCondition)
        {
            case TASK_CONDITION_MACRO.TCM_CHAPTER:
            case TASK_CONDITION_MACRO.TCM_MAIN_CHAPTER_FIRST_PASS:
            case TASK_CONDITION_MACRO.TCM_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_DUNGEON_FIRST_PASS_COUNT:
            case TASK_CONDITION_MACRO.TCM_CHAPTER_AND_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_GOLD_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_TOPOFTOWER:
            case TASK_CONDITION_MACRO.TCM_COMPLETE_COUNT_CHAPTER:
            case TASK_CONDITION_MACRO.TCM_COMPLETE_COUNT_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_COMPLETE_COUNT_MANY_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_ARENA:
            case TASK_CONDITION_MACRO.TCM_EXPLORATION:
                MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.BattleHall);
                break;
            case TASK_CONDITION_MACRO.TCM_EQUIP_STRENGTHEN:
            case TASK_CONDITION_MACRO.TCM_EQUIP_ADVANCE:
                MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Smithy);
                break;
            case TASK_CONDITION_MACRO.TCM_PROPERTY:
            case TASK_CONDITION_MACRO.TCM_EVOLUTION:
            case TASK_CONDITION_MACRO.TCM_ADVANCE:
            case TASK_CONDITION_MACRO.TCM_PET_STRENGTHEN:
            case TASK_CONDITION_MACRO.TCM_PET_STRENGTHEN_ANY_LEVEL:
            case TASK_CONDITION_MACRO.TCM_PET_JINJIE:
            case TASK_CONDITION_MACRO.TCM_CHARACTER_ORDER:
            case TASK_CONDITION_MACRO.TCM_SKILL_UPGRADE:
                MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Deploy);
                break;
        }
    }
}
