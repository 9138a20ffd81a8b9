using System;
using Assets.Scripts.Common;
using PkgCS;

/// <summary>The trade shops; this part sells backpack items to the shop.</summary>
public class TradeShopManager : Singleton<TradeShopManager>
{
    /// <summary>Raised when a sale succeeded (the sold items have left the backpack).</summary>
    public event Action SellCompleteEvent;

    /// <summary>Raised with the server's error code when a sale failed.</summary>
    public event Action<int> SellErrorEvent;

    /// <summary>Sells the items (id and count each) with CSCMD_SELL_ITEM_REQ.</summary>
    public void RequestSellBaseItem(ListView<BaseItem> items)
    {
        if (items == null || items.Count == 0)
        {
            return;
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_SELL_ITEM_REQ);
        CSSellItemReq req = msg.stBody.stCSSellItemReq;
        req.dwNum = (uint)items.Count;
        req.astItemList = new Item[items.Count];
        for (int i = 0; i < items.Count; i++)
        {
            req.astItemList[i] = new Item();
            req.astItemList[i].dwId = items[i].id;
            req.astItemList[i].dwNum = items[i].num;
        }
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            OnSellBaseItemRes(result, res, req);
        });
    }

    private void OnSellBaseItemRes(CSMsgResult result, CSPKG msg, CSSellItemReq req)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSSellItemRes == null)
        {
            return;
        }
        int code = msg.stBody.stCSSellItemRes.iResult;
        if (code != 0)
        {
            if (SellErrorEvent != null)
            {
                SellErrorEvent(code);
            }
            return;
        }
        for (int i = 0; i < req.astItemList.Length; i++)
        {
            MonoSingleton<BackpackManager>.GetInstance().RemoveBaseItem(req.astItemList[i].dwId, req.astItemList[i].dwNum);
        }
        if (SellCompleteEvent != null)
        {
            SellCompleteEvent();
        }
    }
}
