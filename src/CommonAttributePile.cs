using System.Collections.Generic;
using PkgCS;

/// <summary>A role's attributes by attribute id (RoleAttr), 32-bit and 64-bit values apart.</summary>
public class CommonAttributePile
{
    private Dictionary<byte, uint> mAttrs = new Dictionary<byte, uint>();
    private Dictionary<byte, ulong> mAttrs64 = new Dictionary<byte, ulong>();

    /// <summary>
    /// A pile for the server's attribute pile. Its entries (RoleAttrInfo) carry no attribute the
    /// client reads yet, so the pile starts empty and callers add what they know.
    /// </summary>
    public static CommonAttributePile Transform(RoleAttrPile pile)
    {
        if (null == pile)
        {
            return null;
        }
        return new CommonAttributePile();
    }

    public void AddAttr(byte id, uint value)
    {
        mAttrs[id] = value;
    }

    public void AddAttr64(byte id, ulong value)
    {
        mAttrs64[id] = value;
    }

    /// <summary>The value, or 0 when the pile does not hold the attribute.</summary>
    public uint GetAttr(byte id)
    {
        uint value;
        mAttrs.TryGetValue(id, out value);
        return value;
    }

    public ulong GetAttr64(byte id)
    {
        ulong value;
        mAttrs64.TryGetValue(id, out value);
        return value;
    }
}
