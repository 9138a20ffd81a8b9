using UnityEngine;

/// <summary>
/// Marks a control's modal background that is stretched over the whole screen (its controls only
/// keep a reference to it; the stand-in screen has no size to stretch to).
/// </summary>
public class UIStretchExtended : MonoBehaviour
{
}
