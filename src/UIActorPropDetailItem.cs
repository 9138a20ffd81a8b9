using UnityEngine;

/// <summary>
/// One property row of a stats list: its name, the value it has (mLabelPreProp) and, where a
/// change is shown, the value after it (mLabelPostProp, behind mArrow).
/// </summary>
public class UIActorPropDetailItem : MonoBehaviour
{
    public UILabel mLabelPropName;
    public UILabel mLabelPreProp;
    public UILabel mLabelPostProp;
    public GameObject mArrow;

    /// <summary>Shows a property with one value and no change.</summary>
    public void RefreshAsDefault(BattleEnum.FightProType type, string value)
    {
        SetName(type);
        SetText(mLabelPreProp, value);
        ShowChange(false, string.Empty);
    }

    /// <summary>Shows a property with the value it has and, if showNext, the value after the change.</summary>
    public void RefreshContentAsOtherProp(BattleEnum.FightProType type, string value, bool showNext = false, string nextValue = "")
    {
        SetName(type);
        SetText(mLabelPreProp, value);
        ShowChange(showNext, nextValue);
    }

    /// <summary>Shows what is owned beside what would be added.</summary>
    public void RefreshInCompareStyle(BattleEnum.FightProType type, string haveValue, string addValue)
    {
        SetName(type);
        SetText(mLabelPreProp, haveValue);
        ShowChange(true, addValue);
    }

    private void SetName(BattleEnum.FightProType type)
    {
        SetText(mLabelPropName, Equipment.GetFightProTypeString(type));
    }

    private void ShowChange(bool show, string value)
    {
        if (mArrow != null)
        {
            mArrow.SetActive(show);
        }
        SetText(mLabelPostProp, show ? value : string.Empty);
    }

    private static void SetText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
