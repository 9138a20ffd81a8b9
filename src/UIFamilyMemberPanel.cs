/*
 * Coordinates the family member list, the detail pane and the per-position counts. When the
 * manager raises the member-list-changed event, RefreshContent fetches the list, sorts the local
 * player first, pushes the list to the list view and then refreshes the counts. The init flag is
 * set at startup and whenever the manager signals a reset. While it is set, the next non-empty
 * refresh auto-selects a member. Later refreshes instead re-show the manager's selected member,
 * and fall back to auto-selection if that member is no longer found. Each column header re-sorts
 * the same cached list, keeping self first, and pushes it again.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyMemberPanel : MonoBehaviour {
    public UIFamilyMemberInfo memberInfo;
    public UIFamilyMemberList memberList;
    public UIFamilyMemberCount memberCount;

    public UIEventListener nameBtn;
    public UIEventListener levelBtn;
    public UIEventListener positionBtn;
    public UIEventListener contributeBtn;
    public UIEventListener onlineBtn;
    public UIEventListener talkEnableBtn;

    private FamilyManager familyManager;
    private ListView<FamilyMemberInfo> members;

    private ulong myRoleId;

    enum columType
    {
        name = 0,
        level,
        position,
        contribute,
        online,
        talkenable,
    }

    /// <summary>
    /// The init flag is true until the first non-empty list has been shown. resetMemberListHandler
    /// sets it back to true, so the next refresh selects a member afresh.
    /// </summary>
    private bool init = true;

    void Awake()
    {
        familyManager = Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance();
        familyManager.FamilyMemberListChangeEvent += RefreshContent;
        // The player's role id is captured once and used by every sort comparer to keep the player
        // at the top.
        myRoleId = Assets.Scripts.Common.MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code;
        Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().familyResetMemberListEvent += resetMemberListHandler;

        if (nameBtn != null)
        {
            nameBtn.onClick = onNameClick;
        }
        if (levelBtn != null)
        {
            levelBtn.onClick = onLevelClick;
        }
        if (positionBtn != null)
        {
            positionBtn.onClick = onPositionClick;
        }
        if (contributeBtn != null)
        {
            contributeBtn.onClick = onContributeClick;
        }
        if (onlineBtn != null)
        {
            onlineBtn.onClick = onOnlineClick;
        }
        if (talkEnableBtn != null)
        {
            talkEnableBtn.onClick = onTalkEnableClick;
        }
    }

    void OnDestroy()
    {
        if (familyManager != null)
        {
            familyManager.FamilyMemberListChangeEvent -= RefreshContent;
        }
        // This unsubscribes through a fresh singleton lookup rather than the cached familyManager
        // field.
        Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().familyResetMemberListEvent -= resetMemberListHandler;
    }

    void resetMemberListHandler()
    {
        init = true;
    }

    public void RefreshContent()
    {
        // The sort and the later header sorts act on whatever list object GetFamilyMemberList
        // returns.
        members = Singleton<FamilyManager>.GetInstance().GetFamilyMemberList();
        SortSelfFirst();
        if (memberCount!=null)
        {
            memberCount.RefreshContent();
        }
    }

    private void RefreshMemberList(ListView<FamilyMemberInfo> members)
    {
        // A null or empty list leaves the list view and the detail pane untouched, and init stays
        // set.
        if(members != null && members.Count > 0)
        {
            if (memberList != null)
            {
                memberList.RefreshContent(members);
                if (init)
                {
                    // The first population lets the list view pick a member; the member pane is
                    // expected to update through the manager's selection event rather than here.
                    memberList.SelectOneMemeber();
                    init = false;
                }
                else
                {
                    RefreshMemeberInfo();
                }
            }
        }
    }

    private void RefreshMemeberInfo()
    {
        if (memberInfo != null)
        {
            // The selected role id is kept by the manager, so a selection survives re-sorting and
            // list refreshes.
            ulong selectRoleId = Singleton<FamilyManager>.GetInstance().selectRoleID;
            FamilyMemberInfo member = Singleton<FamilyManager>.GetInstance().GetFamilyMemberInfo(selectRoleId);
            if(member != null)
            {
                memberInfo.RefreshContent(member);
            }
            else
            {//否则随便选一个
                // The previously selected member is no longer in the family list, for example
                // after removal, so another one is picked.
                SelectOneItem();
            }
        }
    }

    private void SelectOneItem()
    {
        if (memberList != null)
        {
            memberList.SelectOneMemeber();
        }
    }

    private void SortSelfFirst()
    {
        if (members != null && members.Count > 0)
        {
            members.Sort((p1, p2) =>
            {
                // The key is whether a member is not the player. Since false sorts before true,
                // the player comes first, and all other members compare equal, so their relative
                // order is left to the sort.
                return (p1.roleId != myRoleId).CompareTo(p2.roleId != myRoleId);
            });
            RefreshMemberList(members);
        }
    }

    void onNameClick(GameObject obj)
    {
        if (members != null && members.Count > 0)
        {
            members.Sort((p1, p2) =>
            {
                int sortflag = (p1.roleId != myRoleId).CompareTo(p2.roleId != myRoleId);
                if (sortflag == 0)
                    return p1.roleName.CompareTo(p2.roleName);
                return sortflag;
            });
            RefreshMemberList(members);
        }
    }
    void onLevelClick(GameObject obj)
    {
        if (members != null && members.Count > 0)
        {
            members.Sort((p1, p2) =>
            {
                int sortflag = (p1.roleId != myRoleId).CompareTo(p2.roleId != myRoleId);
                if (sortflag == 0)
                    return p2.level.CompareTo(p1.level);
                return sortflag;
            });
            RefreshMemberList(members);
        }
    }
    void onPositionClick(GameObject obj)
    {
        if (members != null && members.Count > 0)
        {
            members.Sort((p1, p2) =>
            {
                int sortflag = (p1.roleId != myRoleId).CompareTo(p2.roleId != myRoleId);
                if (sortflag == 0)
                    return p1.position.CompareTo(p2.position);
                return sortflag;
            });
            RefreshMemberList(members);
        }
    }

    void onContributeClick(GameObject obj)
    {
        if (members != null && members.Count > 0)
        {
            members.Sort((p1, p2) =>
            {
                int sortflag = (p1.roleId != myRoleId).CompareTo(p2.roleId != myRoleId);
                if (sortflag == 0)
                    return p2.contribute.CompareTo(p1.contribute);
                return sortflag;
            });
            RefreshMemberList(members);
        }
    }

    void onOnlineClick(GameObject obj)
    {
        if (members != null && members.Count > 0)
        {
            members.Sort((p1, p2) =>
            {
                int sortflag = (p1.roleId != myRoleId).CompareTo(p2.roleId != myRoleId);
                if (sortflag == 0)
                    return p2.isOnline.CompareTo(p1.isOnline);
                return sortflag;
            });
            RefreshMemberList(members);
        }
    }

    void onTalkEnableClick(GameObject obj)
    {
        if (members != null && members.Count > 0)
        {
            members.Sort((p1, p2) =>
            {
                int sortflag = (p1.roleId != myRoleId).CompareTo(p2.roleId != myRoleId);
                if (sortflag == 0)
                    return p2.isShutup.CompareTo(p1.isShutup);
                return sortflag;
            });
            RefreshMemberList(members);
        }

    }
}
