using System.Collections.Generic;

/// <summary>Orders stat rows by their stat type, as the stat table lists them.</summary>
public class UIPropItemSortCompare : IComparer<UICommonActorPropList.CommonActorPropDataItem>
{
    public int Compare(UICommonActorPropList.CommonActorPropDataItem x, UICommonActorPropList.CommonActorPropDataItem y)
    {
        if (x == null || y == null)
        {
            return (x == null ? 0 : 1) - (y == null ? 0 : 1);
        }
        return ((int)x.type).CompareTo((int)y.type);
    }
}
