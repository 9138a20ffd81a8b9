using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Hands out instances of UI prefabs by the id AddPrefab gave their path, and keeps freed
/// instances, hidden under the pool, for the next request of the same prefab.
/// </summary>
public class UIResourcesPool : MonoSingleton<UIResourcesPool>
{
    private List<string> mPrefabPaths = new List<string>();
    private Dictionary<int, Stack<GameObject>> mFreeInstances = new Dictionary<int, Stack<GameObject>>();
    private Dictionary<GameObject, int> mInstancePrefabs = new Dictionary<GameObject, int>();

    public int AddPrefab(string path)
    {
        int id = mPrefabPaths.IndexOf(path);
        if (id < 0)
        {
            mPrefabPaths.Add(path);
            id = mPrefabPaths.Count - 1;
        }
        return id;
    }

    public GameObject GetPrefabInstance(int id, Transform parent)
    {
        Stack<GameObject> free;
        if (mFreeInstances.TryGetValue(id, out free) && free.Count > 0)
        {
            GameObject reused = free.Pop();
            reused.transform.SetParent(parent, false);
            reused.SetActive(true);
            return reused;
        }
        GameObject prefab = Resources.Load(mPrefabPaths[id]) as GameObject;
        if (prefab == null)
        {
            ssLogger.LogError("UI prefab not found: " + mPrefabPaths[id]);
            return null;
        }
        GameObject go = Object.Instantiate(prefab, parent) as GameObject;
        go.name = prefab.name;
        mInstancePrefabs[go] = id;
        return go;
    }

    public void FreePrefab(GameObject go)
    {
        int id;
        if (!mInstancePrefabs.TryGetValue(go, out id))
        {
            Object.Destroy(go);
            return;
        }
        Stack<GameObject> free;
        if (!mFreeInstances.TryGetValue(id, out free))
        {
            free = new Stack<GameObject>();
            mFreeInstances[id] = free;
        }
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        free.Push(go);
    }
}
