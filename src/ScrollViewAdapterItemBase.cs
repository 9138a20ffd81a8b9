using UnityEngine;

/// <summary>A row that a ScrollViewAdapter places and refills as its list scrolls.</summary>
public class ScrollViewAdapterItemBase : MonoBehaviour
{
    /// <summary>The index of the data the row shows now (-1 before it shows any).</summary>
    public int dataIndex = -1;
}
