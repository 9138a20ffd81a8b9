/*
 * The friend-invite step of family creation. It lists the in-game friends from FamilyManager,
 * shows the invite count out of 30, and gives back and confirm buttons. While the panel is enabled
 * it listens for invite-count changes and for refresh notices from the manager, and a tab change
 * also reloads the list. OnDestroy frees the list's pooled prefab and clears the manager's friend
 * list.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyCreateFriendPanel : MonoBehaviour
{
    public UIEventListener confirmBtn;
    public UIEventListener prevBtn;
    public UILabel friendNumbLbl;
    public UILabel NofriendNumbLbl;
    public UITabBarItem platformItem;
    public UITabBar tabBar;

    /// <summary>
    /// Holds the current tab index as a friend type; it chooses only the empty-list text.
    /// </summary>
    FamilyFriendType mFriendType;
    FamilyManager familyManger;

    ListView<FamilyFriendInfo> _sortFriendList;
    public delegate void PrevBtnDelegate(FamilyCreatePanelType type);
    public delegate void NextDelegate();
    public NextDelegate onNextClick;
    public UIFamilyCreateFriendList friendList;
    public PrevBtnDelegate onPrevBtnClick;
    string platformstr;

    void OnPrevHandler(GameObject go)
    {
        if (onPrevBtnClick != null)
        {
            // Back from the friend step leads to the name step.
            onPrevBtnClick(FamilyCreatePanelType.Name);
        }
    }

    void OnConfirmHandler(GameObject go)
    {
        if (confirmBtn != null && confirmBtn.collider != null)
        {
            // Turning off the confirm collider stops a second tap from raising onNextClick twice.
            confirmBtn.collider.enabled = false;
        }
        if (onNextClick != null)
        {
            onNextClick();
        }
    }

    void Awake()
    {
        if (confirmBtn != null)
        {
            confirmBtn.onClick = OnConfirmHandler;
        }

        if (prevBtn != null)
        {
            prevBtn.onClick = OnPrevHandler;
        }

        if (tabBar != null)
        {
            // The tab is set without raising events; the default friend type has the value 0,
            // which matches the reset in OnEnable.
            tabBar.SetCurrentIndex((int)mFriendType, false);
            tabBar.StateChangeEvent += TabBarChangeHandler;
        }

        if (null != platformItem)
        {
            platformstr = Localization.instance.Get("QQFriend");
            platformItem.SetText(platformstr);
        }

        // Starts the counter at 0/30 before the manager reports any count.
        OnInviteNumChange(0);
    }

    void OnEnable()
    {
        familyManger = FamilyManager.GetInstance();
        // Subscribed on enable and removed on disable, so a hidden panel gets no count or refresh
        // calls.
        familyManger.InviteNumChange += OnInviteNumChange;
        familyManger.RefreshFriendPanel += RefreshByNTF;

        //设置选中游戏内好友
        if (tabBar != null)
        {
            tabBar.currentIndex = 0;
        }
    }

    void OnDisable()
    {
        if (familyManger != null)
        {
            familyManger.InviteNumChange -= OnInviteNumChange;
            familyManger.RefreshFriendPanel -= RefreshByNTF;
        }
    }


    void RefreshByNTF()
    {
        RefreshContent();
    }

    void OnInviteNumChange(int num)
    {
        if (friendNumbLbl != null)
        {
            // 30 is written directly here as the maximum shown to the player.
            friendNumbLbl.text = string.Format("{0}/{1}", num, 30);
        }
    }

    void TabBarChangeHandler()
    {
        mFriendType = (FamilyFriendType)tabBar.currentIndex;
        ChangeFamilyListType(mFriendType);
    }

    void ChangeFamilyListType(FamilyFriendType viewType)
    {
        RefreshContent();
    }

    public void RefreshContent()
    {
        // A hidden panel skips the refresh; it updates after a later tab change or manager notice.
        if (!gameObject.activeSelf)
        {
            return;
        }
        // The list is always filled with role friends, whichever tab is selected; passing false
        // shows game names in the rows.
        ListView<FamilyFriendInfo> roleFriends = FamilyManager.GetInstance().GetFriendList(FamilyFriendType.FamilyInvitedType_RoleFriend);
        if (friendList != null)
        {
            friendList.RefreshContent(roleFriends, false);
        }
        if (roleFriends.Count == 0)
        {
            if (NofriendNumbLbl != null)
            {
                NofriendNumbLbl.gameObject.SetActive(true);
                if (mFriendType == FamilyFriendType.FamilyInvitedType_RoleFriend)
                {
                    NofriendNumbLbl.text = Localization.instance.Get("CREATE_FAMILY_NO_GAME_FRIEND");
                }
                else if (mFriendType == FamilyFriendType.FamilyInvitedType_SocialFriend)
                {
                    NofriendNumbLbl.text = Localization.instance.Get("CREATE_FAMILY_NO_SOCIAL_FRIEND", platformstr);
                }
            }
        }
        else
        {
            if (NofriendNumbLbl != null)
            {
                NofriendNumbLbl.gameObject.SetActive(false);
            }
        }
    }

    private void OnDestroy()
    {
        if (friendList != null)
        {
            friendList.OnDispose();
        }
        if (familyManger != null)
        {
            familyManger.ClearFriendList();
        }
    }
}
