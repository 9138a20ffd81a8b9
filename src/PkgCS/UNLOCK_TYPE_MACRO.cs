namespace PkgCS
{
    /// <summary>What unlocks a daily task or an achievement (its ACParam[0] is the value to reach).</summary>
    public enum UNLOCK_TYPE_MACRO
    {
        /// <summary>The leader's level.</summary>
        UE_UNLOCK_LEVEL = 1,
        /// <summary>The leader's profession stage (phase).</summary>
        UE_UNLOCK_PHASE = 2,
        /// <summary>A dungeon passed (ACParam[0] is its id).</summary>
        UE_UNLOCK_DUNGEON = 3
    }
}
