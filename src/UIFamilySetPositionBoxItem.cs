/*
 * One row in the position dialog, holding a localized title, a current/max count, a toggle and a
 * fullFlag. Init clears the flag and the toggle, then sets the title from the position assigned in
 * the inspector. The ordinary-member row shows no-limit text instead of a count. Other rows show
 * the count and, when it has reached the maximum, grey both labels and set fullFlag.
 */
using UnityEngine;

public class UIFamilySetPositionBoxItem : MonoBehaviour {

    public UILabel titleLabel;
    public UILabel countLabel;
    public UIToggle toggle;

    public bool fullFlag { get; private set; }
    public int position;

    /// <summary>
    /// The dark label color is restored whenever a row is not full, undoing the grey from an
    /// earlier Init.
    /// </summary>
    UnityEngine.Color orginColor = new UnityEngine.Color(0.133f, 0.05f, 0f, 1f);

    public void Init(OfficerPositionNum positionNum)
    {
        // The flag is cleared on every Init so a row that was full earlier is not still reported
        // as full.
        fullFlag = false;
        SetTitle(position);

        if (toggle != null)
        {
            toggle.value = false;
        }

        // With no count data or no count label, the title is set and the toggle cleared, but the
        // colors and the count text keep their previous state.
        if (positionNum == null || countLabel == null)
        {
            ssLogger.LogError("UIFamilySetPositionBoxItem OfficerPositionNum || countLabel null");
            return;
        }
        if (position == (int)PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_MEMBER)
        {
            countLabel.text = Localization.instance.Get("FAMILY_MEMBER_NO_LIMIT");
            return;
        }
        countLabel.text = string.Format("{0}/{1}",positionNum.curNum,positionNum.maxNum);
        // Only exact equality counts as full, e.g. 3/3 is full and 2/3 is not.
        if (positionNum.curNum == positionNum.maxNum)
        {
            if (countLabel != null)
            {
                countLabel.color = UnityEngine.Color.grey;
            }
            if (titleLabel != null)
            {
                titleLabel.color = UnityEngine.Color.grey;
            }
            fullFlag = true;
        }
        else
        {
            if (countLabel != null)
            {
                countLabel.color = orginColor;
            }
            if (titleLabel != null)
            {
                titleLabel.color = orginColor;
            }
        }
    }

    void SetTitle(int Position)
    {
        string titleString = string.Empty;
        // An unrecognised position leaves the title label's text unchanged.
        switch ((PkgCS.FAMILY_MEMBER_POSITION)Position)
        {
            case PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_NOT_DEAL:
                titleString = "FAMILY_POSITIONE_NOT_DEAL";
                break;
            case PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_PRESIDENT:
                titleString = "FAMILY_PRESIDENT";
                break;
            case PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_VICE_PRESIDENT:
                titleString = "FAMILY_VICE_PRESIDENT";
                break;
            case PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_SENIOR_STATESMEN:
                titleString = "FAMILY_SENIOR_STATESMAN";
                break;
            case PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_OFFICER:
                titleString = "FAMILY_OFFICER";
                break;
            case PkgCS.FAMILY_MEMBER_POSITION.FAMILY_P_MEMBER:
                titleString = "FAMILY_NORMAL_MEMBER";
                break;
            default:
                break;

        }
        if (titleString != string.Empty && titleLabel != null)
        {
            titleLabel.text = Localization.instance.Get(titleString);
        }
    }

}
