using UnityEngine;

/// <summary>A buy button of the lottery window: the box it draws, and whether it is the single draw.</summary>
public class UILotteryBuyButton : MonoBehaviour
{
    /// <summary>What is tapped to buy.</summary>
    public UIEventListener EventListener;

    public uint boxPurchaseID;

    public bool single;
}
