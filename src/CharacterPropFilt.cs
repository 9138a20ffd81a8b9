/// <summary>Which parts of a character's property Character.GetShowPropertyString sums.</summary>
public enum CharacterPropFilt
{
    /// <summary>Its own: the character table's base value plus the gain per level.</summary>
    BASE_AND_GROW,
    /// <summary>What its equipment and avatar items add (battle buffs are not counted).</summary>
    BUFF_FALSE
}
