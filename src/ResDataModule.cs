using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.Common;

/// <summary>
/// Gives the game's data tables by their bin name: "Family/FamilyStoreInfoData.bin" is read from
/// Resources/Config/Family/FamilyStoreInfoData (a ConfTable text table of the row type), once,
/// and kept until UnloadGlobalDataBin.
/// </summary>
public class ResDataModule : Singleton<ResDataModule>
{
    /// <summary>
    /// Whether the launch screen has the resource package checked for damage before login (see
    /// IFSRecoverManager.CheckIFS; it does work only when the package was marked broken).
    /// </summary>
    public static bool checkIFSError = true;

    private Dictionary<string, Array> mTables = new Dictionary<string, Array>();

    /// <summary>The rows of the table as an array of rowType (e.g. FamilyStoreBaseData[]); empty when the table is missing.</summary>
    public object GetTdrData(Type rowType, string binPath)
    {
        Array rows;
        if (mTables.TryGetValue(binPath, out rows))
        {
            return rows;
        }
        string path = "Config/" + (binPath.EndsWith(".bin") ? binPath.Substring(0, binPath.Length - 4) : binPath);
        MethodInfo load = typeof(ConfTable).GetMethod("Load").MakeGenericMethod(rowType);
        IList list = (IList)load.Invoke(null, new object[] { path });
        rows = Array.CreateInstance(rowType, list.Count);
        list.CopyTo(rows, 0);
        mTables[binPath] = rows;
        return rows;
    }

    /// <summary>Forgets a table read by GetTdrData; the next call reads it again.</summary>
    public void UnloadGlobalDataBin(string binPath)
    {
        mTables.Remove(binPath);
    }
}
