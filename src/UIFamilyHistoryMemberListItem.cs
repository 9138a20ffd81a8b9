/*
 * Fills one former member row from a FamilyHistoryMemberInfo: name, level, scaled fight point,
 * contribution, leave date, leave reason and complaint status. All labels must be assigned,
 * because none is null-checked.
 */
using UnityEngine;
using PkgCS;

/// <summary>
/// 历史成员列表项
/// </summary>
public class UIFamilyHistoryMemberListItem : ScrollViewAdapterItemBase
{
    public UILabel name;
    public UILabel level;
    public UILabel fightPoint;

    public UILabel hisoryContribute;
    public UILabel leaveTime;
    public UILabel leaveStatus;
    public UILabel ComplaintLabel;


    private FamilyHistoryMemberInfo member;
    public void RefreshContent(FamilyHistoryMemberInfo item)
    {
        // The source record is kept in a field on the row.
        member = item;
        name.text = item.roleName;
        level.text = item.level.ToString();
        // Integer division by 10, so 12345 shows as 1234.
        fightPoint.text = ((int)(item.fightPoint / 10)).ToString();
        hisoryContribute.text = item.contribute.ToString();
        // The leave time goes to GetFormatDate as a double, with "." as the separator.
        leaveTime.text = StringHelper.GetFormatDate((double)item.leaveTime,".");
        // 离开原因
        if (item.leaveStatus == 1)
        {
            // leaveStatus 1 takes the initiative key and 0 the passive key. Any other value leaves
            // the label's previous text, which on a reused row may belong to another member.
            leaveStatus.text = Localization.instance.Get("Family_Reason_Leave_Initiative");
        }
        else if (item.leaveStatus == 0)
        {
            leaveStatus.text = Localization.instance.Get("Family_Reason_Leave_Passive");
        }
        // 中被举报状态
        string appealKey = string.Empty;
        // A complaint status outside the four cases leaves the key empty, and that empty key is
        // still passed to Localization.
        switch ((PkgCS.FamilyAppealStuts)item.isComplaint)
        {
            case PkgCS.FamilyAppealStuts.FAMILY_APPEAL_STUTTS_NULL:
                appealKey = "Family_Complaint_No";
                break;
            case PkgCS.FamilyAppealStuts.FAMILY_APPEAL_STUTTS_WAITING:
                appealKey = "Family_Complaint_Yes";
                break;
            case PkgCS.FamilyAppealStuts.FAMILY_APPEAL_STUTTS_DELETED:
                appealKey = "Family_Complaint_Del";
                break;
            case PkgCS.FamilyAppealStuts.FAMILY_APPEAL_STUTTS_REVOKED:
                appealKey = "Family_Complaint_Undo";
                break;
        }
        ComplaintLabel.text = Localization.instance.Get(appealKey);
    }
    
}
