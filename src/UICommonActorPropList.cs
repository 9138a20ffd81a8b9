using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of fighting stats: one row a stat (a copy of itemLabel, laid out by the grid on this
/// object) with its name, value and the addition, e.g. "Attack: 120 (+30)".
/// </summary>
public class UICommonActorPropList : MonoBehaviour
{
    /// <summary>One stat: its type, its value and what is added to it (a rate for a percentage stat).</summary>
    public class CommonActorPropDataItem
    {
        public BattleEnum.FightProType type;
        public float baseVal;
        public float additionVal1;
    }

    /// <summary>The row copied for each stat; kept hidden itself.</summary>
    public UILabel itemLabel;

    private List<UILabel> mRows = new List<UILabel>();

    /// <summary>Shows one row a stat of the list, in its order.</summary>
    public void RefreshList(ListView<CommonActorPropDataItem> list)
    {
        if (itemLabel == null)
        {
            return;
        }
        itemLabel.gameObject.SetActive(false);
        while (mRows.Count < list.Count)
        {
            GameObject row = Object.Instantiate(itemLabel.gameObject, transform) as GameObject;
            row.name = itemLabel.name + mRows.Count;
            mRows.Add(row.GetComponent<UILabel>());
        }
        for (int i = 0; i < mRows.Count; i++)
        {
            bool shown = i < list.Count && list[i] != null;
            mRows[i].gameObject.SetActive(shown);
            if (shown)
            {
                CommonActorPropDataItem item = list[i];
                string rowText = Equipment.GetFightProTypeString(item.type) + ": " + FormatValue(item.type, item.baseVal);
                if (item.additionVal1 != 0f)
                {
                    rowText += " (+" + FormatValue(item.type, item.additionVal1) + ")";
                }
                mRows[i].text = rowText;
            }
        }
        UIGrid grid = GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
    }

    /// <summary>A percentage stat as e.g. 12.34%, another as a whole number.</summary>
    private static string FormatValue(BattleEnum.FightProType type, float val)
    {
        if (Character.IsPrecentage(type))
        {
            return System.Math.Round(val * 100.0f, 2) + "%";
        }
        return ((int)val).ToString();
    }
}
