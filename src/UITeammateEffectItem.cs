using UnityEngine;

/// <summary>
/// Marks where a completion effect plays on a cell (for example when enough pieces are collected);
/// callers parent the effect under its transform.
/// </summary>
public class UITeammateEffectItem : MonoBehaviour
{
}
