using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

/// <summary>
/// The hall's lottery window: one entry per kind of draw (UILotteryData.DisplayType). Tapping an
/// entry shows its buy buttons; a buy button draws that button's box from the server, and the
/// result of a single draw shows in singleAward. CompleteSingleEvent is raised once a single
/// draw's result is shown, CompleteCloseEvent once the window has closed.
/// </summary>
public class UILotteryControl : UIBaseControl
{
    public delegate void ChouJiangDelegate();

    public event ChouJiangDelegate CompleteCloseEvent;

    public event ChouJiangDelegate CompleteSingleEvent;

    /// <summary>The entries, indexed by UILotteryData.DisplayType (null: that draw is not offered).</summary>
    public GameObject[] chouJiangItems = new GameObject[0];

    /// <summary>The lottery box (ShopItem dwID) each entry draws, indexed like chouJiangItems.</summary>
    public uint[] boxIDs = new uint[0];

    /// <summary>The selected entry's buy buttons (UILotteryBuyButton children; the first is the single draw).</summary>
    public UIGrid BuyButtonGrid;

    public UISprite CloseBtn;

    /// <summary>The result of a single draw.</summary>
    public UILotterySingleAward singleAward;

    private UILotteryBuyButton mBuyingButton;

    protected override void OnPreInitialize()
    {
        for (int i = 0; i < chouJiangItems.Length; i++)
        {
            if (chouJiangItems[i] != null)
            {
                UIEventListener.Get(chouJiangItems[i]).onClick = ChouJiangClickHandler;
            }
        }
        if (BuyButtonGrid != null)
        {
            for (int i = 0; i < BuyButtonGrid.transform.childCount; i++)
            {
                UILotteryBuyButton button = BuyButtonGrid.transform.GetChild(i).GetComponent<UILotteryBuyButton>();
                if (button != null && button.EventListener != null)
                {
                    button.EventListener.onClick = BuyClickHandler;
                }
            }
        }
        if (CloseBtn != null)
        {
            UIEventListener.Get(CloseBtn.gameObject).onClick = CloseClickHandler;
        }
        if (singleAward != null && singleAward.confirmButton != null)
        {
            UIEventListener.Get(singleAward.confirmButton).onClick = AwardConfirmClickHandler;
        }
    }

    protected override void OnIntializeRepeat()
    {
        if (BuyButtonGrid != null)
        {
            BuyButtonGrid.gameObject.SetActive(false);
        }
        if (singleAward != null)
        {
            singleAward.gameObject.SetActive(false);
        }
    }

    protected override void OnControlDisable()
    {
        if (CompleteCloseEvent != null)
        {
            CompleteCloseEvent();
        }
    }

    public override void OnBack()
    {
        controlEnabled = false;
    }

    /// <summary>The entry of that kind of draw (null when the window does not offer it).</summary>
    public GameObject GetChouJiangByType(UILotteryData.DisplayType type)
    {
        int index = (int)type;
        if (index < 0 || index >= chouJiangItems.Length)
        {
            return null;
        }
        return chouJiangItems[index];
    }

    /// <summary>Shows the buy buttons of the tapped entry, set to draw its box.</summary>
    private void ChouJiangClickHandler(GameObject go)
    {
        int index = System.Array.IndexOf(chouJiangItems, go);
        if (BuyButtonGrid != null && index >= 0 && index < boxIDs.Length)
        {
            for (int i = 0; i < BuyButtonGrid.transform.childCount; i++)
            {
                UILotteryBuyButton button = BuyButtonGrid.transform.GetChild(i).GetComponent<UILotteryBuyButton>();
                if (button != null)
                {
                    button.boxPurchaseID = boxIDs[index];
                }
            }
            BuyButtonGrid.gameObject.SetActive(true);
            BuyButtonGrid.Reposition();
        }
    }

    private void BuyClickHandler(GameObject go)
    {
        UILotteryBuyButton button = null;
        for (Transform t = go.transform; t != null && button == null; t = t.parent)
        {
            button = t.GetComponent<UILotteryBuyButton>();
        }
        if (button == null)
        {
            return;
        }
        mBuyingButton = button;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMDID_SHOPBUYREQ);
        msg.stBody.stCSBoxPurchaseReq.dwBoxPurchaseID = button.boxPurchaseID;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnBoxPurchaseRes);
    }

    private void OnBoxPurchaseRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        UILotteryBuyButton button = mBuyingButton;
        mBuyingButton = null;
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CSCMDID_SHOPBUYRES
            || msg.stBody.stCSBoxPurchaseRes == null || msg.stBody.stCSBoxPurchaseRes.iResult != 0)
        {
            return;
        }
        if (button != null && button.single && singleAward != null)
        {
            singleAward.Show(msg.stBody.stCSBoxPurchaseRes.astAwardList);
            if (CompleteSingleEvent != null)
            {
                CompleteSingleEvent();
            }
        }
    }

    private void AwardConfirmClickHandler(GameObject go)
    {
        singleAward.gameObject.SetActive(false);
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
    }
}
