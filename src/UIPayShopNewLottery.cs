/*
 * Drives one lottery box panel in the pay shop, for either the gold or the bronze box. It keeps
 * the panel's buttons, cost labels and badges in step with PayShopDataManager and sends draw
 * requests to the server. Initialize subscribes to the manager's pay-info events, Show asks for
 * fresh pay info, and PayInfoResponseHandler refreshes the labels and reveals the panel. A button
 * click sets mPurchaseType, checks coins or diamonds for a paid draw, and RequestLottery sends the
 * purchase. ResponseLottery then spends the free or given draw, hands the awards to the award
 * views and starts the box animation; the box-back methods later restore the hall and raise
 * CloseCompleteEvent.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

public class UIPayShopNewLottery : MonoBehaviour
{
    /// <summary>Which box a tutorial step points at, by the box's award type (gold: diamonds, bronze: coins).</summary>
    public enum PayShopNewLotteryType
    {
        /// <summary>
        /// The values equal the DungeonAwardType codes, so the two enums convert into each other
        /// with a plain cast.
        /// </summary>
        PayShopGold = (int)PkgData.DungeonAwardType.DAT_GOLD_ART_BOX,
        PayShopBronze = (int)PkgData.DungeonAwardType.DAT_SILVERY_ART_BOX
    }

    public delegate void PayShopNewLotteryDelegate();

    /// <summary>
    /// Raised from PlayBackComplete once the box has flown back after a draw.
    /// </summary>
    public event PayShopNewLotteryDelegate CloseCompleteEvent;

    public GameObject freeObject;
    public UIGridExtended titleGrid;
    public UILabel freeTime;
    public UILabel givenCountLab;
    public GameObject givenShowObj;
    public GameObject freeLotteryButton;
    public GameObject lotteryButton;
    public GameObject lotteryDuplicateButton;
    public UILabel onceCost;
    public UILabel duplicateCost;
    public UILabel freeCntLimit;
    public UILabel freeLabel;
    public UILabel discountLab;
    public GameObject discountObj;
    public UILabel bigAwardLbl;
    public UILabel tenFreeLbl;

    /// <summary>
    /// Layer used for the box while it animates. PlayBoxFly turns it into a layer index with log
    /// base 2, so only a mask with a single bit set gives a whole index.
    /// </summary>
    public LayerMask masterLayer;
    
    private GameObject bronzeBox = null;
    private GameObject goldBox = null;
    
    private PkgData.ShopItem mShopItem;
    /// <summary>
    /// When true, the next single draw is free. GetCurrentSingleCostType checks it first, and a
    /// successful free single draw clears it.
    /// </summary>
    private bool mIsFree = false;
    private bool mIsCanBuy = false;
    /// <summary>
    /// Combined with the gold box type in IsGoldBoxTenFree; a successful free ten-draw clears it.
    /// </summary>
    private bool mIsTenFree = false;
    /// <summary>
    /// While this is zero, UpdateGoldBoxTenFree keeps tenFreeLbl hidden.
    /// </summary>
    private int mGoleTenFreeDay = 0;
    private ulong freeTimeSec = 0;
    /// <summary>
    /// True only for the gold box with the ten-free flag set. It lets the ten-draw skip the
    /// currency check, show free text, hide the discount badge and send cost type Free.
    /// </summary>
    private bool IsGoldBoxTenFree { get { return mIsTenFree && mLotteryType == PkgData.DungeonAwardType.DAT_GOLD_ART_BOX; } }
    private PkgData.DungeonAwardType mLotteryType = PkgData.DungeonAwardType.DAT_SILVERY_ART_BOX;
    private PkgCS.BOX_PURCHASE_TYPE mPurchaseType;
    public PkgCS.BOX_PURCHASE_TYPE purchaseType
    {
        get{ return mPurchaseType; }
    }
    /// <summary>
    /// Chosen when the request is sent and kept until the reply. ResponseLottery then spends the
    /// same kind of draw (free, given or paid), even if the counts change while waiting.
    /// </summary>
    private LotteryCostType mCostType;
    /// <summary>
    /// Awards from the last successful response. The offline path and ItemFly read them to choose
    /// the award view.
    /// </summary>
    private ListView<PkgCS.CommonRandomReward> items;
    /// <summary>
    /// Set by Show and cleared by Hide or by the next pay-info reply, so only a reply that follows
    /// Show makes the panel visible.
    /// </summary>
    private bool CanShow = false;
    private bool bNeedUpdateFree = false;

    /// <summary>
    /// The box being animated, chosen in PlayBoxFly. The open, back and layer-reset steps reuse it,
    /// and most of them do nothing while it is null.
    /// </summary>
    private GameObject mCurBox = null;
    /// <summary>
    /// Set by OnceMoreHandle. The next successful draw then replays only the opening on the box
    /// already in front, instead of flying it in again.
    /// </summary>
    private bool mOnceMore = false;

    /// <summary>
    /// Assigning onClick replaces any earlier handler, so calling this again does not add duplicate
    /// handlers.
    /// </summary>
    public void PreInitialize()
    {        
        UIEventListener.Get(freeLotteryButton).onClick = FreeLotteryHandler;
        UIEventListener.Get(lotteryButton).onClick = LotteryHandler;
        UIEventListener.Get(lotteryDuplicateButton).onClick = LotteryDuplicateHandler;
    }

    /// <summary>
    /// Stores the two scene boxes, looks up the shop item for the award type and subscribes to the
    /// pay-info events. Each call adds another subscription, so every Initialize needs a matching
    /// Dispose. With no shop item for the type, later refreshes log an error and draws send
    /// nothing.
    /// </summary>
    public void Initialize(PkgData.DungeonAwardType type, GameObject goldBox, GameObject bronzeBox)
    {
        this.goldBox = goldBox;
        this.bronzeBox = bronzeBox;
        mShopItem = Singleton<PayShopDataManager>.instance.GetShopItem(type);
        mLotteryType = type;

        Singleton<PayShopDataManager>.instance.PayInfoResponseEvent += PayInfoResponseHandler;
        Singleton<PayShopDataManager>.instance.PayInfoResponseEventRes += PayInfoResponseResHandler;

        // If the panel carries a UIFollowTarget, it is anchored over the matching 3D box: the
        // bronze box for the silvery type, the gold box for any other type.
        UIFollowTarget followTarget = GetComponent<UIFollowTarget>();
        if(followTarget != null)
        {
            followTarget.gameCamera = Camera.main;
            followTarget.uiCamera = MonoSingleton<UIHallManager>.GetInstance().uiCamera;
            followTarget.target = type == PkgData.DungeonAwardType.DAT_SILVERY_ART_BOX ? bronzeBox.transform : goldBox.transform;
        }
    }

    /// <summary>
    /// The panel is not activated here. PayInfoResponseHandler activates it when the pay-info reply
    /// arrives while CanShow is still set.
    /// </summary>
    public void Show()
    {        
        CanShow = true;

        Singleton<PayShopDataManager>.instance.InvalidatePayInfo();
        Singleton<PayShopDataManager>.instance.RequsetPayInfo();
    }

    /// <summary>
    /// Clearing CanShow keeps a reply that arrives after Hide from reopening the panel.
    /// </summary>
    public void Hide()
    {
        CanShow = false;
        gameObject.SetActive(false);
    }

    public void Dispose()
    {
        Singleton<PayShopDataManager>.instance.PayInfoResponseEvent -= PayInfoResponseHandler;
        Singleton<PayShopDataManager>.instance.PayInfoResponseEventRes -= PayInfoResponseResHandler;
    }

    /// <summary>
    /// Shows the big-award label only for the gold box and hides it for any other type; the reply
    /// itself is not read.
    /// </summary>
    private void PayInfoResponseResHandler(PkgCS.CSShopBuyCDTimeRes res)
    {
        if (bigAwardLbl != null)
        {
            if (mLotteryType == PkgData.DungeonAwardType.DAT_GOLD_ART_BOX)
            {
                if (!bigAwardLbl.gameObject.activeSelf)
                {
                    bigAwardLbl.gameObject.SetActive(true);
                }
            }
            else
            {
                bigAwardLbl.gameObject.SetActive(false);
                return;
            }
 
        }
    }

    /// <summary>
    /// Runs on every pay-info reply, even while hidden. It refreshes the given-draw badge and the
    /// buttons, then shows the panel once if Show asked for it.
    /// </summary>
    private void PayInfoResponseHandler()
    {        
        if (mShopItem == null)
        {
            ssLogger.LogError("没有这种抽奖方式");
            return;
        }

        Update(); 
        
        UpdateFree();
        
        if (CanShow)
        {
            gameObject.SetActive(true);
            CanShow = false;
        }
    }

    /// <summary>
    /// Unity calls this each time the panel becomes active. The title grid is repositioned and the
    /// ten-free hint is refreshed.
    /// </summary>
    void OnEnable()
    {        
        if(titleGrid != null)
        {
            titleGrid.Reposition();
        }

        UpdateGoldBoxTenFree();
    }

    /// <summary>
    /// Priority is free, then given, then paid. For example, mIsFree false with 2 given draws
    /// returns Given.
    /// </summary>
    private LotteryCostType GetCurrentSingleCostType()
    {
        if (mIsFree)
        {
            return LotteryCostType.Free;
        }
        else if (GetGivenLotteryCount() > 0)
        {
            return LotteryCostType.Given;
        }

        return LotteryCostType.MoneyCost;
    }

    private void UpdateFree()
    {
        LotteryCostType costType = GetCurrentSingleCostType();
        // Free and given draws both show freeLotteryButton, whose handler skips the currency
        // check.
        if (costType == LotteryCostType.Free)
        {
            lotteryButton.SetActive(false);
            freeLotteryButton.SetActive(true);
            onceCost.text = Localization.instance.Get("LotteryFree");
        }
        else if (costType == LotteryCostType.Given)
        {
            lotteryButton.SetActive(false);
            freeLotteryButton.SetActive(true);
            onceCost.text = Localization.instance.Get("LotteryGiven");
        }
        else
        {
            freeLotteryButton.SetActive(false);
            lotteryButton.SetActive(true);
            if (mShopItem != null)
            {
                onceCost.text = mShopItem.iCostValue.ToString();
            }
        }

        bool isDiscount = false;
        string pDiscountTip = string.Empty;
        // GetDuplicateCostEx fills isDiscount and the tip by reference. When the gold ten-draw is
        // free, its price is not shown and the discount badge is forced off.
        duplicateCost.text = IsGoldBoxTenFree ?
            Localization.instance.Get("LotteryFree") : Singleton<PayShopDataManager>.instance.GetDuplicateCostEx(mShopItem, ref isDiscount, ref pDiscountTip).ToString();
        isDiscount = isDiscount && !IsGoldBoxTenFree;
        if (null != discountObj) { discountObj.SetActive(isDiscount); }
        if ( isDiscount && null != discountLab) { discountLab.text = pDiscountTip; }

        if (mShopItem != null)
        {
            // Chooses one of three free-count displays. With leftFreeTimes at 0, the limit label
            // wins whenever iFreeType is 1; otherwise the free label shows while a free draw is
            // available, and freeObject shows when none is.
            int leftFreeTimes = 0;
            {
                if (leftFreeTimes <= 0 && mShopItem.iFreeType == 1)
                {
                    freeCntLimit.gameObject.SetActive(true);
                    freeObject.gameObject.SetActive(false);
                    freeLabel.gameObject.SetActive(false);
                }
                else if (mIsFree)
                {
                    freeLabel.text = string.Format("今日可免费抽取{0}/{1}次", leftFreeTimes, mShopItem.iFreeTimes);
                    freeObject.gameObject.SetActive(false);
                    freeLabel.gameObject.SetActive(true);
                    freeCntLimit.gameObject.SetActive(false);
                }
                else
                {
                    freeObject.gameObject.SetActive(true);
                    freeLabel.gameObject.SetActive(false);
                    freeCntLimit.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            freeCntLimit.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only the gold box uses the ten-free hint. It is hidden while the ten-draw is already free or
    /// while mGoleTenFreeDay is zero, and shown otherwise.
    /// </summary>
    private void UpdateGoldBoxTenFree() {

        if( mLotteryType == PkgData.DungeonAwardType.DAT_GOLD_ART_BOX &&
            tenFreeLbl != null && tenFreeLbl.gameObject != null) {
            if (mIsTenFree || mGoleTenFreeDay == 0) {
                tenFreeLbl.gameObject.SetActive(false);
            } else {
                tenFreeLbl.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Unity calls this every frame, and PayInfoResponseHandler also calls it directly for an
    /// immediate refresh. Active state and text are written only when they change, so the per-frame
    /// call does not redo UI work.
    /// </summary>
    private void Update()
    {
        if (mShopItem == null)
        {
            return;
        }

        if (null != givenShowObj)
        {
            uint givenCount = GetGivenLotteryCount();
            if (givenCount > 0)
            {
                if (!givenShowObj.activeSelf) { givenShowObj.SetActive(true); }
                if (null != givenCountLab && givenCountLab.text != givenCount.ToString()) { givenCountLab.text = givenCount.ToString(); }
            }
            else
            {
                if (givenShowObj.activeSelf) { givenShowObj.SetActive(false); }
            }
            
        }
    }

    /// <summary>
    /// A paid single draw goes through the currency check before anything is sent.
    /// </summary>
    private void LotteryHandler(GameObject go)
    {
        mPurchaseType = PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_SINGLE;
        CheckMoneyAndDiamond(null);
    }

    /// <summary>
    /// Serves both free and given single draws. RequestLottery tells the server which one through
    /// mCostType.
    /// </summary>
    private void FreeLotteryHandler(GameObject go)
    {
        mPurchaseType = PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_SINGLE;
        RequestLottery();
    }

    /// <summary>
    /// The ten-draw skips the currency check only while the gold box ten-draw is free.
    /// </summary>
    private void LotteryDuplicateHandler(GameObject go)
    {        
        mPurchaseType = PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_DUPLICATE;

        if (IsGoldBoxTenFree) {
            RequestLottery();
        } else {
            CheckMoneyAndDiamond(null);
        }
    }

    /// <summary>
    /// Online, compares the price from PayShopDataManager against diamonds for the gold box or
    /// coins for the bronze box. It sends the request only if the check passes; any other box type
    /// does nothing. The parameter fits a message-box callback and is not read.
    /// </summary>
    private void CheckMoneyAndDiamond(UIMessageBox mb)
    {
        if (Singleton<OnlineModule>.instance.IsOnline)
        {
            switch (mLotteryType)
            {
                case PkgData.DungeonAwardType.DAT_GOLD_ART_BOX:
                    CheckDiamond((int)Singleton<PayShopDataManager>.instance.GetLotteryCost(mShopItem, mPurchaseType));
                    break;
                case PkgData.DungeonAwardType.DAT_SILVERY_ART_BOX:
                    CheckMoney((int)Singleton<PayShopDataManager>.instance.GetLotteryCost(mShopItem, mPurchaseType));
                    break;
            }
        }
        else
        {
            // The offline path grants the box's award entries locally and switches the shop view
            // without contacting the server. A DAT_RAND_AWARD entry appends picks from another
            // award table to aw. Because the loop re-reads aw.Count, those appended entries are
            // granted in later passes.
            ListView<AwardData> aw = Singleton<DungeonAwardDataManager>.instance.GetDungeonAwardData(mShopItem.dwNormalBoxID);
            ListView<BaseGoods> list = new ListView<BaseGoods>();
            BaseGoods goods = null;
            for (int i = 0; aw != null && i < aw.Count; i++)
            {
                switch (aw[i].type)
                {
                    case PkgData.DungeonAwardType.DAT_HERO:
                        goods = MonoSingleton<CharacterManager>.instance.AddCharacter((uint)aw[i].param[0], (uint)aw[i].param[1]);
                        break;
                    case PkgData.DungeonAwardType.DAT_ITEM:
                        PkgCS.Item itemInfo = new PkgCS.Item();
                        itemInfo.dwId = (uint)aw[i].param[0];
                        itemInfo.dwNum = (uint)aw[i].param[1];
                        goods = MonoSingleton<BackpackManager>.instance.AddBaseItem(itemInfo);
                        break;
                    case PkgData.DungeonAwardType.DAT_EQUIPMENT:
                        PkgCS.Item equipmentInfo = new PkgCS.Item();
                        equipmentInfo.dwId = (uint)aw[i].param[0];
                        equipmentInfo.dwNum = (uint)aw[i].param[1];
                        goods = MonoSingleton<BackpackManager>.instance.AddEquipment(equipmentInfo);
                        break;
                    case PkgData.DungeonAwardType.DAT_RAND_AWARD:
                        aw.AddRange(RandomItem(Singleton<DungeonAwardDataManager>.instance.GetDungeonAwardData((uint)aw[i].param[0]), aw[i].param[1]));
                        break;
                }

                if (goods != null)
                {
                    list.Add(goods);
                }
            }

            // A single draw judges success by the goods just granted, while a ten-draw checks
            // items, the awards from the last server reply.
            Singleton<UIHallManagerRegister>.GetInstance().payShopControl.PreChangeViewType();
            if (mPurchaseType == PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_SINGLE)
            {
                if (list.Count != 0)
                {
                    Singleton<UIHallManagerRegister>.GetInstance().payShopControl.PostChangeViewType(UIPayShopNotificationConst.PayShopViewType.Award);
                }
                else
                {
                    Singleton<UIHallManagerRegister>.GetInstance().payShopControl.PostChangeViewType(UIPayShopNotificationConst.PayShopViewType.None);
                    MonoSingleton<UICommonManager>.instance.messageBoxControl.ShowMessage(Localization.instance.Get("DrawPriceNotWin"));
                }                
            }
            else if (items != null && items.Count != 0)
            {
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.PostChangeViewType(UIPayShopNotificationConst.PayShopViewType.DuplicateAward);
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.duplicateAward.StartFlyItem();
            }
            else
            {
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.PostChangeViewType(UIPayShopNotificationConst.PayShopViewType.Normal);
                MonoSingleton<UICommonManager>.instance.messageBoxControl.ShowMessage(Localization.instance.Get("DrawPriceNotWin"));
            }
        }
    }

    /// <summary>
    /// Has the shape of a message-box callback. It drops a pending "once more", so the next
    /// successful draw flies the box in again.
    /// </summary>
    private void CancelCost(UIMessageBox mb)
    {
        mOnceMore = false;
    }

    /// <summary>
    /// Makes a weighted pick: it sums the weights of the non-null entries, draws rand below the
    /// total, and walks the entries subtracting weights until rand fits. With weights 30, 50, 20
    /// and rand 40, 40 exceeds 30 and leaves 10, and 10 fits within 50, so the second entry is
    /// picked. When count is above 1, rand is not reduced after a pick, so later entries with
    /// weight at least rand are also added until count is reached.
    /// </summary>
    private ListView<AwardData> RandomItem(ListView<AwardData> datas, int count = 1)
    {
        ListView<AwardData> items = new ListView<AwardData>();

        int random = 0;
        for (int i = 0; i < datas.Count; i++)
        {
            AwardData data = datas[i];
            if (data != null)
            {
                random += data.probility;
            }
        }

        // The integer overload of Random.Range excludes the maximum, so rand lies in 0 to total
        // minus 1; a total of 0 gives 0.
        int rand = Random.Range(0, random);
        for (int i = 0; i < datas.Count; i++)
        {
            AwardData data = datas[i];
            if (data == null)
            {
                continue;
            }

            if (rand <= data.probility)
            {
                items.Add(data);

                if (items.Count == count)
                {
                    break;
                }
            }
            else
            {
                rand -= data.probility;
            }
        }

        return items;
    }

    /// <summary>
    /// Maps the shop item's iType to one of two currency labels; any other type returns null.
    /// </summary>
    private string GetCostString()
    {
        switch((PkgData.DungeonAwardType)mShopItem.iType)
        {
            case PkgData.DungeonAwardType.DAT_GOLD:
                return "金币";
            case PkgData.DungeonAwardType.DAT_CURRENCY:
                return "钻石";
        }

        return null;
    }

    private void CheckMoney(int value)
    {
        // When the check fails, nothing further happens here.
        if (UITools.CheckMoney(value))
        {
            RequestLottery();
        }
    }

    private void CheckDiamond(int value)
    {
        if (UITools.CheckDiamond(value))
        {
            RequestLottery();
        }
    }

    /// <summary>
    /// PayShopDataManager counts given draws per shop item ID; the result is 0 when there is no
    /// shop item.
    /// </summary>
    private uint GetGivenLotteryCount()
    {
        if (mShopItem != null)
        {
            return Singleton<PayShopDataManager>.GetInstance().GetGivenCount(mShopItem.dwID);
        }

        return 0;
    }

    private void AddGivenLotteryCount()
    {
        if (mShopItem != null)
        {
            // Sets the flag before changing the manager's count for this item.
            bNeedUpdateFree = true;
            Singleton<PayShopDataManager>.instance.AddGivenCount(mShopItem.dwID, 1);
        }
    }

    private void SubGivenLotteryCount()
    {
        if (mShopItem != null)
        {
            bNeedUpdateFree = true;
            Singleton<PayShopDataManager>.instance.SubGivenCount(mShopItem.dwID);
        }
    }

    private void RequestLottery()
    {
        if (mShopItem == null)
        {
            return;
        }
        {
            // The network lock is released at the start of ResponseLottery.
            MonoSingleton<UICommonManager>.instance.screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty, false);
            PkgCS.CSPKG csPkg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CSCMDID_SHOPBUYREQ);
            PkgCS.CSBoxPurchaseReq req = csPkg.stBody.stCSBoxPurchaseReq;
            if (req == null)
            {
                return;
            }

            // Defaults to MoneyCost. Single draws take the current single cost type, and ten-draws
            // become Free only when the gold ten-draw is free.
            mCostType = LotteryCostType.MoneyCost;
            if (mPurchaseType == PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_SINGLE)
            {
                mCostType = GetCurrentSingleCostType();                
            }
            else if (mPurchaseType == PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_DUPLICATE && IsGoldBoxTenFree) {
                mCostType = LotteryCostType.Free;
            }
            // The enum's numeric value is sent as an sbyte, so the values of LotteryCostType are
            // part of the message.
            req.chBounsAndFreeFlag = (sbyte)mCostType;

            req.dwBoxPurchaseID = mShopItem.dwID;

            // The current tutorial state is passed along with the message.
            bool isNewbieGuiding = MonoSingleton<NewbieGuideManager>.HasInstance() && MonoSingleton<NewbieGuideManager>.instance.isNewbieGuiding;
            MonoSingleton<SSNetwork>.instance.SendCSMsg(ref csPkg, ResponseLottery, isNewbieGuiding);
        }
    }

    /// <summary>
    /// Always releases the network lock first. On result 0 it spends the draw kind given by
    /// mCostType, stores the awards, hands them to the award views and plays the box animation.
    /// Other result codes show a message or tip, and failed sends are only logged.
    /// </summary>
    private void ResponseLottery(CSMsgResult result, PkgCS.CSPKG msg)
    {
        MonoSingleton<UICommonManager>.instance.screenLockControl.UnlockScreen();
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)PkgCS.CSCMDID.CSCMDID_SHOPBUYRES)
        {
            PkgCS.CSBoxPurchaseRes res = msg.stBody.stCSBoxPurchaseRes;
            if (res == null)
            {
                return;
            }

            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));            
            if (res.iResult == 0)
            {
                // A new default lock keeps input blocked while the box animation runs.
                MonoSingleton<UICommonManager>.instance.screenLockControl.LockScreen(UIScreenLockControl.LockType.Default, string.Empty, false);
                switch (mCostType)
                {
                    case LotteryCostType.MoneyCost:
                        break;
                    case LotteryCostType.Free:
                      // A free ten-draw clears only the ten-free flag. A free single draw lowers
                      // the manager's free count for this item and clears mIsFree.
                      if (mPurchaseType == PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_DUPLICATE &&
                        IsGoldBoxTenFree) {
                        mIsTenFree = false;
                      } else {
                        if (mShopItem != null) {
                          Singleton<PayShopDataManager>.instance.SubFreeTime(mShopItem.dwID);
                        }
                        mIsFree = false;
                      }
                        break;

                    case LotteryCostType.Given:
                        SubGivenLotteryCount();
                        break;
                }

                // Rebuilt on every success, so the views and ItemFly see only this draw's awards.
                items = new ListView<PkgCS.CommonRandomReward>();
                for (int i = 0; i < res.astAwardList.Length; i++)
                {
                    items.Add(res.astAwardList[i]);
                }

                if (mPurchaseType == PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_SINGLE)
                {
                    if (items.Count != 0 &&
                        Singleton<UIHallManagerRegister>.instance.payShopControl != null &&
                        Singleton<UIHallManagerRegister>.instance.payShopControl.award != null)
                    {
                        Singleton<UIHallManagerRegister>.instance.payShopControl.award.Initialize(mShopItem, items[0]);
                    }
                }
                else
                {
                    if (Singleton<UIHallManagerRegister>.instance.payShopControl != null &&
                        Singleton<UIHallManagerRegister>.instance.payShopControl.duplicateAward != null)
                    {
                        Singleton<UIHallManagerRegister>.instance.payShopControl.duplicateAward.Initialize(mShopItem, items);
                    }
                }
                // The box flies and opens, then the awards fly out (ItemFly), which unlocks the screen.
                PlayBoxFly();

                if (mShopItem != null)
                {
                    // Shop item types 7 and 8 report the tutorial skip condition with parameter 0
                    // and 1 respectively.
                    if (mShopItem.iType == 7)
                    {
                        MonoSingleton<NewbieGuideManager>.GetInstance().CheckSkipCondition(NewbieGuideSkipConditionType.MAINUI_OPENTYPE, 0u);
                    }
                    else if (mShopItem.iType == 8)
                    {
                        MonoSingleton<NewbieGuideManager>.GetInstance().CheckSkipCondition(NewbieGuideSkipConditionType.MAINUI_OPENTYPE, 1u);
                    }
                }

            }
            else if (NetworkMsgHandler.CheckAccountBlocked(res.iResult))
            {
                // nothing to do
            }
            else if(res.iResult == 10019)
            {
                Singleton<UnlockDataManager>.instance.ShowLockMsg(PkgCS.UNLOCK_ID_MACRO.UNLOCK_ID_SHOP, -1);
            }
            else if (res.iResult == 10674)    // 免费次数没有到
            {
                MonoSingleton<UICommonManager>.instance.messageBoxControl.ShowMessage(Localization.instance.Get("LotteryNotFreeCD"));
            }
            else if (res.iResult == 10675)   // 消费类型错误也返回免费次数没到
            {
                MonoSingleton<UICommonManager>.instance.messageBoxControl.ShowMessage(Localization.instance.Get("LotteryNotFreeTime"));
            }
            else if(res.iResult == 10900)   // 关卡功能没有解锁
            {
                MonoSingleton<UICommonManager>.instance.bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"));
            }
            else
            {
                MonoSingleton<UICommonManager>.instance.messageBoxControl.ShowMessage(Localization.instance.Get("DrawPriceError"));
            }
        }
        else
        {

            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }
    }

    private void PlayBoxFly()
    {
        // On a "once more" draw the box is already in front, so only box_open plays and the flag
        // is cleared.
        if (mOnceMore)
        {
            mOnceMore = false;
            PlayBoxOpen();
            return;
        }

        if (mLotteryType == PkgData.DungeonAwardType.DAT_SILVERY_ART_BOX)
        {
            mCurBox = bronzeBox;
        }
        else
        {
            mCurBox = goldBox;
        }

        if (mCurBox == null)
        {
            return;
        }
        
        // For example, a mask of 256, with only layer 8 set, gives log2 equal to 8, so the box and
        // its children move to layer 8.
        NGUITools.SetLayer(mCurBox, (int)Mathf.Log(masterLayer.value, 2));

        AGE.ActionManager.Instance.PlayAction("Actions/hallscene/box_move", true, false,
              mCurBox, gameObject, Camera.main.gameObject);
    }

    private void PlayBoxOpen()
    {
        if (mCurBox == null)
        {
            return;
        }

        AGE.ActionManager.Instance.PlayAction("Actions/hallscene/box_open", true, false, mCurBox, gameObject);
    }

    /// <summary>
    /// The left and right variants differ only in which back action plays. Each asks for fresh pay
    /// info so the buttons show updated counts. Each schedules PlayBackComplete after the action's
    /// length, so if the action does not start, PlayBackComplete never runs.
    /// </summary>
    public void PlayBoxLeftBack()
    {
        if (mCurBox == null)
        {
            return;
        }

        Singleton<PayShopDataManager>.GetInstance().RequsetPayInfo();
        AGE.Action boxBackAction = AGE.ActionManager.Instance.PlayAction("Actions/hallscene/box_back", true, false, mCurBox);
        if (boxBackAction != null)
        {
            // Invoke looks the method up by its name string, so renaming PlayBackComplete breaks
            // this without a compile error.
            Invoke("PlayBackComplete", boxBackAction.length);
        }
    }

    public void PlayBoxRightBack()
    {
        if (mCurBox == null)
        {
			return;
		}

        Singleton<PayShopDataManager>.GetInstance().RequsetPayInfo();
        AGE.Action boxBackAction = AGE.ActionManager.Instance.PlayAction("Actions/hallscene/box_back01", true, false, mCurBox);
        if (boxBackAction != null)
        {
            Invoke("PlayBackComplete", boxBackAction.length);
        }
    }

    /// <summary>
    /// Restores the default hall view and returns the box to payShopControl.boxLayer, converted
    /// with log2 as in PlayBoxFly. It then notifies CloseCompleteEvent listeners.
    /// </summary>
    private void PlayBackComplete()
    {
        MonoSingleton<UIHallManager>.instance.ChangeViewType(UIHallManager.ViewType.Default);
        NGUITools.SetLayer(mCurBox, (int)Mathf.Log((int)Singleton<UIHallManagerRegister>.instance.payShopControl.boxLayer, 2));
        if (CloseCompleteEvent != null)
        {
          CloseCompleteEvent();
        }
    }

    /// <summary>
    /// Chooses the award view from mPurchaseType and the last awards. Single draws start the award
    /// fly-out and ten-draws start the duplicate-award fly-out. With no awards it shows the not-won
    /// message and switches to None for a single draw or Normal for a ten-draw.
    /// </summary>
    private void ItemFly()
    {
        if (mPurchaseType == PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_SINGLE)
        {
            if (items != null && items.Count != 0)
            {
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.PostChangeViewType(UIPayShopNotificationConst.PayShopViewType.Award);
                Singleton<UIHallManagerRegister>.instance.payShopControl.award.StartFlyItem();
            }
            else
            {
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.PostChangeViewType(UIPayShopNotificationConst.PayShopViewType.None);
                MonoSingleton<UICommonManager>.instance.messageBoxControl.ShowMessage(Localization.instance.Get("DrawPriceNotWin"));
            }
        }
        else
        {
            if (items != null && items.Count != 0)
            {
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.PostChangeViewType(UIPayShopNotificationConst.PayShopViewType.DuplicateAward);
                Singleton<UIHallManagerRegister>.instance.payShopControl.duplicateAward.StartFlyItem();
            }
            else
            {
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.PostChangeViewType(UIPayShopNotificationConst.PayShopViewType.Normal);
                MonoSingleton<UICommonManager>.instance.messageBoxControl.ShowMessage(Localization.instance.Get("DrawPriceNotWin"));
            }
        }
    } 

    public void OnceMoreHandle()
    {
        // The flag is set before the handler runs, so a successful reply opens the box in place.
        // If the currency check fails, the flag stays set until CancelCost or the next successful
        // draw.
        mOnceMore = true;
        if (mPurchaseType == PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_SINGLE)
        {
            // Free and given draws both go through FreeLotteryHandler; RequestLottery works out
            // again which of the two applies.
            LotteryCostType costType = GetCurrentSingleCostType();
            if (costType == LotteryCostType.Free)
            {
                FreeLotteryHandler(null);
            }
            else if (costType == LotteryCostType.Given)
            {
                FreeLotteryHandler(null);
            }
            else
            {
                LotteryHandler(null);
            }
        }
        else
        {
            LotteryDuplicateHandler(null);
        }
    }

    /// <summary>
    /// Maps tutorial parameter 0, 1 and 2 to the free single, paid single and ten-draw buttons; any
    /// other value gives null.
    /// </summary>
    public GameObject GetNewbieGuideConfirmButton(uint param)
    {
        if (param == 0)
        {
            return freeLotteryButton;
        }
        else if (param == 1)
        {
            return lotteryButton;
        }
        else if (param == 2)
        {
            return lotteryDuplicateButton;
        }
        else
        {
            return null;
        }
    }
}
