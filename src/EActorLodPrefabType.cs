/// <summary>
/// The detail levels of a model's prefab variants (QualityMgr.CharacterLOD; a variant is the
/// model's name + "_lod&lt;n&gt;"). VeryHigh is the lightest: when it has no variant of its own,
/// the "_lod1" variant is used before the full model.
/// </summary>
public enum EActorLodPrefabType
{
    VeryHigh = 2,
}
