using UnityEngine;

/// <summary>
/// The map of dungeon areas: the areas (each of a kind and with an id), the panel where the
/// summon beast for summon beast battles is chosen, and the close button. A tap on an area goes
/// through ProcessObjClick to onAreaClick, which opens what the area holds.
/// </summary>
public class UIDungeonAreaControl : UIBaseControl
{
    public GameObject[] areaItems = new GameObject[0];

    /// <summary>The kind and the id of each area.</summary>
    public uint[] areaTypes = new uint[0];
    public uint[] areaIDs = new uint[0];

    public UISummonBeastChosePanel sunmmonBeastChosePanel;

    public GameObject closeButton;

    /// <summary>Run with the tapped area; the hall manager opens what the area holds.</summary>
    public UIEventListener.VoidDelegate onAreaClick;

    protected override void OnPreInitialize()
    {
        for (int i = 0; i < areaItems.Length; i++)
        {
            if (areaItems[i] != null)
            {
                UIEventListener.Get(areaItems[i]).onClick = ProcessObjClick;
            }
        }
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
    }

    public override void OnBack()
    {
        CloseClickHandler(null);
    }

    /// <summary>The area of that kind and id (null when the map has none).</summary>
    public GameObject GetAreaGameObject(uint type, uint id)
    {
        for (int i = 0; i < areaItems.Length && i < areaTypes.Length && i < areaIDs.Length; i++)
        {
            if (areaTypes[i] == type && areaIDs[i] == id)
            {
                return areaItems[i];
            }
        }
        return null;
    }

    /// <summary>Handles a tap on an area (also the one the tutorial takes over).</summary>
    public void ProcessObjClick(GameObject go)
    {
        if (onAreaClick != null)
        {
            onAreaClick(go);
        }
    }

    /// <summary>Closes the map for the hall's main view.</summary>
    private void CloseClickHandler(GameObject go)
    {
        Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Default);
    }
}
