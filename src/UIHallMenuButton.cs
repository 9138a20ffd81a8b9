using UnityEngine;

/// <summary>
/// A hall menu entry whose tap target (button) is a child, beside its other parts (icon, tip mark).
/// </summary>
public class UIHallMenuButton : MonoBehaviour
{
    /// <summary>What is tapped.</summary>
    public GameObject button;

    /// <summary>The mark shown when something waits behind the entry.</summary>
    public GameObject tips;
}
