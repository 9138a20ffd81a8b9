using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

/// <summary>Shows sigils (runes): a sigil is shown by its model instead of a flat icon.</summary>
public static class RuneTools
{
    private const string RunePrefabPath = "UIPrefabs/Rune/Rune_";

    /// <summary>
    /// Puts the model of sigil id under trans, in place of what was there; with a border, also
    /// colours it by the sigil's rank.
    /// </summary>
    public static void PutRuneOnTrans(Transform trans, uint id, UISprite border = null)
    {
        if (trans == null)
        {
            return;
        }
        UIResourcesPool pool = MonoSingleton<UIResourcesPool>.GetInstance();
        while (trans.childCount != 0)
        {
            pool.FreePrefab(trans.GetChild(0).gameObject);
        }
        int prefabID = pool.AddPrefab(RunePrefabPath + id);
        pool.GetPrefabInstance(prefabID, trans, true);
        if (border != null)
        {
            SigilData data = Singleton<RuneDataMgr>.GetInstance().GetSigilData(id);
            if (data != null)
            {
                UITools.FormartRuneBorder(border, data.bRank);
            }
        }
    }
}
