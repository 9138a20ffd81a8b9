using UnityEngine;

/// <summary>
/// Clips a list's own panel (scrolling one way) against the panel of the list it sits in
/// (scrolling the other way): each frame the own clip region is cut down to the part the parent
/// panel shows, and the panel is hidden (alpha 0) while none of it is shown.
/// </summary>
public class UIDoubleClipPanel : MonoBehaviour
{
    private UIPanel mPanel;
    private UIPanel mParentPanel;
    /// <summary>The own clip region as it was at Init (centre x, y and size z, w).</summary>
    private Vector4 mOwnRegion;

    /// <summary>Starts clipping this object's UIPanel against parentPanel.</summary>
    public void Init(UIPanel parentPanel)
    {
        mParentPanel = parentPanel;
        mPanel = GetComponent<UIPanel>();
        if (mPanel != null)
        {
            mOwnRegion = mPanel.baseClipRegion;
        }
    }

    void LateUpdate()
    {
        if (mPanel == null || mParentPanel == null)
        {
            return;
        }
        Vector4 parentRegion = mParentPanel.baseClipRegion;
        if (parentRegion.z <= 0f || parentRegion.w <= 0f || mOwnRegion.z <= 0f || mOwnRegion.w <= 0f)
        {
            return;
        }
        // Both regions in this panel's space; the parent region is moved by its scroll offset.
        Vector3 parentCentre = mParentPanel.transform.TransformPoint(new Vector3(parentRegion.x + mParentPanel.clipOffset.x, parentRegion.y + mParentPanel.clipOffset.y, 0f));
        parentCentre = transform.InverseTransformPoint(parentCentre);
        float ownX = mOwnRegion.x + mPanel.clipOffset.x;
        float ownY = mOwnRegion.y + mPanel.clipOffset.y;
        float left = Mathf.Max(ownX - mOwnRegion.z / 2f, parentCentre.x - parentRegion.z / 2f);
        float right = Mathf.Min(ownX + mOwnRegion.z / 2f, parentCentre.x + parentRegion.z / 2f);
        float bottom = Mathf.Max(ownY - mOwnRegion.w / 2f, parentCentre.y - parentRegion.w / 2f);
        float top = Mathf.Min(ownY + mOwnRegion.w / 2f, parentCentre.y + parentRegion.w / 2f);
        if (right <= left || top <= bottom)
        {
            mPanel.alpha = 0f;
            return;
        }
        mPanel.alpha = 1f;
        mPanel.baseClipRegion = new Vector4((left + right) / 2f - mPanel.clipOffset.x, (bottom + top) / 2f - mPanel.clipOffset.y, right - left, top - bottom);
    }
}
