using Assets.Scripts.Common;
using MainRoleSerialize;
using PkgCS;
using PkgData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes Character objects from the character table: leaders from the account's roles, and
/// characters for display.
/// </summary>
public class CharacterManager : MonoSingleton<CharacterManager>
{
    /// <summary>Called with a model CreateCharacterMesh made (mesh and actor are its root), its bundles and quality.</summary>
    public delegate void CreateCharMeshDelegate(Transform mesh, GameObject actor, List<string> bundleList, int charQuality);

    /// <summary>How long the new-hero reveal shows the hero, in seconds.</summary>
    private const float NewCharacterActionSeconds = 2f;

    /// <summary>The logged-in role's teammates.</summary>
    private ListView<Character> mCharacters = new ListView<Character>();

    /// <summary>
    /// A character of table row id at that level, star, quality, profession stage and awakening;
    /// avtInfo is its look (null: none).
    /// </summary>
    public Character CreateCharacter(uint id, uint level = 1, uint star = 0, ushort quality = 1, AvatarInfo avtInfo = null,
                                     uint phase = 1, uint juexingLevel = 0)
    {
        Character character = new Character();
        character.id = id;
        character.data = Singleton<CharacterDataManager>.GetInstance().GetCharacterData(id);
        if (character.data != null)
        {
            character.name = StringHelper.BytesToString(character.data.szName);
            character.icon = character.data.PrefabName;
            character.professionData = Singleton<CharacterDataManager>.GetInstance().GetProfession(character.data.bProfession);
        }
        character.Level = level;
        character.Star = star;
        character.Quality = quality;
        character.Phase = (int)phase;
        character.JuexingLevel = juexingLevel;
        character.avtInfo = avtInfo;
        character.originalAvtInfo = avtInfo;
        character.currentAvtInfo = avtInfo == null ? null : avtInfo.Clone();
        character.totalFightValue = character.GetTotalFightValue(true);
        return character;
    }

    /// <summary>The leader character of one of the account's roles: its ID, name, level and look.</summary>
    public Character CreateLeader(MainRole role)
    {
        Character leader = CreateCharacter(role.CharacterID, role.RoleLevel, 0, 1, role.avtInfo, 1, 0);
        leader.roleType = Character.RoleType.AVATAR;
        leader.code = role.Code;
        leader.name = role.RoleName;
        leader.Exp = role.RoleExp;
        return leader;
    }

    /// <summary>
    /// Another player's leader, from the first of the infoCount filled entries of its attribute
    /// pile (the leader's: its character table ID and level), with its role ID and name; null when
    /// the pile has no entry.
    /// </summary>
    public Character CreateLeaderCharacter(ulong code, string roleName, uint infoCount, ref RoleAttrInfo[] infos)
    {
        if (infos == null || infoCount == 0 || infos.Length == 0 || infos[0] == null)
        {
            return null;
        }
        RoleAttrInfo info = infos[0];
        Character leader = CreateCharacter(info.dwResID, info.dwLevel == 0 ? 1u : info.dwLevel, 0, 1, null, 1, 0);
        leader.roleType = Character.RoleType.AVATAR;
        leader.code = code;
        leader.name = roleName;
        return leader;
    }

    /// <summary>
    /// As CreateLeaderCharacter(code, roleName, infoCount, infos); withAvatar gives the leader a
    /// look (every slot empty: the pile carries none) for the maps to show and dress, e.g. in
    /// wings.
    /// </summary>
    public Character CreateLeaderCharacter(ulong code, string roleName, uint infoCount, ref RoleAttrInfo[] infos, bool withAvatar)
    {
        Character leader = CreateLeaderCharacter(code, roleName, infoCount, ref infos);
        if (leader != null && withAvatar)
        {
            AvatarInfo look = new AvatarInfo();
            look.Config = Avatar.GenerateInitConfig();
            leader.avtInfo = look;
            leader.originalAvtInfo = look;
            leader.currentAvtInfo = look.Clone();
        }
        return leader;
    }

