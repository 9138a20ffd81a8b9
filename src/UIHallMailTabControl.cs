using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The mail window: one tab per kind of mail; each tab's panel (tabPanels, in ViewType order) is
/// shown while its tab is chosen.
/// </summary>
public class UIHallMailTabControl : UIBaseControl
{
    /// <summary>The mail tabs: ordinary mail, mail with items to take, event mail, raid mail.</summary>
    public enum ViewType
    {
        COMMON,
        GETABLE,
        EVT_MAIL,
        SummonChipMailView,
    }

    public GameObject[] tabPanels = new GameObject[0];
    public GameObject closeButton;

    private ViewType mCurrentViewType;

    public ViewType currentViewType
    {
        get { return mCurrentViewType; }
    }

    protected override void OnPreInitialize()
    {
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
    }

    protected override void OnIntializeRepeat()
    {
        ChangeViewType(mCurrentViewType);
    }

    /// <summary>Shows that tab's panel and hides the others.</summary>
    public void ChangeViewType(ViewType viewType)
    {
        mCurrentViewType = viewType;
        for (int i = 0; i < tabPanels.Length; i++)
        {
            if (tabPanels[i] != null)
            {
                tabPanels[i].SetActive(i == (int)viewType);
            }
        }
    }

    public override void OnBack()
    {
        CloseClickHandler(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }

    /// <summary>Hides the mail; as the hall's mail view, the view before it shows again.</summary>
    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
        if (MonoSingleton<UIHallManager>.HasInstance() && MonoSingleton<UIHallManager>.GetInstance().currentViewType == UIHallManager.ViewType.Mail)
        {
            MonoSingleton<UIHallManager>.GetInstance().BackToLastViewType();
        }
    }
}
