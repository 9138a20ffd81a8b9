using System;

/// <summary>A point on a map's ground in whole units (x and z).</summary>
public struct Vector2D
{
    public int x;
    public int z;

    public Vector2D(int x, int z)
    {
        this.x = x;
        this.z = z;
    }

    /// <summary>The distance to another point, in whole units (rounded down).</summary>
    public ulong Dist(Vector2D other)
    {
        long dx = (long)x - other.x;
        long dz = (long)z - other.z;
        return (ulong)Math.Sqrt((double)(dx * dx + dz * dz));
    }
}
