using Assets.Scripts.Common;
using Billing;

/// <summary>
/// Real-money purchases through the platform's billing. The billing answers each purchase paid or
/// unpaid; only a paid one is reported on (PayFinishEvent, and the diamond store's DiamondBought).
/// </summary>
public class MarketPayManager : MonoSingleton<MarketPayManager>
{
    public delegate void PayFinishDelegate(string productName, uint num);

    public event PayFinishDelegate PayFinishEvent;

    /// <summary>
    /// Buys num of the product for price. isSubscription marks a renewing product (a month card);
    /// lockScreen holds the screen while the platform answers.
    /// </summary>
    public void Pay(string productName, uint price, uint num, bool isSubscription, bool lockScreen)
    {
        ssLogger.Log("MarketPayManager.Pay " + productName + " price " + price + " num " + num + (isSubscription ? " (subscription)" : ""));
        UIScreenLockControl screenLock = MonoSingleton<UICommonManager>.GetInstance().screenLockControl;
        if (lockScreen)
        {
            screenLock.LockScreen(UIScreenLockControl.LockType.PayShop);
        }
        bool paid = BillingService.Purchase(productName, price, num);
        if (lockScreen)
        {
            screenLock.UnlockScreen();
        }
        if (!paid)
        {
            ssLogger.Log("MarketPayManager.Pay: not paid");
            return;
        }
        if (PayFinishEvent != null)
        {
            PayFinishEvent(productName, num);
        }
        Singleton<DiamondStoreMgr>.GetInstance().OnDiamondBought();
    }
}
