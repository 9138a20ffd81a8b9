/*
 * Shows the family members present in the family map as a list that can be opened and closed, and
 * keeps three counter labels in step with FamilyMapManager. Awake caches the leader's role id when
 * a leader character exists, wires the open and close buttons, subscribes to the manager's
 * list-refresh and showing-count events, and fills the labels once. OnDestroy removes those
 * subscriptions if the manager still exists. Opening the list fetches a fresh member list from the
 * manager, hands it to memberList and hides the family task panel. Closing the list shows the task
 * panel again.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

/// <summary>
/// 帮派地图内的成员显示
/// </summary>
public class UIFamilyInMapPanel:MonoBehaviour
{
    enum columType
    {
        name,
        level,
        position,
        contribute,
        online,
        talkenable
    }

    /// <summary>
    /// 成员列表
    /// </summary>
    public UIFamilyInMapList memberList;

    /// <summary>
    /// 用于开启列表的按钮
    /// </summary>
    public UIEventListener enableListBtn;
    /// <summary>
    /// 用于关闭列表的按钮
    /// </summary>
    public UIEventListener disableListBtn;
    /// <summary>
    /// 列表面板 
    /// </summary>
    public GameObject listPanel;

    /// <summary>
    /// 列表中有多少个玩家
    /// </summary>
    public UILabel currentNum;
    /// <summary>
    /// 可以显示多少个其他玩家
    /// </summary>
    public UILabel currentShowNum;
    /// <summary>
    /// 最大玩家数
    /// </summary>
    public UILabel maxShowNum;

    /// <summary>
    /// Last member list fetched from FamilyMapManager, replaced on each RefreshContent call.
    /// </summary>
    ListView<FamilyInMapMemberInfo> members;

    /// <summary>
    /// Stays 0 when no leader character exists at Awake time.
    /// </summary>
    private ulong myRoleId;

    private bool init = true;

    void Awake()
    {
        if (MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter!=null)
        {
            myRoleId = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code;
        }
        if (enableListBtn != null)
        {
            enableListBtn.onClick = OnEnableListClick;
        }

        if (disableListBtn != null)
        {
            disableListBtn.onClick = OnDisableListClick;
        }

        // These subscriptions are paired with the removals in OnDestroy, so any event hooked here
        // needs a matching removal there.
        MonoSingleton<FamilyMapManager>.GetInstance().PlayerInMapListRefreshEvent += RefreshContent;
        MonoSingleton<FamilyMapManager>.GetInstance().ShowingListNumChange += OnShowingListNumChange; 
        
        if (maxShowNum!=null)
        {
            maxShowNum.text = MonoSingleton<FamilyMapManager>.GetInstance().CONST_MAX_SHOW_OTHER_PLAYER_NUM.ToString();
        }
        if(currentShowNum!=null)
        {
            currentShowNum.text = MonoSingleton<FamilyMapManager>.GetInstance().GetShowingNum().ToString();
        }

        if(currentNum!=null)
        {
            currentNum.text = MonoSingleton<FamilyMapManager>.GetInstance().GetCurrentInMapNum().ToString();
        }
    }

    void OnDestroy()
    {
        if (MonoSingleton<FamilyMapManager>.HasInstance())
        {
            MonoSingleton<FamilyMapManager>.GetInstance().PlayerInMapListRefreshEvent -= RefreshContent;
            MonoSingleton<FamilyMapManager>.GetInstance().ShowingListNumChange -= OnShowingListNumChange;
        }
    }

    public void OnEnableListClick(GameObject obj)
    {
        EnableList(true);
        // The refresh runs after the panel is shown, so the open list reflects the manager's
        // current members rather than an earlier fetch.
        RefreshContent();

        Singleton<FamilyManager>.GetInstance().ShowTaskPanel(false);
    }

    public void OnDisableListClick(GameObject obj)
    {
        EnableList(false);
        Singleton<FamilyManager>.GetInstance().ShowTaskPanel(true);
    }

    public void EnableList(bool isEnable)
    {
        // When the check passes, the list panel and close button follow isEnable and the open
        // button takes the opposite state, so only one of the two buttons is visible.
        if(memberList!=null && enableListBtn!=null && disableListBtn)
        {
            listPanel.SetActive(isEnable);
            enableListBtn.gameObject.SetActive(!isEnable);
            disableListBtn.gameObject.SetActive(isEnable);
        }
    }

    public void RefreshContent()
    {
        // A null result leaves both the list and the counter label as they were.
        members = MonoSingleton<FamilyMapManager>.GetInstance().GetFamilyInMapMemberList();
        if (members != null)
        {
            RefreshMemberList(members);
            if (currentNum != null)
            {
                // Here the counter is the size of the fetched list, while Awake seeds it from
                // GetCurrentInMapNum.
                currentNum.text = members.Count.ToString();
            }
        }
    }

    private void RefreshMemberList(ListView<FamilyInMapMemberInfo> members)
    {
        if (
            members != null && members.Count >= 0 
            && memberList != null)
        {
            memberList.RefreshContent(members);
        }
    }

    /// <summary>
    /// Handler for ShowingListNumChange; it only rewrites the label with the number the manager
    /// passes.
    /// </summary>
    void OnShowingListNumChange(int showingNum)
    {
        if (currentShowNum != null)
        {
            currentShowNum.text = showingNum.ToString();
        }
    }

}
