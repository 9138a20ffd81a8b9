using PkgCS;

/// <summary>
/// One activity: its server data, the logic that runs it and the views that show it.
/// </summary>
public class ActivityInfo
{
    /// <summary>The views of an activity; either may be null while it is not on screen.</summary>
    public class ActivityUI
    {
        public UIActivityContentPanel panel;
        public UIActivityBtn btn;
    }

    public HydraActivityInfo data;
    public ActivityDefault logic;
    public ActivityUI ui = new ActivityUI();
}
