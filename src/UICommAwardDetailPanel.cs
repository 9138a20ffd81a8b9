using UnityEngine;

/// <summary>
/// The panel of an award list that tells more about one award; the list hides it when the list
/// closes.
/// </summary>
public class UICommAwardDetailPanel : MonoBehaviour
{
}
