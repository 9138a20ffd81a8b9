/// <summary>The conditions a reminder mark (red dot) can wait on; TipsManager keeps the marks of each.</summary>
public enum TipsConditionType
{
    /// <summary>Something in the character list can be done.</summary>
    EVENT,
    /// <summary>Something on the forge and fusion screens can be done.</summary>
    Fusion_Container,
    /// <summary>A summon beast can be levelled up.</summary>
    SummonBeastUpLevel,
    /// <summary>Something on the summon beast screens can be done.</summary>
    TCT_SUMMONBEAST,
    /// <summary>A summon beast can be strengthened.</summary>
    TCT_SUMMONBEAST_STRENTHEN
}
