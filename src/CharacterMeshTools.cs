using UnityEngine;

/// <summary>Builds hero models: the prefab with its look (Avatar), its animation and its collider.</summary>
public static class CharacterMeshTools
{
    private const string JuexingSuffix = "_juexing";

    /// <summary>
    /// The leader model at prefabPath (its awakened variant, prefabPath + "_juexing", when
    /// useJuexingAvt and there is one), wearing avtInfo, playing animName, on layer, with a
    /// collider for taps when addCollider. phase is the profession stage its weapons in avtInfo
    /// belong to. Missing art gives an empty model of that name.
    /// </summary>
    public static GameObject CreateLeaderGO(ushort characterId, AvatarInfo avtInfo, string prefabPath, uint phase, string animName,
                                            int layer, bool addCollider, bool useJuexingAvt)
    {
        GameObject prefab = null;
        if (useJuexingAvt)
        {
            prefab = ResourceLoader.Load(prefabPath + JuexingSuffix) as GameObject;
        }
        if (prefab == null)
        {
            prefab = ResourceLoader.Load(prefabPath) as GameObject;
        }
        GameObject go = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject(prefabPath);
        go.name = "Leader_" + characterId;
        Avatar avatar = go.GetComponentInChildren<Avatar>();
        if (avatar == null)
        {
            avatar = go.AddComponent<Avatar>();
        }
        if (avtInfo != null)
        {
            avatar.SetConfig(avtInfo.Config);
        }
        Animation animation = go.GetComponentInChildren<Animation>();
        if (animation == null)
        {
            animation = go.AddComponent<Animation>();
        }
        animation.Play(animName);
        if (addCollider && go.GetComponentInChildren<Collider>() == null)
        {
            go.AddComponent<BoxCollider>();
        }
        NGUITools.SetLayer(go, layer);
        return go;
    }
}
