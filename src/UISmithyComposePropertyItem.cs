using UnityEngine;

/// <summary>A property row of the forge view's left side; its labels are set in the prefab.</summary>
public class UISmithyComposePropertyItem : MonoBehaviour
{
}
