/// <summary>A role's guild wing as the server last told it.</summary>
public class CharacterFamilyWingInfo
{
    public uint Level;
    /// <summary>Experience gathered toward the next level.</summary>
    public uint Exp;
    public uint Quality;
    /// <summary>Whether the role shows its wing.</summary>
    public bool IsDisp;
    /// <summary>Diamonds the next diamond level-up costs.</summary>
    public uint LevelUpDiamondCost;
    /// <summary>Diamonds still allowed for wings (a VIP right).</summary>
    public uint LevelUpDiamondUseBalance;
}
