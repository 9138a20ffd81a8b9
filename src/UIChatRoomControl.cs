using UnityEngine;

/// <summary>
/// The chat window: one tab per conversation (a private chat with a player, or the guild chat),
/// named by its tab id; the window shows the chosen tab's partner in its title.
/// </summary>
public class UIChatRoomControl : UIBaseControl
{
    /// <summary>One conversation: its tab id and the player it is with.</summary>
    public class ChatTab
    {
        public string tabId;
        public string openId;
        public ulong roleId;
        public string roleName;
        public string iconUrl;
    }

    public UILabel titleLabel;
    public GameObject closeButton;

    private ListView<ChatTab> mTabs = new ListView<ChatTab>();
    private ChatTab mCurrentTab;

    /// <summary>The conversations open, in the order they were opened.</summary>
    public ListView<ChatTab> tabs
    {
        get { return mTabs; }
    }

    /// <summary>The conversation shown (null before any).</summary>
    public ChatTab currentTab
    {
        get { return mCurrentTab; }
    }

    protected override void OnPreInitialize()
    {
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = OnCloseClick;
        }
    }

    /// <summary>
    /// Opens the conversation of that tab id with the player (the tab already open is chosen
    /// again, with the player's details brought up to date) and shows it.
    /// </summary>
    public void AddChatTab(string openId, ulong roleId, string roleName, string iconUrl, string tabId)
    {
        ChatTab tab = null;
        for (int i = 0; i < mTabs.Count; i++)
        {
            if (mTabs[i].tabId == tabId)
            {
                tab = mTabs[i];
                break;
            }
        }
        if (tab == null)
        {
            tab = new ChatTab();
            tab.tabId = tabId;
            mTabs.Add(tab);
        }
        tab.openId = openId;
        tab.roleId = roleId;
        tab.roleName = roleName;
        tab.iconUrl = iconUrl;
        mCurrentTab = tab;
        if (titleLabel != null)
        {
            titleLabel.text = roleName;
        }
    }

    public override void OnBack()
    {
        OnCloseClick(closeButton);
    }

    private void OnCloseClick(GameObject go)
    {
        controlEnabled = false;
    }
}
