using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The guild shop, where members buy with contribution points (mHelpGongNum): syncs its slots with
/// the server and tells the screens when they or the points change.
/// </summary>
public class FamilyShopManager : Singleton<FamilyShopManager>
{
    /// <summary>The player's contribution points.</summary>
    public uint mHelpGongNum;

    private FamilyShop mFamilyNormalShop = new FamilyShop();

    public event FamilyManagerVoidEvent SyncNormalShopCompleteEvent;
    public event FamilyManagerVoidEvent FamilyHelpGongChangeHandler;

    public static FamilyShopManager Instance
    {
        get { return GetInstance(); }
    }

    public uint GetHelpGongNum()
    {
        return mHelpGongNum;
    }

    /// <summary>The guild shop as the last sync gave it.</summary>
    public FamilyShop GetFamilyNormalShop()
    {
        return mFamilyNormalShop;
    }

    /// <summary>
    /// Syncs the guild shop and the player's points; the reply raises SyncNormalShopCompleteEvent
    /// and FamilyHelpGongChangeHandler.
    /// </summary>
    public void RequestData()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_SHOP_DATA_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnShopDataRes);
    }

    private void OnShopDataRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || msg == null || msg.stHead.dwCmd != (uint)CSCMDID.CS_CMD_FAMILY_SHOP_DATA_RES)
        {
            return;
        }
        CSFamilyShopDataRes res = msg.stBody.stCSFamilyShopDataRes;
        if (res == null)
        {
            return;
        }
        if (res.iResult != 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_OPER_FAILED", res.iResult));
            return;
        }
        FamilyShop shop = new FamilyShop();
        shop.AutoRefreshTime = res.ullAutoRefreshTime;
        for (int i = 0; res.astItem != null && i < res.astItem.Length; i++)
        {
            CSFamilyShopItem slot = res.astItem[i];
            if (slot == null)
            {
                continue;
            }
            BaseShopGoods goods = BaseGoodsUtil.CreateBaseGoods((GoodsType)slot.dwGoodsType, slot.dwGoodsID, slot.dwGoodsNum) as BaseShopGoods;
            if (goods == null)
            {
                ssLogger.LogError("FamilyShopManager: goods type " + slot.dwGoodsType + " cannot be sold");
                continue;
            }
            FamilyShopItem item = new FamilyShopItem();
            item.code = slot.dwCode;
            item.baseShopGoods = goods;
            item.shopItemType = (FamilyShopItemType)slot.bItemType;
            item.cost = slot.dwCost;
            item.isSell = slot.bIsSell != 0;
            shop.itemList.Add(item);
        }
        mFamilyNormalShop = shop;
        mHelpGongNum = res.dwHelpGong;
        if (SyncNormalShopCompleteEvent != null)
        {
            SyncNormalShopCompleteEvent();
        }
        if (FamilyHelpGongChangeHandler != null)
        {
            FamilyHelpGongChangeHandler();
        }
    }
}
