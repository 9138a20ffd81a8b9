/*
 * Keeps a paged view of the role list. A subclass fills m_AllRoles in InitRoleGroup, then
 * Initialized computes the page count and slices the first page. The CurrentPage and
 * CurrentRoleIndex setters move through pages and slots and raise onChangePage and
 * onChangeCurrentRole with whether the Create view is current. Pages count from 1 and slots from 0
 * within a page; SelectRole maps a role in the full list back to its page and slot.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;
using PkgData;

public class UIRoleGroupControl : UIBaseControl
{
    public delegate void UIRoleGroupEvent(bool bIsCreateRole);

    public UIRoleGroupEvent onChangeCurrentRole;
    public UIRoleGroupEvent onChangePage;

    public UIRoleGroupEvent onRefresh;

    [HideInInspector]
    public int rolesMaxPerPage = 4;

    [NonSerialized]
    public int roleMaxForFree = 4;

    public bool enablePay = true;

    int m_CurrentRoleIndex = 0;

    int m_MaxPage = 1;

    protected int m_CurrentPage = 1;

    MainRoleSerialize.MainRole m_CurrentRole = null;

    /// <summary>
    /// 所有角色列表
    /// </summary>
    protected ListView<MainRoleSerialize.MainRole> m_AllRoles = null;

    ListView<MainRoleSerialize.MainRole> m_CurrentPageRoles = new ListView<MainRoleSerialize.MainRole>();

    public int CurrentRoleIndex
    {
        get
        {
            return m_CurrentRoleIndex;
        }

        set
        {
            // The assignment is ignored while the stored index is at or past rolesMaxPerPage, or
            // when value is not below the number of roles on the current page.
            if (m_CurrentRoleIndex >= rolesMaxPerPage || m_CurrentPageRoles.Count <= value)
                return;

            m_CurrentRoleIndex = value;

            if (onChangeCurrentRole != null)
            {
                bool bIsCreateRole = (MonoSingleton<ChooseRoleManager>.GetInstance().currentViewType == ChooseRoleManager.ViewType.Create);
                onChangeCurrentRole.Invoke(bIsCreateRole);
            }
        }
    }

    public MainRoleSerialize.MainRole CurrentRole
    {
        get
        {
            // Returns the role in the current slot and caches it; a slot past the page's end falls
            // back to the cached role unless the page is empty.
            if (m_CurrentPageRoles.Count > m_CurrentRoleIndex)
            {
                m_CurrentRole = m_CurrentPageRoles[m_CurrentRoleIndex];

                return m_CurrentRole;
            }
            else if (m_CurrentPageRoles.Count == 0)
            {
                return null;
            }

            return m_CurrentRole;
        }
    }

    public Character currentRole
    {
        get
        {
            if (m_CurrentPageRoles.Count > m_CurrentRoleIndex)
            {
                // Converts the in-page index to the leader's index in the full role list.
                return MonoSingleton<LeaderCharacterManager>.GetInstance().GetLeader((m_CurrentPage - 1) * rolesMaxPerPage + m_CurrentRoleIndex);
            }

            return null;
        }
    }

    public int MaxPage
    {
        get
        {
            return m_MaxPage;
        }
    }

    public int CurrentPage
    {
        get
        {
            return m_CurrentPage;
        }

        set
        {
            if (m_CurrentPage == value)
                return;

            // Pages outside 1 to m_MaxPage are rejected, and setting the same page returns early,
            // so no event fires.
            if (value > m_MaxPage || value <= 0)
                return;

            m_CurrentPage = value;
            int _fromIndex = (m_CurrentPage - 1) * rolesMaxPerPage;
            // Example: 6 roles, 4 per page, page 2 gives start 4 and count min(4, 2) = 2; a page
            // past the last role gives count 0.
            int _targetCount = Math.Min(rolesMaxPerPage, Math.Max(m_AllRoles.Count - _fromIndex, 0));

            m_CurrentPageRoles = m_AllRoles.GetRange<MainRoleSerialize.MainRole>(_fromIndex, _targetCount);

            if (onChangePage != null)
            {
                bool bIsCreateRole = (MonoSingleton<ChooseRoleManager>.GetInstance().currentViewType == ChooseRoleManager.ViewType.Create);
                onChangePage.Invoke(bIsCreateRole);
            }
        }
    }

    public void SelectRole(MainRoleSerialize.MainRole role)
    {
        int _allIndex = m_AllRoles.IndexOf(role);
        if (_allIndex == -1)
            return;

        // Example: full-list index 5 with 4 per page gives page 2, slot 1. The page is set first
        // because the slot setter checks the size of the page list that the page change replaces.
        CurrentPage = _allIndex / rolesMaxPerPage + 1;
        CurrentRoleIndex = _allIndex % rolesMaxPerPage;
    }

    public ListView<MainRoleSerialize.MainRole> CurrentPageRoles
    {
        get
        {
            return m_CurrentPageRoles;
        }
    }

    public string LimitDescript = String.Empty;

    void Awake()
    {
		var shieldFlag = MonoSingleton<Boot>.GetInstance().IsFuncOpen(PkgCS.SHIELD_UI_MACRO.SUM_CREATE_ROLE);
		if (!shieldFlag)		
        {
			roleMaxForFree = 1;
		}

        LimitDescript = Localization.instance.Get("PayAndOpen");
    }


    protected override void OnPreInitialize()
    {
        InitRoleGroup();
        Initialized(0);
    }

    protected void Initialized(int roleid = 0, int currentPage = 1)
    {
        // Zero or negative arguments fall back to slot 0 and page 1.
        m_CurrentRoleIndex = roleid <= 0 ? 0 : roleid;
        m_CurrentPage = currentPage <= 0 ? 1 : currentPage;
        int _fromIndex = (m_CurrentPage - 1) * rolesMaxPerPage;

        if (enablePay)
        {
            // The page count is the number of full pages plus one, e.g. 4 roles at 4 per page give
            // 2 pages and 3 roles give 1.
            m_MaxPage = (int)(Math.Floor((decimal)m_AllRoles.Count / (decimal)rolesMaxPerPage)) + 1;
        }
        else
        {
            // Without paying, pages cover only the free roles, e.g. roleMaxForFree 4 gives 1 page
            // and 5 would give 2.
            m_MaxPage = (int)(Math.Ceiling((decimal)roleMaxForFree / (decimal)rolesMaxPerPage));
        }


        int _targetCount = Math.Min(rolesMaxPerPage, Math.Max(m_AllRoles.Count - _fromIndex, 0));

        // An empty slice clears the existing page list instead of replacing it.
        if (_targetCount <= 0 || m_AllRoles.Count == 0)
        {
            m_CurrentPageRoles.Clear();
        }
        else
        {
            this.m_CurrentPageRoles = m_AllRoles.GetRange(_fromIndex, _targetCount);
        }
    }

    protected virtual void InitRoleGroup()
    {
        // The base version only logs an error; Initialized reads m_AllRoles.Count right after this
        // call, so an override has to assign m_AllRoles.
        ssLogger.LogError("没有初始化数据");
    }
}
