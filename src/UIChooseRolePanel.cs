/*
 * Draws one page of role slots for either choosing or creating a role, depending on panelType, and
 * keeps the slot highlight in step with the role group control. Start binds to the control from
 * ChooseRoleManager, hooks its page, refresh and current-role events, registers the two slot
 * prefabs and draws the first page. Each page holds four slots: existing roles, then empty free
 * slots, then locked slots. Clicking a role slot sets the control's current role, and clicking a
 * free slot can switch to the create-role scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Scripts.Common;
using System.Linq;
using MainRoleSerialize;

public class UIChooseRolePanel : UIBasePanel
{
    public enum PanelType
    {
        CHOOSE_ROLE,
        CHOOSE_PROFESSION
    }
    
    public PanelType panelType;

    /// <summary>
    /// Slots drawn per page, however many roles the page holds.
    /// </summary>
    private const int LIST_ITEM_NUM = 4;

    private List<GameObject> mRoleBtnList;

    private UIRoleGroupControl m_RoleGroupControl;

    public GameObject scrollNextButton;
    public GameObject scrollPreButton;
    public UILabel scrollPageLabel;

    private int mNormalPrefabID;
    private int mLockPrefabID;

    public Transform buttonList;

    private string mNormalItemPrefabPath = "UIPrefabs/ChooseRole/UIChooseRoleListANormalItem";
    private string mLockItemPrefabPath = "UIPrefabs/ChooseRole/UIChooseRoleListBLockItem";

    /// <summary>
    /// The slot last highlighted by a click or a redraw; OnButtonClicked uses it to skip repeat
    /// clicks on the same filled slot.
    /// </summary>
    private GameObject mLastSelectedItem;

    void Start()
    {
        mRoleBtnList = new List<GameObject>();

        if (panelType == PanelType.CHOOSE_ROLE)
        {
            m_RoleGroupControl = MonoSingleton<ChooseRoleManager>.GetInstance().ChooseRoleControl;
        }
        else
        {
            m_RoleGroupControl = MonoSingleton<ChooseRoleManager>.GetInstance().CreateRoleControl;
        }

        m_RoleGroupControl.onChangePage += ChangePage;
        m_RoleGroupControl.onRefresh += ChangePage;
        m_RoleGroupControl.onChangeCurrentRole += ChangeSelected;

        UIEventListener.Get(scrollPreButton).onClick = LastPage;
        UIEventListener.Get(scrollNextButton).onClick = NextPage;

        mNormalPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mNormalItemPrefabPath);
        mLockPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mLockItemPrefabPath);

        bool bIsCreateRole = MonoSingleton<ChooseRoleManager>.GetInstance().currentViewType == ChooseRoleManager.ViewType.Create;
        ChangePage(bIsCreateRole);

        // When there are no leader characters, the first slot is clicked as if by the user.
        if (MonoSingleton<LeaderCharacterManager>.GetInstance().GetLeaderCnt() == 0)
        {
            OnButtonClicked(mRoleBtnList[0]);
        }

        Singleton<GameRecord>.GetInstance().RecordSpecialInfo(GameRecord.SpecialInfo.IN_CREATE_ROLE_UI);
    }

    private void ChangeSelected(bool bIsCreateRole)
    {
        // Each slot is highlighted exactly when its position on the page equals CurrentRoleIndex;
        // slots without a UIChooseRoleListNormalItem are left as they are.
        for (int i = 0; i < mRoleBtnList.Count; ++i)
        {
            ChangeSelected(mRoleBtnList[i], m_RoleGroupControl.CurrentRoleIndex == i ? true : false);
        }
    }

    private void ChangeSelected(GameObject go, bool selected)
    {
        UIChooseRoleListNormalItem normalItem = go.GetComponent<UIChooseRoleListNormalItem>();
        if (normalItem)
        {
            normalItem.selected = selected;
        }
    }

    private void OnButtonClicked(GameObject go)
    {
        UIChooseRoleListNormalItem normalItem = go.GetComponent<UIChooseRoleListNormalItem>();
        if (null != normalItem)
        {
            // An empty slot is handled on every click; a filled slot is handled only when it is
            // not already the last selected one.
            if (normalItem.data == null || go != this.mLastSelectedItem)
            {
                if (this.mLastSelectedItem != null)
                {
                    ChangeSelected(this.mLastSelectedItem, false);
                }

                ChangeSelected(go, true);
                this.mLastSelectedItem = go;
                int index = mRoleBtnList.IndexOf(go);
                // Free slots left on this page: with 6 free roles and 4 per page, this gives 6 on
                // page 1 and 2 on page 2.
                int roleMaxForFree = m_RoleGroupControl.roleMaxForFree - (m_RoleGroupControl.CurrentPage -1) * m_RoleGroupControl.rolesMaxPerPage;

                if (index != -1)
                {
                    if (m_RoleGroupControl.CurrentPageRoles == null) return;
                    // Positions below the page's role count pick an existing role. Positions past
                    // them but under the free limit open role creation, and only when the control
                    // is a UIChooseRoleControl.
                    if (index < m_RoleGroupControl.CurrentPageRoles.Count)
                    {
                        m_RoleGroupControl.CurrentRoleIndex = index;
                    }
                    else if (index < roleMaxForFree)
                    {
                        UIChooseRoleControl controller = m_RoleGroupControl as UIChooseRoleControl;
                        if (controller != null)
                        {
                            controller.SwitchCreateRoleScene();
                        }
                    }
                }
            }
        }
    }

    private void ChangePage(bool bIsCreateRole)
    {
        // The loop ends only when FreePrefab takes child 0 out of buttonList.
        while (buttonList.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(buttonList.GetChild(0).gameObject);
        }

        mRoleBtnList.Clear();

        ListView<MainRoleSerialize.MainRole> data = m_RoleGroupControl.CurrentPageRoles;
        if (data == null) return;
        int roleMaxForFree = m_RoleGroupControl.roleMaxForFree - (m_RoleGroupControl.CurrentPage - 1) * m_RoleGroupControl.rolesMaxPerPage;
        for (int i = 0; i < LIST_ITEM_NUM; ++i)
        {
            GameObject tempGo;
            // Each position gets a role when one exists, else an empty slot while under the free
            // limit, else a lock slot. With 1 role and a free limit of 2, positions 0 to 3 become
            // role, empty, lock, lock.
            if (i < data.Count)
            {
                tempGo = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mNormalPrefabID, buttonList, true, true, true, true);
                if (tempGo == null)
                {
                    continue;
                }
                UIChooseRoleListNormalItem normalItem = tempGo.GetComponent<UIChooseRoleListNormalItem>();
                Character c = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter(data[i].CharacterID, data[i].RoleLevel);
                // If the character cannot be created, the slot is still added but its content is
                // not refreshed.
                if (c != null && data[i] != null)
                {
                    c.name = data[i].RoleName;
                    if (normalItem != null)
                    {
                        normalItem.RefreshContent(c);
                    }
                }
            }
            else if (i < roleMaxForFree)
            {
                tempGo = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mNormalPrefabID, buttonList, true, true, true, true);
                if (tempGo == null)
                {
                    continue;
                }
                UIChooseRoleListNormalItem normalItem = tempGo.GetComponent<UIChooseRoleListNormalItem>();
                if (normalItem != null)
                {
                    normalItem.RefreshContent(null);
                }
            }
            else
            {
                tempGo = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mLockPrefabID, buttonList, true, true, true, true);
                if (tempGo == null)
                {
                    continue;
                }
                UIChooseRoleListLockItem lockItem = tempGo.GetComponent<UIChooseRoleListLockItem>();
                if (lockItem != null)
                {
                    lockItem.RefreshContent(m_RoleGroupControl.LimitDescript, 99);
                }
            }

            // The highlight and mLastSelectedItem follow CurrentRoleIndex, so a redraw keeps the
            // control's choice.
            if (i == m_RoleGroupControl.CurrentRoleIndex)
            {
                ChangeSelected(tempGo, true);
                this.mLastSelectedItem = tempGo;
            }
            else
            {
                ChangeSelected(tempGo, false);
            }

            mRoleBtnList.Add(tempGo);
            // Lock slots get this handler too, but OnButtonClicked does nothing for a slot without
            // a UIChooseRoleListNormalItem.
            UIEventListener.Get(tempGo).onClick = OnButtonClicked;
        }

        buttonList.GetComponent<UIGridExtended>().Reposition();
        // Shown as current page over MaxPage, for example 2/3.
        scrollPageLabel.text = m_RoleGroupControl.CurrentPage + "/" + m_RoleGroupControl.MaxPage;
    }

    /// <summary>
    /// 向前一页
    /// </summary>
    /// <param name="go"></param>
    private void LastPage(GameObject go)
    {
        // This only changes the control's page; the slots are redrawn when the control raises
        // onChangePage or onRefresh.
        m_RoleGroupControl.CurrentPage--;
    }

    /// <summary>
    /// 向后一页
    /// </summary>
    /// <param name="go"></param>
    private void NextPage(GameObject go)
    {
        m_RoleGroupControl.CurrentPage++;

    }

    /// <summary>
    /// 移除角色列表按钮的点击事件
    /// </summary>
    public void RemoveChooseRoleItemListaner()
    {
        // ChangePage assigns onClick again for each new slot, so clicks work again after the next
        // redraw.
        if (mRoleBtnList == null)
            return;
        for (int i = 0; i < mRoleBtnList.Count; i++)
        {
            GameObject go = mRoleBtnList[i];
            if (go != null)
            {
                UIEventListener Listener = UIEventListener.Get(go);
                if (Listener != null)
                    Listener.onClick = null;
            }
        }
    }
}
