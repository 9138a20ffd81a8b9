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
}
