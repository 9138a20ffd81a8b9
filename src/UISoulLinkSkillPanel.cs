using UnityEngine;

/// <summary>The soul link skills: the skill shown the button that activates it and the mark shown once it is active.</summary>
public class UISoulLinkSkillPanel : MonoBehaviour
{
    public UILabel skillName;

    public GameObject confirmButton;

    /// <summary>Shown once the skill is activated.</summary>
    public GameObject activeMark;
}
