// Stand-in for NGUI's UITable: lays out its active children, in the order they have, side by side
// in one row, each taking the room its widgets need.
using UnityEngine;

public class UITable : MonoBehaviour
{
    private void Start()
    {
        Reposition();
    }

    /// <summary>Places the active children now.</summary>
    public void Reposition()
    {
        float xOffset = 0f;
        Transform t = transform;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            Vector2 min;
            Vector2 max;
            if (!NGUITools.CalculateBounds(child, child, out min, out max))
            {
                min = Vector2.zero;
                max = Vector2.zero;
            }
            Vector3 pos = child.localPosition;
            // The child's left edge goes to xOffset and its top edge to 0.
            pos.x = xOffset - min.x;
            pos.y = -max.y;
            child.localPosition = pos;
            xOffset += max.x - min.x;
        }
    }
}
