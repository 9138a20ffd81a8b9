/// <summary>The arenas the role can fight in; each has its own ArenaMgrBase.</summary>
public enum ArenaType
{
    PvpNormal,
    /// <summary>The wheel arena, with a challenge count of its own.</summary>
    PvpWheel
}
