namespace PkgCS
{
    /// <summary>
    /// The activities, battles and hall functions the server can keep closed (Boot.IsServerUnlock).
    /// </summary>
    public enum ActivityBattleID
    {
        ACTIVITY_BATTLE_ID_INVALID = 0,
        /// <summary>The daily points (liveness) awards.</summary>
        ACTIVITY_BATTLE_ID_LIVENESS = 1,
        /// <summary>The month card.</summary>
        ACT_MONTH_CARD = 2,
        /// <summary>The mail box.</summary>
        BATTLE_ID_EMAIL = 3,
        /// <summary>The deploy (formation) upgrade.</summary>
        BAT_DUNGEON_TEAM_UPGRADE = 4,
        /// <summary>The awakening upgrade in the hall.</summary>
        HALL_JUEXINGUPGRADE = 5
    }
}
