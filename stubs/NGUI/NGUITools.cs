// Stand-in for NGUI's NGUITools: the helpers the game calls, working on the engine stand-in.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Puts the object and everything under it on the given layer.</summary>
    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            SetLayer(t.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>The box around the enabled widgets of the active objects under root (root
    /// included), in the local space of relativeTo; false when there is none.</summary>
    internal static bool CalculateBounds(Transform relativeTo, Transform root, out Vector2 min, out Vector2 max)
    {
        min = Vector2.zero;
        max = Vector2.zero;
        bool found = false;
        AddBounds(relativeTo, root, ref min, ref max, ref found);
        return found;
    }

    private static void AddBounds(Transform relativeTo, Transform t, ref Vector2 min, ref Vector2 max, ref bool found)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        foreach (UIWidget w in t.GetComponents<UIWidget>())
        {
            if (!w.enabled)
            {
                continue;
            }
            Vector3 centre = relativeTo.InverseTransformPoint(t.position);
            Vector3 scale = t.lossyScale;
            Vector3 relScale = relativeTo.lossyScale;
            float hx = w.width * 0.5f * (relScale.x == 0f ? 1f : scale.x / relScale.x);
            float hy = w.height * 0.5f * (relScale.y == 0f ? 1f : scale.y / relScale.y);
            Vector2 wMin = new Vector2(centre.x - Mathf.Abs(hx), centre.y - Mathf.Abs(hy));
            Vector2 wMax = new Vector2(centre.x + Mathf.Abs(hx), centre.y + Mathf.Abs(hy));
            if (!found)
            {
                min = wMin;
                max = wMax;
                found = true;
            }
            else
            {
                min = new Vector2(Mathf.Min(min.x, wMin.x), Mathf.Min(min.y, wMin.y));
                max = new Vector2(Mathf.Max(max.x, wMax.x), Mathf.Max(max.y, wMax.y));
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            AddBounds(relativeTo, t.GetChild(i), ref min, ref max, ref found);
        }
    }
}
