/// <summary>
/// A fixed-point length in thousandths of a world unit, as the pathfinding reports heights.
/// </summary>
public struct VInt
{
    public int i;

    public VInt(int value)
    {
        i = value;
    }

    public static implicit operator float(VInt v)
    {
        return v.i * 0.001f;
    }
}
