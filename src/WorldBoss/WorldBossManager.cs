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
    }
}
