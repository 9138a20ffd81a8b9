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
    // Freed instances come back in the order they were freed, so a list rebuilt from the pool gets
    // each row's instance (and the state it keeps, e.g. an open group) back in its place.
    private Dictionary<int, Queue<GameObject>> mFreeInstances = new Dictionary<int, Queue<GameObject>>();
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

    /// <summary>
    /// Whether a prefab was registered under this id.
    /// </summary>
    public bool ContainsPrefab(int id)
    {
        return id >= 0 && id < mPrefabPaths.Count;
    }

    /// <summary>
    /// Registers the path and makes hidden instances until preloadCount of the prefab exist (a
    /// list that registers again each time it fills gets no extra ones).
    /// </summary>
    public int AddPrefab(string path, uint preloadCount)
    {
        int id = AddPrefab(path);
        Queue<GameObject> free;
        if (!mFreeInstances.TryGetValue(id, out free))
        {
            free = new Queue<GameObject>();
            mFreeInstances[id] = free;
        }
        int made = 0;
        foreach (int madeId in mInstancePrefabs.Values)
        {
            if (madeId == id)
            {
                made++;
            }
        }
        GameObject prefab = Resources.Load(mPrefabPaths[id]) as GameObject;
        while (prefab != null && made < preloadCount)
        {
            made++;
            GameObject go = Object.Instantiate(prefab, transform) as GameObject;
            go.name = prefab.name;
            go.SetActive(false);
            mInstancePrefabs[go] = id;
            free.Enqueue(go);
        }
        return id;
    }

    /// <summary>
    /// Like GetPrefabInstance(id, parent), then resets the chosen parts of the local transform
    /// and shows or hides the instance.
    /// </summary>
    public GameObject GetPrefabInstance(int id, Transform parent, bool resetPosition, bool resetRotation = true,
                                        bool resetScale = true, bool active = true)
    {
        GameObject go = GetPrefabInstance(id, parent);
        if (go == null)
        {
            return null;
        }
        if (resetPosition)
        {
            go.transform.localPosition = Vector3.zero;
        }
        if (resetRotation)
        {
            go.transform.localRotation = Quaternion.identity;
        }
        if (resetScale)
        {
            go.transform.localScale = Vector3.one;
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Destroys the hidden instances kept for the prefab id; instances in use stay.
    /// </summary>
    public void Clear(int id)
    {
        Queue<GameObject> free;
        if (!mFreeInstances.TryGetValue(id, out free))
        {
            return;
        }
        while (free.Count > 0)
        {
            GameObject go = free.Dequeue();
            mInstancePrefabs.Remove(go);
            Object.Destroy(go);
        }
    }

    public GameObject GetPrefabInstance(int id, Transform parent)
    {
        Queue<GameObject> free;
        if (mFreeInstances.TryGetValue(id, out free) && free.Count > 0)
        {
            GameObject reused = free.Dequeue();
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
            // Taken off its parent at once (Destroy waits for the frame's end), as lists that
            // free their children one by one until none is left need.
            go.transform.SetParent(null, false);
            Object.Destroy(go);
            return;
        }
        Queue<GameObject> free;
        if (!mFreeInstances.TryGetValue(id, out free))
        {
            free = new Queue<GameObject>();
            mFreeInstances[id] = free;
        }
        go.SetActive(false);
        go.transform.SetParent(transform, false);
        free.Enqueue(go);
    }

    /// <summary>The icon of a status (buff) by its id: Resources/UITexture/Status/&lt;id&gt;.</summary>
    public Texture GetStatusTexture(uint statusID)
    {
        return Resources.Load("UITexture/Status/" + statusID) as Texture;
    }

    /// <summary>The icon of an item or equipment by its icon name: Resources/UITexture/Item/&lt;name&gt;.</summary>
    public Texture GetItemTexture(string iconName)
    {
        return LoadIcon(mItemTextures, "UITexture/Item/", iconName);
    }

    /// <summary>The icon of an item by its numeric icon id (the name is the number).</summary>
    public Texture GetItemTexture(uint iconID)
    {
        return GetItemTexture(iconID.ToString());
    }

    /// <summary>A shared picture of the screens (e.g. a reward box) by name: Resources/UITexture/Common/&lt;name&gt;.</summary>
    public Texture GetCommonTexture(string textureName)
    {
        return Resources.Load("UITexture/Common/" + textureName) as Texture;
    }

    /// <summary>A character's or NPC's dialogue head by its icon id: Resources/UITexture/CutSceneHead/&lt;id&gt;.</summary>
    public Texture GetCutSceneHeadTexture(uint iconID)
    {
        return Resources.Load("UITexture/CutSceneHead/" + iconID) as Texture;
    }

    /// <summary>A character's dialogue head by its icon name (Character.icon): Resources/UITexture/CutSceneHead/&lt;name&gt;.</summary>
    public Texture GetCutSceneHeadTexture(string iconName)
    {
        return Resources.Load("UITexture/CutSceneHead/" + iconName) as Texture;
    }

    private const string AvatorIconPath = "Icon/Avatar/";

    private Dictionary<string, Texture2D> mAvatorIcons = new Dictionary<string, Texture2D>();

    /// <summary>
    /// The avatar icon texture of that name (Resources/Icon/Avatar/NAME), kept until
    /// UnloadAvatorIconTexture.
    /// </summary>
    public Texture2D GetAvatorIconTexture(string iconString)
    {
        Texture2D texture;
        if (!mAvatorIcons.TryGetValue(iconString, out texture) || texture == null)
        {
            texture = Resources.Load(AvatorIconPath + iconString, typeof(Texture2D)) as Texture2D;
            mAvatorIcons[iconString] = texture;
        }
        return texture;
    }

    /// <summary>Forgets the avatar icons loaded so far.</summary>
    public void UnloadAvatorIconTexture()
    {
        foreach (Texture2D texture in mAvatorIcons.Values)
        {
            if (texture != null)
            {
                Resources.UnloadAsset(texture);
            }
        }
        mAvatorIcons.Clear();
    }

    private const string HeadIconPath = "Icon/Head/";

    /// <summary>The head icon texture of that name (Resources/Icon/Head/NAME), or null.</summary>
    public Texture2D GetHeadTexture(string iconName)
    {
        if (string.IsNullOrEmpty(iconName))
        {
            return null;
        }
        return LoadIcon(mHeadTextures, HeadIconPath, iconName);
    }

    /// <summary>The shared icons of the currencies and points the screens show beside amounts.</summary>
    public enum CommonIconType
    {
        Money,
        Diamond,
        Heart,
        Exp
    }

    private const string CommonIconPath = "UITexture/CommonIcon/";
    private const string SkillIconPath = "UITexture/Skill/";
    private const string FrameIconPath = "Icon/Frame/";

    private Dictionary<string, Texture2D> mItemTextures = new Dictionary<string, Texture2D>();
    private Dictionary<string, Texture2D> mHeadTextures = new Dictionary<string, Texture2D>();
    private Dictionary<string, Texture2D> mSkillTextures = new Dictionary<string, Texture2D>();
    private Dictionary<string, Texture2D> mFrameTextures = new Dictionary<string, Texture2D>();
    private Dictionary<string, Texture2D> mCommonIconTextures = new Dictionary<string, Texture2D>();

    /// <summary>The icon of a currency or points: Resources/UITexture/CommonIcon/&lt;type&gt;.</summary>
    public Texture2D GetCommonIconTexture(CommonIconType type)
    {
        return LoadIcon(mCommonIconTextures, CommonIconPath, type.ToString());
    }

    /// <summary>A skill icon by its icon name: Resources/UITexture/Skill/&lt;name&gt;.</summary>
    public Texture2D GetSkillTexture(string iconName)
    {
        return LoadIcon(mSkillTextures, SkillIconPath, iconName);
    }

    /// <summary>A player's head frame by its frame id: Resources/Icon/Frame/&lt;id&gt;.</summary>
    public Texture2D GetFrameTexture(uint frameID)
    {
        return LoadIcon(mFrameTextures, FrameIconPath, frameID.ToString());
    }

    /// <summary>Forgets the item icons loaded so far.</summary>
    public void UnloadItemTexture()
    {
        UnloadIcons(mItemTextures);
    }

    /// <summary>Forgets the head icons loaded so far.</summary>
    public void UnloadHeadTexture()
    {
        UnloadIcons(mHeadTextures);
    }

    /// <summary>Forgets every icon loaded so far (items, heads, skills, frames, avatars).</summary>
    public void UnloadIcon()
    {
        UnloadItemTexture();
        UnloadHeadTexture();
        UnloadIcons(mSkillTextures);
        UnloadIcons(mFrameTextures);
        UnloadAvatorIconTexture();
    }

    /// <summary>
    /// Forgets every texture the pool loaded, the common icons too; with unloadUnusedAssets the
    /// engine then drops the assets nothing uses any more.
    /// </summary>
    public void ClearAllTexture(bool unloadUnusedAssets = true)
    {
        UnloadIcon();
        UnloadIcons(mCommonIconTextures);
        if (unloadUnusedAssets)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>The texture at path + name, kept in cache until unloaded; null for no name.</summary>
    private Texture2D LoadIcon(Dictionary<string, Texture2D> cache, string path, string iconName)
    {
        if (string.IsNullOrEmpty(iconName))
        {
            return null;
        }
        Texture2D texture;
        if (!cache.TryGetValue(iconName, out texture) || texture == null)
        {
            texture = Resources.Load<Texture2D>(path + iconName);
            cache[iconName] = texture;
        }
        return texture;
    }

    private void UnloadIcons(Dictionary<string, Texture2D> cache)
    {
        foreach (Texture2D texture in cache.Values)
        {
            if (texture != null)
            {
                Resources.UnloadAsset(texture);
            }
        }
        cache.Clear();
    }
}
