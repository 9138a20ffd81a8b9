using Assets.Scripts.Common;

/// <summary>
/// The way into the diamond store (the real-money diamond packs) from any screen, and the news
/// that diamonds were bought there.
/// </summary>
public class DiamondStoreMgr : Singleton<DiamondStoreMgr>
{
    public delegate void StoreDelegate();

    /// <summary>The screen that holds the diamond store opens it (the top-up panel with its diamond list).</summary>
    public event StoreDelegate ShowStoreEvent;

    /// <summary>A diamond pack was paid for.</summary>
    public event StoreDelegate DiamondBoughtEvent;

    /// <summary>Opens the diamond store; while real-money top-up is off, it says so instead.</summary>
    public void ShowDiamondStore(object srcUI = null)
    {
        if (!UIPayShopNotificationConst.isEnableChargeDiamond)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NotOpen"));
            return;
        }
        if (ShowStoreEvent != null)
        {
            ShowStoreEvent();
        }
    }

    /// <summary>Told whether the diamond store is showing (false: it did not open).</summary>
    public delegate void SrcUIDelegate(bool show);

    /// <summary>
    /// As ShowDiamondStore(srcUI): with hideSrcUI a screen given as srcUI is hidden while the store
    /// shows; onSrcUI is told whether the store opened.
    /// </summary>
    public void ShowDiamondStore(object srcUI, bool hideSrcUI, SrcUIDelegate onSrcUI)
    {
        bool open = UIPayShopNotificationConst.isEnableChargeDiamond;
        ShowDiamondStore(srcUI);
        UIBaseControl control = srcUI as UIBaseControl;
        if (open && hideSrcUI && control != null)
        {
            control.controlEnabled = false;
        }
        if (onSrcUI != null)
        {
            onSrcUI(open);
        }
    }

    /// <summary>Called by MarketPayManager when a purchase has been paid.</summary>
    public void OnDiamondBought()
    {
        if (DiamondBoughtEvent != null)
        {
            DiamondBoughtEvent();
        }
    }

    /// <summary>Forgets the screens listening to the store (before another role logs in).</summary>
    public void UnLoadData()
    {
        ShowStoreEvent = null;
        DiamondBoughtEvent = null;
    }
}
