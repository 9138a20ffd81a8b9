using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// Keeps track of the asset bundles the game has loaded. The stand-in build ships every asset in
/// Resources, so loading a bundle only records it as loaded; its assets load through
/// ResourceLoader.
/// </summary>
public class BundleMgr : MonoSingleton<BundleMgr>
{
    public delegate void LoadBundleDelegate(string bundleFullPath);

    private HashSet<string> mLoadedBundles = new HashSet<string>();
    private HashSet<string> mLoadingBundles = new HashSet<string>();

    /// <summary>The bundle's path: its kind's folder and its name (e.g. "EBundlePlayer/1001"; a kind's only bundle: the folder).</summary>
    public static string GenerateBundleFullPath(EBundleType type, string bundleName = null)
    {
        return string.IsNullOrEmpty(bundleName) ? type.ToString() : type + "/" + bundleName;
    }

    /// <summary>Whether the bundle is loaded (with includeLoading, also while it is being loaded).</summary>
    public bool IsBundleLoaded(EBundleType type, string bundleName, bool includeLoading)
    {
        string path = GenerateBundleFullPath(type, bundleName);
        return mLoadedBundles.Contains(path) || (includeLoading && mLoadingBundles.Contains(path));
    }

    /// <summary>
    /// Loads the bundle over one frame and then calls onLoaded with its path (onFailed is for a
    /// bundle that cannot be read, which the shipped assets never are).
    /// </summary>
    public IEnumerator LoadBundleCoroutine(EBundleType type, string bundleName = null, ELoadBundleType loadType = ELoadBundleType.Resource,
                                           LoadBundleDelegate onLoaded = null, LoadBundleDelegate onFailed = null)
    {
        string path = GenerateBundleFullPath(type, bundleName);
        if (!mLoadedBundles.Contains(path))
        {
            mLoadingBundles.Add(path);
            yield return null;
            mLoadingBundles.Remove(path);
            mLoadedBundles.Add(path);
        }
        if (onLoaded != null)
        {
            onLoaded(path);
        }
    }

    /// <summary>
    /// Loads the bundle at once (the shipped assets need no waiting, whatever loadType asks) and
    /// calls onLoaded with its path.
    /// </summary>
    public void LoadBundle(EBundleType type, string bundleName, ELoadBundleType loadType, LoadBundleDelegate onLoaded, LoadBundleDelegate onFailed)
    {
        string path = GenerateBundleFullPath(type, bundleName);
        mLoadingBundles.Remove(path);
        mLoadedBundles.Add(path);
        if (onLoaded != null)
        {
            onLoaded(path);
        }
    }

    /// <summary>
    /// The asset of that name in the bundle, or null while the bundle is not loaded or has no such
    /// asset. The shipped assets sit in Resources: a model (Prefab) at
    /// Prefabs/Entity/&lt;asset name&gt;/Actor, any other asset under its bundle's path.
    /// </summary>
    public UnityEngine.Object LoadObject(string assetName, EBundleType type, string bundleName)
    {
        if (!IsBundleLoaded(type, bundleName, false))
        {
            return null;
        }
        string path = type == EBundleType.Prefab ? "Prefabs/Entity/" + assetName + "/Actor" : GenerateBundleFullPath(type, bundleName) + "/" + assetName;
        return ResourceLoader.Load(path);
    }

    /// <summary>The kinds whose one bundle is shared by the whole game and kept from launch on.</summary>
    private static readonly EBundleType[] SharedBundleTypes = new EBundleType[]
    {
        EBundleType.EBT_COMMON_DYNAMIC,
        EBundleType.EBT_VIEW_SKILL_CIRCLE,
        EBundleType.EBT_VIEW_SKILL_ARROWS,
    };

    /// <summary>The shared bundles by path, as InitBundleMap lists them.</summary>
    private Dictionary<string, EBundleType> mBundleMap = new Dictionary<string, EBundleType>();

    /// <summary>Lists the shared bundles (see SharedBundleTypes) for PreLoadBundles.</summary>
    public void InitBundleMap()
    {
        mBundleMap.Clear();
        for (int i = 0; i < SharedBundleTypes.Length; i++)
        {
            mBundleMap[GenerateBundleFullPath(SharedBundleTypes[i])] = SharedBundleTypes[i];
        }
    }

    /// <summary>Loads the shared bundles listed by InitBundleMap that are not loaded yet.</summary>
    public void PreLoadBundles()
    {
        foreach (KeyValuePair<string, EBundleType> entry in mBundleMap)
        {
            if (!mLoadedBundles.Contains(entry.Key))
            {
                LoadBundle(entry.Value, null, ELoadBundleType.SYNC_UNTIL_LOADED, null, null);
            }
        }
    }

    /// <summary>
    /// Unloads the bundles of the list (full paths, as LoadBundleCoroutine gives them), so they
    /// count as not loaded; unloadAllLoadedObjects also drops what was made from them (nothing is
    /// kept apart in this build); clearList then empties the list. A null list does nothing.
    /// </summary>
    public static void UnloadBundleList(List<string> bundleList, bool unloadAllLoadedObjects = false, bool clearList = false)
    {
        if (bundleList == null)
        {
            return;
        }
        BundleMgr mgr = GetInstance();
        for (int i = 0; i < bundleList.Count; i++)
        {
            mgr.mLoadedBundles.Remove(bundleList[i]);
            mgr.mLoadingBundles.Remove(bundleList[i]);
        }
        if (clearList)
        {
            bundleList.Clear();
        }
    }
}
