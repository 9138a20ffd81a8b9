/// <summary>A count the role spends and gets back over time (hearts, dungeon tickets).</summary>
public class RecoverableValue
{
    public int CurValue;
}
