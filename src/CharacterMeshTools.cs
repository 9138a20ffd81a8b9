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

    /// <summary>The cheap shader the crowded maps put on their avatars (it shades the dark side only).</summary>
    private const string EfficientShaderName = "Mobile/Diffuse";

    /// <summary>The animation clips a model needs in each kind of scene.</summary>
    private static readonly string[] DungeonClips = { "Idle", "Run", "Dance01", "Dance02", "Dance03", "Atk01_Strike" };

    /// <summary>
    /// Another player's model for a shared map, under parent at its origin on the parent's layer,
    /// wearing its shown look and playing animName, shown in the passive state (passiveState);
    /// active or not, with a collider for taps when addCollider, in its awakened look when
    /// useJuexingAvt and it is awakened. lod (-1: full model) picks the model's "_lod&lt;n&gt;"
    /// variant when there is one. Null for a character without table data.
    /// </summary>
    public static Transform CreateAvaterMesh(Transform parent, Character character, int passive, string animName, bool addCollider,
                                             bool active, bool useJuexingAvt = false, int lod = -1)
    {
        if (character == null || character.data == null)
        {
            return null;
        }
        string prefabPath = character.PrefabPath;
        if (lod >= 0)
        {
            string lodPath = string.Format("Prefabs/Entity/{0}_lod{1}/Actor", character.BundlePrefabName, lod);
            if (ResourceLoader.Load(lodPath) != null)
            {
                prefabPath = lodPath;
            }
        }
        AvatarInfo look = character.currentAvtInfo != null ? character.currentAvtInfo : character.avtInfo;
        int layer = parent != null ? parent.gameObject.layer : 0;
        GameObject go = CreateLeaderGO((ushort)character.data.wID, look, prefabPath, (uint)character.Phase, animName, layer, addCollider,
                                       useJuexingAvt && character.IsJuexingFinish());
        go.GetComponentInChildren<Avatar>().passive = passive;
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.SetActive(active);
        return go.transform;
    }

    /// <summary>Takes every animation clip off the model whose name is not in reserveAnims.</summary>
    public static void RemoveUnuseAnimation(Transform mesh, string[] reserveAnims)
    {
        Animation anim = mesh != null ? mesh.GetComponentInChildren<Animation>() : null;
        if (anim == null)
        {
            return;
        }
        System.Collections.Generic.List<string> unused = new System.Collections.Generic.List<string>();
        foreach (AnimationState state in anim)
        {
            if (System.Array.IndexOf(reserveAnims, state.name) < 0)
            {
                unused.Add(state.name);
            }
        }
        for (int i = 0; i < unused.Count; i++)
        {
            anim.RemoveClip(unused[i]);
        }
    }

    /// <summary>Puts the cheap map shader on every material of the avatar's model.</summary>
    public static void ReplaceEfficientShader(Avatar avatar)
    {
        Shader shader = Shader.Find(EfficientShaderName);
        Renderer[] renderers = avatar.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i].material == null)
            {
                renderers[i].material = new Material(shader);
            }
            renderers[i].material.shader = shader;
            for (int j = 0; j < renderers[i].materials.Length; j++)
            {
                if (renderers[i].materials[j] != null)
                {
                    renderers[i].materials[j].shader = shader;
                }
            }
        }
    }

    /// <summary>
    /// Gives the model's Animation (one is added when it has none) the clips it needs in that kind
    /// of scene that it lacks; with playIdle it then stands in Idle (callers that pose it
    /// themselves pass false).
    /// </summary>
    public static void AttachAnimationClips(Transform mesh, EActorAnimClassifyByScene scene, bool playIdle = true)
    {
        Animation anim = mesh.GetComponent<Animation>();
        if (anim == null)
        {
            anim = mesh.gameObject.AddComponent<Animation>();
        }
        string[] clips = scene == EActorAnimClassifyByScene.Dungeon ? DungeonClips : new string[0];
        for (int i = 0; i < clips.Length; i++)
        {
            if (anim.GetClip(clips[i]) == null)
            {
                AnimationClip clip = new AnimationClip();
                clip.name = clips[i];
                anim.AddClip(clip, clips[i]);
            }
        }
        if (playIdle)
        {
            anim.Play("Idle");
        }
    }
}
