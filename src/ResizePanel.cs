using UnityEngine;

/// <summary>
/// A panel that holds the social account widgets of the login screen.
/// </summary>
public class ResizePanel : MonoBehaviour
{
}