    /// <summary>
    /// Stands an existing actor model (the leader's) on a map point: under parent at its origin,
    /// unturned, at scale 1, active, playing animName, shown in the passive state (passiveState);
    /// with useParentLayer it moves to the parent's layer so the map's camera shows it.
    /// </summary>
    public static void FormartActorGO(GameObject actorGO, Transform parent, string animName, int passive, bool useParentLayer = false)
    {
        actorGO.transform.parent = parent;
        actorGO.transform.localPosition = Vector3.zero;
        actorGO.transform.localRotation = Quaternion.identity;
        actorGO.transform.localScale = Vector3.one;
        if (useParentLayer && parent != null)
        {
            NGUITools.SetLayer(actorGO, parent.gameObject.layer);
        }
        actorGO.SetActive(true);
        Avatar avatar = actorGO.GetComponentInChildren<Avatar>();
        if (avatar != null)
        {
            avatar.passive = passive;
        }
        Animation animation = actorGO.GetComponentInChildren<Animation>();
        if (animation != null)
        {
            animation.Play(animName);
        }
    }

    /// <summary>The colour a stone (grayed) model is tinted.</summary>
    private static readonly Color StoneColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    /// <summary>The stone textures loaded for grayed models, by path, until UnloadStoneTexture.</summary>
    private Dictionary<string, Texture> mStoneTextures = new Dictionary<string, Texture>();

