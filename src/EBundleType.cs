/// <summary>The kind of an asset bundle, which decides its folder (see BundleMgr.GenerateBundleFullPath).</summary>
public enum EBundleType
{
    /// <summary>A character's model.</summary>
    EBundlePlayer,
    /// <summary>A character's animations (bundle name + "_anim").</summary>
    EBundlePlayerAnim,
    Prefab,
    MountsAnimationClip,
    EBundle_HeroPrefab,
    EBundle_HeroActionPrefab,
    EBundle_HeroMaster,
    EBT_COMMON_DYNAMIC,
    EBT_VIEW_SKILL_CIRCLE,
    EBT_VIEW_SKILL_ARROWS,
}
