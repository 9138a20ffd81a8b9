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
