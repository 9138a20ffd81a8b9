namespace PkgCS
{
    /// <summary>
    /// Result codes of the summon beast replies (iResult). 10900 is the code every screen reads as
    /// "not while in a dungeon"; the other numbers are this client's own.
    /// </summary>
    public enum ErrorCode
    {
        ERR_SUCCESS = 0,
        /// <summary>The player is in a dungeon.</summary>
        ERR_DENY_CHANGE_IN_COPYMAP = 10900,
        /// <summary>Raising summon beasts is not open yet.</summary>
        ERR_DENY_CHANGE_SUMMON_BEAST = 10901,
        /// <summary>The summon beast is at its top level.</summary>
        ERR_SUMMON_BEAST_LEVEL_MAX = 10902,
        /// <summary>The summon beast screens are locked for the player.</summary>
        ERR_DENY_SUMMONBEAT_OPERATE = 10903,
        /// <summary>A summon beast may not pass twice the role's level.</summary>
        ERR_SUMMON_BEAST_LEVEL_DOUBLE = 10904
    }
}
