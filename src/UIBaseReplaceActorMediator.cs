using UnityEngine;

/// <summary>
/// A deploy screen where the actors of a line-up are replaced (normal dungeon, arena, world boss):
/// the line-up's positions, the bench of actors to put in, and the confirm and close buttons.
/// Tapping a bench actor puts it into the first empty position; confirming raises ConfirmEvent.
/// </summary>
public class UIBaseReplaceActorMediator : UIBaseControl
{
    public delegate void ConfirmDelegate();

    public event ConfirmDelegate ConfirmEvent;

    /// <summary>Set while the tutorial drives this screen.</summary>
    public bool isNewbieGuide;

    /// <summary>The line-up's positions; a position is empty while its actor icon is hidden.</summary>
    public GameObject[] positionItems = new GameObject[0];
    public GameObject[] positionActors = new GameObject[0];

    /// <summary>The actors that can be put in.</summary>
    public GameObject[] benchItems = new GameObject[0];

    public GameObject confirmButton;

    public GameObject closeButton;

    protected override void OnPreInitialize()
    {
        for (int i = 0; i < benchItems.Length; i++)
        {
            if (benchItems[i] != null)
            {
                UIEventListener.Get(benchItems[i]).onClick = BenchClickHandler;
            }
        }
        if (confirmButton != null)
        {
            UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        }
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
    }

    protected override void OnControlDisable()
    {
        isNewbieGuide = false;
    }

    public override void OnBack()
    {
        controlEnabled = false;
    }

    public GameObject GetNewbieGuideCloseButton()
    {
        return closeButton;
    }

    public GameObject GetNewbieGuideConfirmButton()
    {
        return confirmButton;
    }

    /// <summary>The bench actor at that index (null when there is none).</summary>
    public GameObject GetNewbieGuideBenchItem(uint index)
    {
        return index < benchItems.Length ? benchItems[index] : null;
    }

    /// <summary>The first empty position of the line-up (null when it is full).</summary>
    public GameObject GetNewbieGuideEmptyItem()
    {
        int index = FirstEmptyPosition();
        return index >= 0 ? positionItems[index] : null;
    }

    private int FirstEmptyPosition()
    {
        for (int i = 0; i < positionItems.Length; i++)
        {
            if (positionItems[i] != null && (i >= positionActors.Length || positionActors[i] == null || !positionActors[i].activeSelf))
            {
                return i;
            }
        }
        return -1;
    }

    private void BenchClickHandler(GameObject go)
    {
        int index = FirstEmptyPosition();
        if (index >= 0 && index < positionActors.Length && positionActors[index] != null)
        {
            positionActors[index].SetActive(true);
            go.SetActive(false);
        }
    }

    private void ConfirmClickHandler(GameObject go)
    {
        if (ConfirmEvent != null)
        {
            ConfirmEvent();
        }
        controlEnabled = false;
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
