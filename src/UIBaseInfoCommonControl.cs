/// <summary>
/// The common base of the info screens' shared part (model and tab bar) that sits beside each
/// info tab, e.g. UISummonBeastInfoCommonControl.
/// </summary>
public class UIBaseInfoCommonControl : UIBaseControl
{
}
