using UnityEngine;

/// <summary>
/// Shows the particle effects of its object among the UI widgets: its renderers are drawn in the
/// order of depth, like a widget of that depth.
/// </summary>
public class UIParticleWidget : MonoBehaviour
{
    /// <summary>The widget depth the effect is drawn at.</summary>
    public int depth;

    /// <summary>Gives every renderer of the object and its children the draw order of depth.</summary>
    public void Refresh()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingOrder = depth;
        }
    }
}
