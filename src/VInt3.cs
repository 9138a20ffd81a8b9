using UnityEngine;

/// <summary>
/// A fixed-point position or step in thousandths of a world unit, so that moves add up exactly.
/// </summary>
public struct VInt3
{
    public int x;
    public int y;
    public int z;

    public VInt3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public VInt3(Vector3 v)
    {
        x = Mathf.RoundToInt(v.x * 1000f);
        y = Mathf.RoundToInt(v.y * 1000f);
        z = Mathf.RoundToInt(v.z * 1000f);
    }

    public static VInt3 operator +(VInt3 a, VInt3 b)
    {
        return new VInt3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static implicit operator Vector3(VInt3 v)
    {
        return new Vector3(v.x * 0.001f, v.y * 0.001f, v.z * 0.001f);
    }
}
