using Assets.Scripts.Common;

/// <summary>
/// The order in which the hall's notice panels pop up; screens that cover the hall hold them back
/// while they are open (IsAllowToShow false) and let them show again when they close.
/// </summary>
public class HallNtfPanelSquence : MonoSingleton<HallNtfPanelSquence>
{
    /// <summary>Whether a hall notice panel may show now.</summary>
    public bool IsAllowToShow = true;
}
