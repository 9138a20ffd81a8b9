using UnityEngine;

/// <summary>
/// A cell of a goods bag: the goods it shows (baseData) and whether it is selected. Cells override
/// selected to show their own highlight.
/// </summary>
public class UIBaseBagItem : MonoBehaviour
{
    private bool mSelected;

    /// <summary>The goods the cell shows; null for an empty cell.</summary>
    public BaseGoods baseData;

    public virtual bool selected
    {
        get { return mSelected; }
        set { mSelected = value; }
    }
}
