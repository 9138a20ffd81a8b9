using Assets.Scripts.Common;

namespace WorldBoss
{
    /// <summary>
    /// The world boss hall's shared state. The guide hides the other players for the player's first
    /// world boss fight and shows them again on the way back to the world boss hall.
    /// </summary>
    public class WorldBossManager : MonoSingleton<WorldBossManager>
    {
        /// <summary>The other players in the world boss hall are shown.</summary>
        public bool showOthersFlag = true;

        /// <summary>
        /// Starts the player's first (guided) world boss fight: the world boss dungeon the role is
        /// in is fought as the newbie fight (the newbie costs apply, see BattleState). No table names
        /// a dungeon of its own for it.
        /// </summary>
        public void StartNewbieDungeon()
        {
            DungeonMgr dungeonMgr = MonoSingleton<DungeonMgr>.GetInstance();
            dungeonMgr.EnterDungeon(dungeonMgr.enterDungeonID, DungeonEnterType.NewbieFighting);
        }
    }
}
