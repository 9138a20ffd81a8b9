using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>One daily task of the role: its table row, what it counts, and whether it is unlocked.</summary>
public class DailyTaskItem : BaseTaskItem
{
    public DailyTaskConf data;
    public TASK_CONDITION_MACRO completeCondition;

    /// <summary>
    /// Whether the leader meets the unlock condition (level or profession stage of at least
    /// ACParam[0], or the dungeon ACParam[0] passed, i.e. holding a star); no condition: unlocked.
    /// </summary>
    public bool isUnlock
    {
        get
        {
            if (data == null || data.ACParam.Length == 0)
            {
                return true;
            }
            Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            switch (triggerCondition)
            {
                case UNLOCK_TYPE_MACRO.UE_UNLOCK_LEVEL:
                    return leader != null && leader.Level >= data.ACParam[0];
                case UNLOCK_TYPE_MACRO.UE_UNLOCK_PHASE:
                    return leader != null && leader.Phase >= data.ACParam[0];
                case UNLOCK_TYPE_MACRO.UE_UNLOCK_DUNGEON:
                    return DungeonSerialize.GetSerialize().GetDungeonStar((ushort)data.ACParam[0]) > 0;
                default:
                    return true;
            }
        }
    }
}
