using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// Keeps one arena manager per arena type, made on first use, and which arena the role has open.
/// </summary>
public class ArenaMgrHolder : Singleton<ArenaMgrHolder>
{
    private Dictionary<ArenaType, ArenaMgrBase> mInsts = new Dictionary<ArenaType, ArenaMgrBase>();

    /// <summary>The arena the role has open (the normal arena until another is opened).</summary>
    public ArenaType curType = ArenaType.PvpNormal;

    public ArenaMgrBase GetInst(ArenaType type)
    {
        ArenaMgrBase inst;
        if (!mInsts.TryGetValue(type, out inst))
        {
            inst = new ArenaMgrBase(type);
            mInsts[type] = inst;
        }
        return inst;
    }

    public ArenaMgrBase GetCurInst()
    {
        return GetInst(curType);
    }

    /// <summary>The normal arena's manager.</summary>
    public ArenaMgrBase GetArenaMgr()
    {
        return GetInst(ArenaType.PvpNormal);
    }

    /// <summary>The wheel arena's manager.</summary>
    public ArenaMgrBase GetWheelArenaMgr()
    {
        return GetInst(ArenaType.PvpWheel);
    }
}
