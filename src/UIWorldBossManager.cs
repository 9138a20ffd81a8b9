using Assets.Scripts.Common;

/// <summary>
/// The world boss hall's UI root. Its main control is loaded from its prefab the first time it is
/// asked for.
/// </summary>
public class UIWorldBossManager : UIManager<UIWorldBossManager>
{
    public UIWorldBossMainControl mMainControl;

    public UIWorldBossMainControl mainControl
    {
        get
        {
            if (mMainControl == null)
            {
                RegisterControl(ref mMainControl, "UIPrefabs/WorldBoss/UIWorldBossMainControl");
            }
            return mMainControl;
        }
    }
}
