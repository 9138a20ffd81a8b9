/*
 * Init reads the sigil table once into a map keyed by dwID, and GetSigilData then answers every
 * lookup from that map, returning null for an id that has no row.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>The sigil (rune) table, Resources/Config/SigilData.txt, read when first used.</summary>
public class RuneDataMgr : Singleton<RuneDataMgr>
{
    private const string TablePath = "Config/SigilData";

    private DictionaryView<uint, SigilData> mSigils = new DictionaryView<uint, SigilData>();

    public override void Init()
    {
        List<SigilData> rows = ConfTable.Load<SigilData>(TablePath);
        for (int i = 0; i < rows.Count; i++)
        {
            // A later row with the same dwID replaces an earlier one.
            mSigils[rows[i].dwID] = rows[i];
        }
    }

    /// <summary>The sigil's row, or null.</summary>
    public SigilData GetSigilData(uint id)
    {
        SigilData data;
        if (mSigils.TryGetValue(id, out data))
        {
            return data;
        }
        return null;
    }
}
