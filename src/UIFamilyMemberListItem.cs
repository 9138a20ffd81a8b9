/*
 * One row of the family member list. RefreshContent copies a FamilyMemberInfo into the labels and
 * icons and keeps it as info. While enabled, the row listens to FamilyManager's member-selection
 * event and moves its check mark to match the selected role id.
 */
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

public class UIFamilyMemberListItem : ScrollViewAdapterItemBase
{
    public UILabel name;
    public UILabel level;
    public UILabel positon;
    public UILabel toatalcontribute;
    public UILabel totalFamilyMoney;
    public UILabel totalFamilyContruct;
    public UILabel online;
    public UISprite talkableSprite;
    public UISprite talkdisableSprite;
    public GameObject checkMark;

    private FamilyManager familyManager;
    public FamilyMemberInfo info { get; private set; }
    
    void OnEnable()
    {
        // The manager reference is taken here, so RefreshContent, which reads selectRoleID through
        // it, needs the row to have been enabled first.
        familyManager = Singleton<FamilyManager>.GetInstance();
        if (null != familyManager)
        {
            familyManager.SelectMemeberEvent += HandleSelectMemeberEvent;
        }
    }

    void OnDisable()
    {
        if (null != familyManager)
        {
            familyManager.SelectMemeberEvent -= HandleSelectMemeberEvent;
        }
    }

    public void RefreshContent(FamilyMemberInfo item)
    {
        info = item; 

        if (null != name)
        {
            name.text = item.roleName;
        }

        if (null != level)
        {
            level.text = item.level.ToString();
        }

        if (null != toatalcontribute)
        {
            toatalcontribute.text = StringHelper.convertBigNum(item.historyTotalContribute);
        }

        if (null != totalFamilyMoney)
        {
            totalFamilyMoney.text = StringHelper.convertBigNum(item.historyTotalMoney);
        }

        if (null != totalFamilyContruct)
        {
            totalFamilyContruct.text = StringHelper.convertBigNum(item.historyTotalContructPower);
        }

        if (null != positon)
        {
            positon.text = FamilyManager.GetPositionString(item.position);
        }

        if (null != checkMark)
        {
            checkMark.SetActive(item.roleId == familyManager.selectRoleID);
        }

        if (null != talkableSprite)
        {
            // isShutup 0 shows the talk icon and 1 shows the muted icon; any other value hides
            // both.
            talkableSprite.gameObject.SetActive(item.isShutup == 0);
        }

        if (null != talkdisableSprite)
        {
            talkdisableSprite.gameObject.SetActive(item.isShutup == 1);
        }

        // An online member (isOnline 1) shows the localized text for key FAMILY_ISONLINE_1. Anyone
        // else shows their last login time formatted with a dot separator.
        if (1 == item.isOnline)
        {
            if (null != online)
            {
                online.text = Localization.instance.Get("FAMILY_ISONLINE_" + item.isOnline);
            }
        }
        else
        {
            string str = StringHelper.GetFormatDate(item.lastLoginTime, ".");
            if (null != online)
            {
                online.text = str;
            }
        }
    }

    void HandleSelectMemeberEvent(ulong roleId)
    {
        // Compares against info from the last RefreshContent, so the row must be filled before a
        // selection event arrives.
        if (null != checkMark)
        {
            checkMark.SetActive(info.roleId == roleId);
        }
    }
}
