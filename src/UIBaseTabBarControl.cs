/// <summary>
/// A control with tabs, each tab showing a view of its own. Changing the view runs
/// PreChangeView (the old view is taken down in OnPreChangeView), then the change, then
/// PostChangeView (the new view is put up in OnPostChangeView).
/// </summary>
public class UIBaseTabBarControl : UIBaseControl
{
    protected void PreChangeView()
    {
        OnPreChangeView();
    }

    protected void PostChangeView()
    {
        OnPostChangeView();
    }

    /// <summary>Each show puts up the view the control is on.</summary>
    protected override void OnIntializeRepeat()
    {
        base.OnIntializeRepeat();
        PostChangeView();
    }

    protected virtual void OnPreChangeView()
    {
    }

    protected virtual void OnPostChangeView()
    {
    }
}
