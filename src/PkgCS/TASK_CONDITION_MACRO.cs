/*
 * Lists the completion conditions a task can count, one enum value per kind of progress, numbered
 * upward from 1.
 */
namespace PkgCS
{
    /// <summary>What a task counts (its completion condition).</summary>
    public enum TASK_CONDITION_MACRO
    {
        TCM_CHAPTER = 1,
        /// <summary>
        /// Members after TCM_CHAPTER take no explicit value, so each is one more than the member
        /// before it: this is 2 and TASK_BUY_HEART is 26, and inserting a member renumbers every
        /// later one.
        /// </summary>
        TCM_MAIN_CHAPTER_FIRST_PASS,
        TCM_DUNGEON,
        TCM_DUNGEON_FIRST_PASS_COUNT,
        TCM_PROPERTY,
        TCM_EVOLUTION,
        TCM_ADVANCE,
        TCM_PET_STRENGTHEN,
        TCM_PET_STRENGTHEN_ANY_LEVEL,
        TCM_PET_JINJIE,
        TCM_CHARACTER_ORDER,
        TCM_CHAPTER_AND_DUNGEON,
        TCM_GOLD_DUNGEON,
        TCM_TOPOFTOWER,
        TCM_COMPLETE_COUNT_CHAPTER,
        TCM_COMPLETE_COUNT_DUNGEON,
        TCM_COMPLETE_COUNT_MANY_DUNGEON,
        /// <summary>Strengthen (upgrade) an equipment.</summary>
        TCM_EQUIP_STRENGTHEN,
        TCM_EQUIP_ADVANCE,
        TCM_SKILL_UPGRADE,
        TCM_ARENA,
        TCM_EXPLORATION,
        TCM_SUMMONBEAST_UPGRADE_TIMES,
        TASK_CONDITION_WINGS_LEVEL,
        TASK_BUY_GOLD,
        TASK_BUY_HEART
    }
}
