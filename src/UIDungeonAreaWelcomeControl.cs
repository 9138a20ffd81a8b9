using UnityEngine;

/// <summary>
/// The welcome shown the first time an area (chapter) of the dungeon map is entered, for the
/// areas that have one; Check shows it when it is due, and closing it raises CompleteEvent.
/// Which welcomes were shown is kept in PlayerPrefs.
/// </summary>
public class UIDungeonAreaWelcomeControl : UIBaseControl
{
    public delegate void WelcomeControlDelegate();

    public event WelcomeControlDelegate CompleteEvent;

    /// <summary>The areas that have a welcome.</summary>
    public int[] welcomeAreaIDs = new int[0];

    public GameObject closeButton;

    private const string ShownKey = "DungeonAreaWelcome_";

    protected override void OnPreInitialize()
    {
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
    }

    /// <summary>
    /// Whether the area has a welcome not shown yet; if so, it is shown now (and counts as shown).
    /// </summary>
    public bool Check(int areaID)
    {
        if (System.Array.IndexOf(welcomeAreaIDs, areaID) < 0 || PlayerPrefs.GetInt(ShownKey + areaID, 0) != 0)
        {
            return false;
        }
        PlayerPrefs.SetInt(ShownKey + areaID, 1);
        controlEnabled = true;
        return true;
    }

    public override void OnBack()
    {
        CloseClickHandler(closeButton);
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
        if (CompleteEvent != null)
        {
            CompleteEvent();
        }
    }
}
