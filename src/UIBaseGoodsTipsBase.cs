using UnityEngine;

/// <summary>
/// The base of a widget that shows one goods entry; it keeps the goods it shows.
/// </summary>
public class UIBaseGoodsTipsBase : MonoBehaviour
{
    protected BaseGoods baseGoods;
}
