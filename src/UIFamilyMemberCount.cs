/*
 * Shows the current and maximum member count for each of four officer positions, each under a
 * localized title. Awake sets the four title labels and subscribes RefreshContent to the family
 * manager's member-count-changed event. OnDestroy later unsubscribes through the same cached
 * manager. RefreshContent reads the per-position counts from the manager's family brief info and
 * writes each into the label for that position. Any label left unassigned in the inspector is
 * skipped.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyMemberCount : MonoBehaviour
{
    public UILabel title_PRESIDENT;
    public UILabel count_PRESIDENT;
    public UILabel title_VICE_PRESIDENT;
    public UILabel count_VICE_PRESIDENT;
    public UILabel title_SENIOR_STATESMAN;
    public UILabel count_SENIOR_STATESMAN;
    public UILabel title_OFFICER;
    public UILabel count_OFFICER;

    private FamilyManager familyManager;

    void Awake()
    {
        if (title_PRESIDENT != null)
        {
            title_PRESIDENT.text = Localization.instance.Get("FAMILY_PRESIDENT");
        }
        if (title_VICE_PRESIDENT != null)
        {
            title_VICE_PRESIDENT.text = Localization.instance.Get("FAMILY_VICE_PRESIDENT");
        }
        if (title_SENIOR_STATESMAN != null)
        {
            title_SENIOR_STATESMAN.text = Localization.instance.Get("FAMILY_SENIOR_STATESMAN");
        }
        if (title_OFFICER != null)
        {
            title_OFFICER.text = Localization.instance.Get("FAMILY_OFFICER");
        }

        // The cached manager is the one OnDestroy unsubscribes from. Awake itself fills no counts,
        // so count labels stay empty until the event first fires or RefreshContent is called
        // directly.
        familyManager = Singleton<FamilyManager>.GetInstance();
        familyManager.FamilyMemberCountChanged += RefreshContent;
    }

    void OnDestroy()
    {
        if (null != familyManager)
        {
            familyManager.FamilyMemberCountChanged -= RefreshContent;
        }
        
    }

    public void RefreshContent()
    {
        // If the brief info or its position array is missing, the error is logged and every count
        // label keeps its previous text.
        if (FamilyManager.GetInstance().myfamilyBriefInfo == null || FamilyManager.GetInstance().myfamilyBriefInfo.positionNums == null)
        {
            ssLogger.LogError("UIFamilyMemeberCount FamilyManager.GetInstance().myfamilyBriefInfo.positionNums null");
            return;
        }
        OfficerPositionNum[] positionNums = FamilyManager.GetInstance().myfamilyBriefInfo.positionNums;
        for (int i = 0; i < positionNums.Length; ++i)
        {
            // A null entry ends the whole refresh: entries already processed keep their new text,
            // and later entries are not written.
            if (positionNums[i] == null)
            {
                ssLogger.LogError("UIFamilyMemeberCount OfficerPositionNum null");
                return;
            }
            // Positions other than these four, such as ordinary members, match no case and are
            // ignored. Each matching entry shows as current/max, e.g. curNum 2 and maxNum 3 give
            // "2/3". If two entries share a position, the later one overwrites the label.
            switch (positionNums[i].position)
            {
                case (int)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_PRESIDENT:
                    {
                        if (count_PRESIDENT != null)
                        {
                            count_PRESIDENT.text = string.Format("{0}/{1}", positionNums[i].curNum, positionNums[i].maxNum);
                        }
                        break;
                    }
                case (int)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_VICE_PRESIDENT:
                    {
                        if(count_VICE_PRESIDENT != null)
                        {
                            count_VICE_PRESIDENT.text = string.Format("{0}/{1}", positionNums[i].curNum, positionNums[i].maxNum);
                        }
                        break;
                    }
                case (int)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_SENIOR_STATESMEN:
                    {
                        if(count_SENIOR_STATESMAN != null)
                        {
                            count_SENIOR_STATESMAN.text = string.Format("{0}/{1}", positionNums[i].curNum, positionNums[i].maxNum);
                        }
                        break;
                    }
                case (int)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_OFFICER:
                    {
                        if(count_OFFICER != null)
                        {
                            count_OFFICER.text = string.Format("{0}/{1}", positionNums[i].curNum, positionNums[i].maxNum);
                        }
                        break;
                    }
            }
        }

    }

}
