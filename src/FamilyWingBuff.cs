/// <summary>One property a guild wing adds.</summary>
public class FamilyWingBuff
{
    public BattleEnum.FightProType type;
    /// <summary>The amount; rates are kept in ten-thousandths.</summary>
    public int value;

    public FamilyWingBuff(BattleEnum.FightProType type, int value)
    {
        this.type = type;
        this.value = value;
    }

    /// <summary>The display name of the property.</summary>
    public string name
    {
        get { return Equipment.GetFightProTypeString(type); }
    }

    /// <summary>Whether the value is a rate (shown as a percentage).</summary>
    public bool IsRateType()
    {
        return Character.IsPrecentage(type);
    }
}
