// Stand-in for the loader the action library uses for its assets: keeps each loaded asset by
// path until it is unloaded.
using System.Collections.Generic;
using UnityEngine;

public class ActionAssetLoader
{
    private Dictionary<string, Object> mCache = new Dictionary<string, Object>();

    /// <summary>The asset at that path, loaded once and kept (null when there is none).</summary>
    public Object LoadResource(string path)
    {
        Object res;
        if (!mCache.TryGetValue(path, out res))
        {
            res = Resources.Load(path);
            mCache[path] = res;
        }
        return res;
    }

    public void UnloadCachedResource(string path)
    {
        mCache.Remove(path);
    }
}
