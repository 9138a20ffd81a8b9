using UnityEngine;

/// <summary>
/// The hall's main view: the menu whose buttons open the hall screens (UIHallManager handles
/// onButtonClick), the extended menu behind the menu button, and the slide hint.
/// </summary>
public class UIHallMainControl : UIBaseControl
{
    public GameObject friendButton;
    public GameObject deployButton;
    public GameObject dungeonButton;
    public GameObject SociatyBtn;
    public GameObject TeamActivityBtn;
    public GameObject SoulLinkBtn;
    public GameObject WingBtn;
    public UIHallMenuButton LotteryBtn;
    public GameObject taskButton;
    public GameObject backpackButton;
    public GameObject mailButton;
    public GameObject avatarShopButton;
    public GameObject tradeShopButton;
    public GameObject activityButton;

    /// <summary>The menu button, the extended menu it opens and that menu's entries.</summary>
    public GameObject menuButton;
    public GameObject extMenu;
    public GameObject[] extMenuItems = new GameObject[0];

    /// <summary>The hint that the hall can be slid sideways.</summary>
    public GameObject slideGuide;

    /// <summary>Run with the tapped menu button; the hall manager opens the screen it stands for.</summary>
    public UIEventListener.VoidDelegate onButtonClick;

    protected override void OnPreInitialize()
    {
        GameObject[] buttons = new GameObject[]
        {
            friendButton, deployButton, dungeonButton, SociatyBtn, TeamActivityBtn, SoulLinkBtn, WingBtn,
            LotteryBtn != null ? LotteryBtn.button : null, taskButton, backpackButton, mailButton,
            avatarShopButton, tradeShopButton, activityButton,
        };
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i] != null)
            {
                UIEventListener.Get(buttons[i]).onClick = ButtonClickHandler;
            }
        }
        if (menuButton != null)
        {
            UIEventListener.Get(menuButton).onClick = MenuClickHandler;
        }
        if (extMenu != null)
        {
            extMenu.SetActive(false);
        }
        ShowSlideGuide(false);
    }

    private void ButtonClickHandler(GameObject go)
    {
        if (onButtonClick != null)
        {
            onButtonClick(go);
        }
    }

    /// <summary>Opens the trade shop, as its button does (the guild-wing screen calls it too).</summary>
    public void TradeShopClickHandler(GameObject go)
    {
        ButtonClickHandler(tradeShopButton);
    }

    private void MenuClickHandler(GameObject go)
    {
        if (extMenu != null)
        {
            extMenu.SetActive(!extMenu.activeSelf);
        }
    }

    public void ShowSlideGuide(bool show)
    {
        if (slideGuide != null)
        {
            slideGuide.SetActive(show);
        }
    }

    public GameObject GetNewbieGuideMenuButton()
    {
        return menuButton;
    }

    /// <summary>The extended menu's entry at that index (null when there is none).</summary>
    public GameObject GetExtMenuGameObject(int index)
    {
        if (index < 0 || index >= extMenuItems.Length)
        {
            return null;
        }
        return extMenuItems[index];
    }

    public GameObject GetNewbieGuideExtendedMenuGameObject(uint index)
    {
        return GetExtMenuGameObject((int)index);
    }
}
