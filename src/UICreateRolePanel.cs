/*
 * A row of role buttons for the create-role control, taken from ChooseRoleManager on Start.
 * Buttons are filled from CurrentPageRoles and wired to OnButtonClicked. A click moves the
 * highlight, records mLastSelectedItem, sets CurrentRoleIndex on the group control and updates the
 * voice name. The voice button plays the talk for the character last shown.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;

public class UICreateRolePanel : UIBasePanel
{
    public GameObject[] mRoleBtnList;

    private UIRoleGroupControl m_RoleGroupControl;
    private GameObject mLastSelectedItem;

    public UILabel mVoiceName;
    public GameObject PlayVoice;
    public UILabel mVoiceTitle;

    /// <summary>
    /// Character ID of the role last passed to RefreshVoiceShow; PlayVoiceClick uses it.
    /// </summary>
    private uint m_charactorID;

    void Start()
    {
        m_RoleGroupControl = MonoSingleton<ChooseRoleManager>.GetInstance().CreateRoleControl;
        InitializeButtons();

        Singleton<GameRecord>.GetInstance().RecordSpecialInfo(GameRecord.SpecialInfo.PlayWithCreateRole);
        UIEventListener.Get(PlayVoice).onClick = PlayVoiceClick;
    }

    /// <summary>
    /// With reset, every highlight is cleared and the voice is shown for the first role on the
    /// page, which must not be empty. The highlight then goes to the button at CurrentRoleIndex.
    /// </summary>
    public void RefreshAllButtons(bool reset)
    {
        if (m_RoleGroupControl == null)
        {
            return;
        }

        // 全设置为未选中
        if (reset)
        {
            for (int i = 0; i < mRoleBtnList.Length; i++)
            {
                ChangeSelected(mRoleBtnList[i], false);
            }

            // 显示第1个角色
            ListView<MainRoleSerialize.MainRole> role = m_RoleGroupControl.CurrentPageRoles;
            RefreshVoiceShow(role[0]);
        }

        // 设置单个图片是否选中
        for (int i = 0; i < mRoleBtnList.Length; i++)
        {
            ChangeSelected(mRoleBtnList[i], m_RoleGroupControl.CurrentRoleIndex == i ? true : false);
        }

        if (reset)
        {
            mLastSelectedItem = mRoleBtnList[0];
        }
    }

    public void AllButtonsMoveIn()
    {
    }

    /// <summary>
    /// Items without UICreateRoleItem or whose object is inactive are left as they are.
    /// </summary>
    private void ChangeSelected(GameObject go, bool selected)
    {
        UICreateRoleItem item = go.GetComponent<UICreateRoleItem>();
        if (item && item.gameObject.activeSelf)
        {
            item.selected = selected;
        }
    }

    void OnButtonClicked(GameObject go)
    {
        if (3 <= mRoleBtnList.Length && mRoleBtnList[2] == go)   // the third role is not open
        {
            //tip
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NotOpen"));
            return;
        }

        // Clicking the button that is already highlighted does nothing; otherwise the previous
        // highlight is cleared.
        if (mLastSelectedItem != null)
        {
            if (mLastSelectedItem == go)
            {
                return;
            }
            ChangeSelected(mLastSelectedItem, false);
        }

        ChangeSelected(go, true);
        mLastSelectedItem = go;

        // The index is applied only when it is within the page's roles. Clicking the fourth button
        // on a page of three moves the highlight but leaves CurrentRoleIndex unchanged.
        int j = -1;

        for (int i = 0; i < mRoleBtnList.Length; i++)
        {
            if (mRoleBtnList[i] == go)
            {
                j = i;
                break;
            }
        }

        if (j != -1 && m_RoleGroupControl != null && m_RoleGroupControl.CurrentPageRoles != null && j < m_RoleGroupControl.CurrentPageRoles.Count)
        {
            m_RoleGroupControl.CurrentRoleIndex = j;

            if (m_RoleGroupControl != null)
            {
                RefreshVoiceShow(m_RoleGroupControl.CurrentPageRoles[j]);
            }
        }
    }


    //-----------------------------------------------------------------
    // private methods
    //-----------------------------------------------------------------

    void InitializeButtons()
    {
        if (null != m_RoleGroupControl &&
            mRoleBtnList != null)
        {
            var roleList = m_RoleGroupControl.CurrentPageRoles;

            if (roleList != null)
            {
                // Fills only as many buttons as there are roles on the page; a throwaway Character
                // supplies each head icon.
                for (int i = 0; i < mRoleBtnList.Length && i < roleList.Count; i++)
                {
                    GameObject go = mRoleBtnList[i];
                    if (go == null)
                    {
                        continue;
                    }

                    UICreateRoleItem item = go.GetComponent<UICreateRoleItem>();
                    MainRoleSerialize.MainRole role = roleList[i];

                    if (null != item && null != role)
                    {
                        Character character = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter(role.CharacterID, 1);
                        if (character != null)
                        {
                            Texture2D texture = MonoSingleton<UIResourcesPool>.GetInstance().GetHeadTexture(character.icon);

                            item.RefreshContent(roleList[i].RoleName, texture, false);
                        }
                    }

                    if (i == m_RoleGroupControl.CurrentRoleIndex)
                    {
                        ChangeSelected(go, true);
                        mLastSelectedItem = go;
                    }
                    else
                    {
                        ChangeSelected(go, false);
                    }

                    UIEventListener.Get(go).onClick = OnButtonClicked;
                }
            }

            // Expects a non-null list with at least one role, even after the loop.
            RefreshVoiceShow(roleList[0]);
        }
    }

    void RefreshVoiceShow(MainRoleSerialize.MainRole role)
    {
        // The ID is stored even without voice data; the label is then left showing the previous
        // name.
        m_charactorID = role.CharacterID;
        if (Singleton<FMODSoundManager>.GetInstance().GetRolemData(m_charactorID) != null)
        {
            mVoiceName.text = StringHelper.BytesToString(Singleton<FMODSoundManager>.GetInstance().GetRolemData(m_charactorID).szName);
        }
    }

    private void PlayVoiceClick(GameObject go)
    {
        Singleton<FMODSoundManager>.GetInstance().PlayCharacterDetailTalk(m_charactorID);
    }



}