    /// <summary>Turns the model under mesh to stone (its weapons aside): the stone texture at grayTexturePath, tinted grey.</summary>
    public void GrayMesh(Transform mesh, string grayTexturePath)
    {
        Renderer[] renderers = mesh.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (!IsWeaponPart(mesh, renderers[i].transform))
            {
                GrayRenderer(renderers[i], grayTexturePath);
            }
        }
    }

    /// <summary>Turns the weapons of the model under mesh (its Avatar's) to stone, as GrayMesh.</summary>
    public void GrayWeaponMesh(Transform mesh, string grayTexturePath)
    {
        Renderer[] renderers = mesh.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (IsWeaponPart(mesh, renderers[i].transform))
            {
                GrayRenderer(renderers[i], grayTexturePath);
            }
        }
    }

    /// <summary>Lets go of the stone textures GrayMesh and GrayWeaponMesh loaded.</summary>
    public void UnloadStoneTexture()
    {
        foreach (Texture texture in mStoneTextures.Values)
        {
            Resources.UnloadAsset(texture);
        }
        mStoneTextures.Clear();
    }

    /// <summary>Whether part is (under) one of the weapons of the Avatar under mesh.</summary>
    private static bool IsWeaponPart(Transform mesh, Transform part)
    {
        Avatar avatar = mesh.GetComponentInChildren<Avatar>();
        if (avatar == null)
        {
            return false;
        }
        for (Transform t = part; t != null; t = t.parent)
        {
            if ((avatar.leftWeapon != null && t == avatar.leftWeapon.transform) || (avatar.rightWeapon != null && t == avatar.rightWeapon.transform))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Gives the renderer stone copies of its materials: the stone texture, tinted grey.</summary>
    private void GrayRenderer(Renderer renderer, string grayTexturePath)
    {
        Texture stone;
        if (!mStoneTextures.TryGetValue(grayTexturePath, out stone))
        {
            stone = Resources.Load<Texture>(grayTexturePath);
            mStoneTextures[grayTexturePath] = stone;
        }
        Material source = renderer.material != null ? renderer.material : renderer.sharedMaterial;
        renderer.material = source != null ? new Material(source) : new Material((Shader)null);
        renderer.material.mainTexture = stone;
        renderer.material.color = StoneColor;
        for (int i = 0; i < renderer.materials.Length; i++)
        {
            Material part = renderer.materials[i] != null ? new Material(renderer.materials[i]) : new Material((Shader)null);
            part.mainTexture = stone;
            part.color = StoneColor;
            renderer.materials[i] = part;
        }
    }

    /// <summary>
    /// Adds experience to a character, raising its level while the experience reaches the leader
    /// level table's need (the last level keeps what it gathers). showLevelUp opens the level-up
    /// screen when the level went up; callers that show it themselves pass false.
    /// </summary>
    public void AddExp(Character character, uint exp, bool showLevelUp = true)
    {
        if (character == null)
        {
            return;
        }
        UILevelUpControl levelUpControl = showLevelUp ? MonoSingleton<UICommonManager>.GetInstance().levelUpControl : null;
        UILevelUpControl.PropertyData fromData = null;
        if (levelUpControl != null)
        {
            levelUpControl.SyncUnlock();
            fromData = levelUpControl.CreatePropertyData();
        }
        uint oldLevel = character.Level;
        character.Exp += exp;
        uint need = Singleton<CharacterDataManager>.GetInstance().GetLevelUpExp(character.Level);
        while (need > 0u && character.Exp >= need)
        {
            character.Exp -= need;
            character.Level++;
            need = Singleton<CharacterDataManager>.GetInstance().GetLevelUpExp(character.Level);
        }
        if (levelUpControl != null && fromData != null && character.Level > oldLevel)
        {
            levelUpControl.SyncUnlock();
            UILevelUpControl.PropertyData toData = levelUpControl.CreatePropertyData();
            if (toData != null)
            {
                levelUpControl.Refresh(fromData, toData);
                levelUpControl.Show(null);
            }
        }
    }

    /// <summary>
    /// The characters of the current formation, one per position (null where a position is empty);
    /// null when there is no formation.
    /// </summary>
    public ListView<Character> GetBattleList()
    {
        global::Deploy.Deploy deploy = MonoSingleton<global::Deploy.DeployManager>.GetInstance().GetCurrentDeploy(true);
        if (deploy == null)
        {
            return null;
        }
        ListView<Character> battleList = new ListView<Character>(global::Deploy.DeployModifer.PosCount);
        for (uint pos = 0; pos < global::Deploy.DeployModifer.PosCount; pos++)
        {
            ulong roleID;
            battleList.Add(deploy.GetRoleID(pos, out roleID) ? GetCharacter(roleID, false) : null);
        }
        return battleList;
    }

    /// <summary>The logged-in role's teammates (the list itself).</summary>
    public ListView<Character> GetAllCharacter()
    {
        return mCharacters;
    }

    /// <summary>
    /// The teammate of that code or, unless teammatesOnly, the logged-in leader when it is his
    /// role ID; null when neither (and for code 0).
    /// </summary>
    public Character GetCharacter(ulong code, bool teammatesOnly)
    {
        if (code == 0uL)
        {
            return null;
        }
        for (int i = 0; i < mCharacters.Count; i++)
        {
            if (mCharacters[i].code == code)
            {
                return mCharacters[i];
            }
        }
        Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        if (!teammatesOnly && leader != null && leader.code == code)
        {
            return leader;
        }
        return null;
    }

    /// <summary>The fight value of the logged-in leader and all teammates together (see Character.GetTotalFightValue).</summary>
    public uint GetTotalFightVal(bool withBonus)
    {
        uint sum = 0u;
        Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        if (leader != null)
        {
            sum += leader.GetTotalFightValue(withBonus);
        }
        for (int i = 0; i < mCharacters.Count; i++)
        {
            if (mCharacters[i] != leader)
            {
                sum += mCharacters[i].GetTotalFightValue(withBonus);
            }
        }
        return sum;
    }

    /// <summary>The teammate of character table row id, or null.</summary>
    public Character GetCharacterByID(uint id)
    {
        for (int i = 0; i < mCharacters.Count; i++)
        {
            if (mCharacters[i].data != null && mCharacters[i].data.wID == id)
            {
                return mCharacters[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Gives the role the hero of character table row id (at that level, star and quality) as a
    /// teammate and returns it; a hero it has already is not given twice (that one is returned).
    /// With sort the teammates are ordered again, best quality first, then highest level.
    /// </summary>
    public Character AddCharacter(uint id, uint level = 1, uint star = 0, ushort quality = 1, bool sort = false)
    {
        Character character = GetCharacterByID(id);
        if (character == null)
        {
            character = CreateCharacter(id, level, star, quality, null, 1, 0);
            mCharacters.Add(character);
        }
        if (sort)
        {
            SortCharacters();
        }
        return character;
    }

    /// <summary>Gives the role the hero the server sent (see AddCharacter(uint, ...)).</summary>
    public Character AddCharacter(CSPetData petData, bool sort = false)
    {
        if (petData == null)
        {
            return null;
        }
        return AddCharacter(petData.wResID, 1, 0, 1, sort);
    }

    private void SortCharacters()
    {
        mCharacters.Sort(delegate(Character a, Character b)
        {
            if (a.Quality != b.Quality)
            {
                return b.Quality.CompareTo(a.Quality);
            }
            return b.Level.CompareTo(a.Level);
        });
    }

    /// <summary>
    /// A hero the role already had was given again, and the server turned it into its fragments:
    /// the player is told ([CharacterDecomposed] with the hero's name).
    /// </summary>
    public void DecomposeCharacter(ushort id)
    {
        CharacterData data = Singleton<CharacterDataManager>.GetInstance().GetCharacterData(id);
        string name = data == null ? id.ToString() : StringHelper.BytesToString(data.szName);
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CharacterDecomposed", name));
    }

    /// <summary>
    /// The reveal of a hero just won: the hero of character table row id, with its name
    /// ([NewCharacterGot]), shown under parent in a panel of that depth for a while; then it goes
    /// and onEnd is called. onShown (may be null) is given the reveal's root when it appears.
    /// </summary>
    public void PlayNewCharacterAction(ushort id, Transform parent, int depth, System.Action onEnd, System.Action<GameObject> onShown = null)
    {
        Boot.StartGlobalCoroutine(NewCharacterAction(id, parent, depth, onEnd, onShown));
    }

    private IEnumerator NewCharacterAction(ushort id, Transform parent, int depth, System.Action onEnd, System.Action<GameObject> onShown)
    {
        Character character = CreateCharacter(id);
        GameObject root = new GameObject("NewCharacterAction");
        if (parent != null)
        {
            root.transform.parent = parent;
            root.layer = parent.gameObject.layer;
        }
        root.transform.localPosition = Vector3.zero;
        root.transform.localScale = Vector3.one;
        UIPanel panel = root.AddComponent<UIPanel>();
        panel.depth = depth;
        GameObject label = new GameObject("Name");
        label.transform.parent = root.transform;
        label.AddComponent<UILabel>().text = Localization.instance.Get("NewCharacterGot", character.name);
        if (character.data != null)
        {
            CreateCharacterMesh(character, root.transform, character.Quality, "Show", Vector3.zero, Vector3.zero, 1f, -1,
                                true, false, true, null, true, true, null, false);
        }
        if (onShown != null)
        {
            onShown(root);
        }
        yield return new WaitForSeconds(NewCharacterActionSeconds);
        Object.Destroy(root);
        if (onEnd != null)
        {
            onEnd();
        }
    }

    /// <summary>
    /// Loads the bundles of character's model and animations (named by its table row's
    /// szAssetBundle, character.data) that are not loaded yet, adding the path of each one it loads to bundleList
    /// so the caller can unload them (BundleMgr.UnloadBundleList).
    /// </summary>
    public IEnumerator LoadCharacterBundle(Character character, List<string> bundleList)
    {
        if (character == null)
        {
            yield break;
        }
        CharacterData charData = character.data;
        if (charData == null)
        {
            yield break;
        }
        string bundleName = StringHelper.BytesToString(charData.szAssetBundle);
        BundleMgr bundleMgr = MonoSingleton<BundleMgr>.GetInstance();
        BundleMgr.LoadBundleDelegate onLoaded = delegate(string path)
        {
            if (bundleList != null)
            {
                bundleList.Add(path);
            }
        };
        if (!bundleMgr.IsBundleLoaded(EBundleType.EBundlePlayer, bundleName, true))
        {
            yield return bundleMgr.LoadBundleCoroutine(EBundleType.EBundlePlayer, bundleName, ELoadBundleType.Resource, onLoaded, null);
        }
        if (!bundleMgr.IsBundleLoaded(EBundleType.EBundlePlayerAnim, bundleName + "_anim", true))
        {
            yield return bundleMgr.LoadBundleCoroutine(EBundleType.EBundlePlayerAnim, bundleName + "_anim", ELoadBundleType.Resource, onLoaded, null);
        }
    }

    /// <summary>
    /// Makes the model of character (Prefabs/Entity/&lt;PrefabName&gt;/Actor) under parent at that
    /// local position, rotation (Euler angles) and scale, on layer (-1: the parent's), active or
    /// not; with a collider for taps when addCollider; wearing its shown look (currentAvtInfo, else
    /// avtInfo) when useCurrentAvt, else its plain look; playing animName when playAnimation;
    /// without its particle systems unless keepParticles; its awakened variant when useJuexingAvt
    /// and it is awakened. onCreated (may be null) is then given the model, bundleList and
    /// charQuality. Returns the model.
    /// </summary>
    public GameObject CreateCharacterMesh(Character character, Transform parent, int charQuality, string animName,
                                          Vector3 localPosition, Vector3 localEulerAngles, float scale, int layer,
                                          bool active, bool addCollider, bool useCurrentAvt, CreateCharMeshDelegate onCreated,
                                          bool playAnimation, bool keepParticles, List<string> bundleList, bool useJuexingAvt)
    {
        if (character == null || character.data == null)
        {
            return null;
        }
        AvatarInfo look = null;
        if (useCurrentAvt)
        {
            look = character.currentAvtInfo != null ? character.currentAvtInfo : character.avtInfo;
        }
        if (layer < 0)
        {
            layer = parent != null ? parent.gameObject.layer : 0;
        }
        GameObject go = CharacterMeshTools.CreateLeaderGO((ushort)character.data.wID, look, character.PrefabPath, (uint)character.Phase, animName,
                                                          layer, addCollider, useJuexingAvt && character.IsJuexingFinish());
        if (!playAnimation)
        {
            Animation animation = go.GetComponentInChildren<Animation>();
            if (animation != null)
            {
                animation.Stop();
            }
        }
        if (!keepParticles)
        {
            ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>(true);
            for (int i = 0; i < particles.Length; i++)
            {
                Object.Destroy(particles[i]);
            }
        }
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = localPosition;
        go.transform.localEulerAngles = localEulerAngles;
        go.transform.localScale = Vector3.one * scale;
        go.SetActive(active);
        if (onCreated != null)
        {
            onCreated(go.transform, go, bundleList, charQuality);
        }
        return go;
    }

    public void SetCharacterJuexingInfo(Character character, uint juexingLevel, uint blessValue)
    {
        character.JuexingLevel = juexingLevel;
        character.JuexingBless = blessValue;
    }

    /// <summary>
    /// Puts on equipmentList the equipment of the first attribute entry (the character's own),
    /// after emptying it when clear.
    /// </summary>
    public void RefreshEquipmentAndMagicWeapon(Character character, ListView<Equipment> equipmentList, ref RoleAttrInfo[] infos, bool clear)
    {
        if (clear)
        {
            equipmentList.Clear();
        }
        if (infos == null || infos.Length == 0 || infos[0] == null)
        {
            return;
        }
        for (int i = 0; i < infos[0].adwEquipID.Length; i++)
        {
            if (infos[0].adwEquipID[i] != 0)
            {
                equipmentList.Add(new Equipment(infos[0].adwEquipID[i]));
            }
        }
    }

    /// <summary>Gives each teammate the skills the login reply lists for it.</summary>
    public void InitTeammatesSkills(CSPetSkill petSkill)
    {
        for (int i = 0; i < mCharacters.Count; i++)
        {
            mCharacters[i].SkillList = new ListView<Skill>();
        }
        for (int i = 0; i < petSkill.astSkill.Length; i++)
        {
            CSPetSkillInfo info = petSkill.astSkill[i];
            for (int j = 0; j < mCharacters.Count; j++)
            {
                if (info != null && mCharacters[j].code == info.ullPetID)
                {
                    Skill skill = new Skill();
                    skill.id = info.dwSkillID;
                    skill.Data = new SkillConf();
                    skill.Data.dwSkillID = info.dwSkillID;
                    skill.Level = info.dwLevel;
                    mCharacters[j].SkillList.Add(skill);
                }
            }
        }
    }
}
