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
        avatar.assetPath = prefabPath;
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

    /// <summary>
    /// A character's model built for a show under parent (CharacterManager.CreateCharacterMesh,
    /// idle, at the parent's origin, on layer), active or not, with a collider for taps when
    /// addCollider, in its awakened look when useJuexingAvt; it carries an ActorResRef telling
    /// where its actions are. Null for a character without table data.
    /// </summary>
    public static Transform formartMesh(Character character, int charQuality, Transform parent, int layer, bool active,
                                        bool addCollider, bool useJuexingAvt)
    {
        GameObject go = Assets.Scripts.Common.MonoSingleton<CharacterManager>.GetInstance().CreateCharacterMesh(character, parent, charQuality, "Idle",
            Vector3.zero, Vector3.zero, 1f, layer, active, addCollider, true, null, true, true, null, useJuexingAvt);
        if (go == null)
        {
            return null;
        }
        ActorResRef resRef = go.GetComponent<ActorResRef>();
        if (resRef == null)
        {
            resRef = go.AddComponent<ActorResRef>();
        }
        resRef.actionFolder = ActorResRef.GetActionFolder(character.data);
        return go.transform;
    }
}
