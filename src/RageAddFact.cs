/// <summary>What adds rage in a fight (the index of UFEConfig.RageOptions.addRage).</summary>
public enum RageAddFact
{
    /// <summary>The fight begins.</summary>
    Begin,
    /// <summary>Damage is taken.</summary>
    Endure,
}
