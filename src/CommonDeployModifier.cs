using System.Collections.Generic;

/// <summary>
/// The ability values the formation configs change (by ability id). FinalizeDic settles them once
/// all changes are in, at role login.
/// </summary>
public static class CommonDeployModifier
{
    public static Dictionary<uint, int> modifierDic = new Dictionary<uint, int>();

    /// <summary>Drops the entries that change nothing (value 0).</summary>
    public static void FinalizeDic()
    {
        List<uint> unused = new List<uint>();
        foreach (KeyValuePair<uint, int> pair in modifierDic)
        {
            if (pair.Value == 0)
            {
                unused.Add(pair.Key);
            }
        }
        for (int i = 0; i < unused.Count; i++)
        {
            modifierDic.Remove(unused[i]);
        }
    }
}
