using UnityEngine;

/// <summary>
/// A skill as the screens show it: its name, its description (green spans marked [g]...[/g]) and its
/// icon.
/// </summary>
public class Skill
{
    public uint id;
    public string Name;
    public string Describe;
    public Texture SkillTexture;
    /// <summary>Its row of the skill table.</summary>
    public PkgData.SkillConf Data;
    public uint Level;
    /// <summary>What it does at its owner's level (null: no row).</summary>
    public SkillGroup SkillGroup;

    /// <summary>
    /// Its description with its level's status values put in for {0}, {1} ... (the description as
    /// it is when it has no level row): the level of owner, the summon beast it belongs to, or
    /// without one (null) its own SkillGroup.
    /// </summary>
    public string GetValueDescribe(SummonBeast owner)
    {
        PkgData.SkillGroupConf data = SkillGroup == null ? null : SkillGroup.Data;
        if (owner != null)
        {
            data = Assets.Scripts.Common.Singleton<SummonBeastDataManager>.GetInstance().GetSkillGroupConf(id, owner.Level);
        }
        if (Describe == null || data == null || data.astStatus.Length == 0)
        {
            return Describe;
        }
        PkgData.SkillStatusItem[] statuses = data.astStatus;
        object[] values = new object[statuses.Length];
        for (int i = 0; i < statuses.Length; i++)
        {
            values[i] = SkillUtil.FormatStatusValue(statuses[i]);
        }
        try
        {
            return string.Format(Describe, values);
        }
        catch (System.FormatException)
        {
            return Describe;
        }
    }
}
