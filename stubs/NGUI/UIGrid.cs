// Stand-in for NGUI's UIGrid: lays out its active children, in the order they have, in cells of
// cellWidth by cellHeight, maxPerLine to a row (0 = one row). verticalGap (space between rows) and
// pivotOffset (where the first cell sits) are the game's own additions to NGUI.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public float verticalGap;
    public Vector2 pivotOffset = Vector2.zero;

    /// <summary>Set to have the grid laid out again on its next Update.</summary>
    public bool repositionNow;

    protected virtual void Start()
    {
        Reposition();
    }

    protected virtual void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>Places the active children now.</summary>
    public virtual void Reposition()
    {
        repositionNow = false;
        int x = 0;
        int y = 0;
        foreach (Transform child in GetActiveChildren())
        {
            Vector3 pos = child.localPosition;
            pos.x = cellWidth * x + pivotOffset.x;
            pos.y = -(cellHeight + verticalGap) * y + pivotOffset.y;
            child.localPosition = pos;
            x++;
            if (maxPerLine > 0 && x >= maxPerLine)
            {
                x = 0;
                y++;
            }
        }
    }

    private List<Transform> GetActiveChildren()
    {
        List<Transform> list = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        return list;
    }
}
