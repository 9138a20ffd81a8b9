/*
 * Runs an avatar shop panel that lets the player preview purchasable appearance parts on a guest
 * Avatar and then buy and wear them. OnInitialize builds one tab per shop part type, and
 * RefreshData filters the catalog into one cached list per tab, which TabBarChangeHandler sorts
 * and hands to colorContent. Clicking an item changes the preview, sets the buy button, lists the
 * property bonuses and records a try-on part for the leader's fight value. Buying collects unowned
 * items into mShopCartList with totals in mCostMoney and mCostDiamond, then sends a purchase
 * request; on success the items are granted and RequestChangeAvt saves the preview. PreInitialize,
 * OnInitialize and RefreshData must run in that order before any click handler, because the
 * handlers read mDataList, mCache, mCharacter and mAvatar.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the preview Avatar, the character it belongs to, the per-part filtered item lists and the
/// current cart with its money and diamond totals; the child panels and the network responses call
/// back into it through events and delegates.
/// </summary>
public class UIAvatarShopPanel : UIBasePanel
{
    /// <summary>
    /// Instance count passed to the resource pool when the shop item prefab is registered in
    /// PreInitialize.
    /// </summary>
    private const int CHOOSE_ROLE_CUSTOM_LIST_ITEM_NUM = 4;

    /// <summary>
    /// TabBar脚本组件
    /// </summary>
    public UIAvatarShopColorContent colorContent;
    /// <summary>
    /// Its list is built from mDataList in OnInitialize, so tabBar.currentIndex is used directly as
    /// an index into mDataList throughout this class.
    /// </summary>
    public UIChooseRoleCustomTabBar tabBar;

    /// <summary>
    /// 数据列表信息
    /// </summary>
    private ListView<AvatarPartDefData> mDataList;

    /// <summary>
    /// item预制体路径
    /// </summary>
    private string mItemPrefabPath = "UIPrefabs/Avatar/UIAvtShopItem";

    /// <summary>
    /// item数量属性加成预制体路径
    /// </summary>
    private string mPropertyItemPath = "UIPrefabs/Avatar/ActorPropSingleAddItem";

    /// <summary>
    /// Pool ID of the shop item prefab, returned by UIResourcesPool.AddPrefab and handed to
    /// colorContent so it can create list items.
    /// </summary>
    private int mPrefabID;

    /// <summary>
    /// 属性加成item预制体ID
    /// </summary>
    private int mPropertyItemID;
    
    /// <summary>
    /// TabBar Content前置文本
    /// </summary>
    private string[] tabItemPreNames = new string[] 
    { 
        "头", "眉", "眼" ,"嘴","装","炫","挂","套"
    };

    /// <summary>
    /// TabBar Content后置文本
    /// </summary>
    private string[] tabItemPostNames = new string[] 
    { 
        "部", "毛", "睛" ,"唇","饰","装","饰","装"
    };

    /// <summary>
    /// guest avatar
    /// </summary>
    private Avatar mAvatar;

    /// <summary>
    /// current selected character
    /// </summary>
    private Character mCharacter;

    /// <summary>
    /// avatar item list cache
    /// </summary>
    private Dictionary<AvatarPartType, ListView<AvatarItemData>> mCache;

    /// <summary>
    /// add to shopping cart
    /// </summary>
    public GameObject confirmButton;

    /// <summary>
    /// shopping cart
    /// </summary>
    private ListView<AvatarItemData> mShopCartList;

    /// <summary>
    /// 新购物车显示的列表
    /// </summary>
    private ListView<AvatarItemData> mNewShopCartList;

    /// <summary>
    /// cost money
    /// </summary>
    private uint mCostMoney;

    /// <summary>
    ///  cost diamond
    /// </summary>
    private uint mCostDiamond;

    private string mMoneyItemName;

    private string mDiamondItemName;

    /// <summary>
    /// auto back when buy avatar
    /// </summary>
    private bool mAutoBack;

    /// <summary>
    /// ignore tab bar changing
    /// </summary>
    private bool mIgnoreToggleChange;

    public UIAvatarShopConfirmPanel confirmPanel;

    public UIAvatarShopCart shopCart;

    /// <summary>
    /// single avatar buy button
    /// </summary>
    public GameObject singleBuyButton;

    public Vector3 cameraTargetPosition;

    public Vector3 cameraTargetRotation;

    private Transform mOriginalCameraTrans;
    
    private bool mIgnoreCameraChange;

    public UILabel moneyLabel;

    public UILabel diamondLabel;

    public delegate void VoidDelegate();

    /// <summary>
    /// Raised after each change to a preview part or colour so listeners can redraw the guest
    /// avatar.
    /// </summary>
    public event VoidDelegate RefreshAvtEvent;

    /// <summary>
    /// Raised by TabBarChangeHandler when the resolved part type of the current tab is fashion.
    /// </summary>
    public event VoidDelegate FocusEvent;

    /// <summary>
    /// Last item passed to ItemChange. Both buy handlers read its fields, so an item must be
    /// selected before the buy button is used; Reset sets it back to null.
    /// </summary>
    private AvatarItemData mSelectedItemData;

    public UILabel confirmTipLabel;

    /// <summary>
    /// Badge that RefreshTip shows with the number of unowned parts worn by the preview avatar, and
    /// hides when that number is zero.
    /// </summary>
    public GameObject confirmTip;
    /// <summary>
    /// 属性增强 Prefab
    /// </summary>
    public GameObject m_objProAdd;
    /// <summary>
    /// 属性增加列表
    /// </summary>
    public Transform m_propertyAddList;
    /// <summary>
    /// 增加属性总结按钮
    /// </summary>
    public UIEventListener m_AddDetailCheckListen;
    
    /// <summary>
    /// Must run before OnInitialize, which fills mDataList created here and relies on the prefab
    /// IDs and event wiring set up below.
    /// </summary>
    public override void PreInitialize()
    {
        mDataList = new ListView<AvatarPartDefData>();

        // tabbar pre
        tabBar.PreInitialize();
        // The item prefab is registered with four pooled instances and the property row prefab
        // with one; the returned IDs are used later to take instances from the pool.
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath, CHOOSE_ROLE_CUSTOM_LIST_ITEM_NUM);
        mPropertyItemID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mPropertyItemPath, 1);
        // normal content pre
        colorContent.PreInitialize(mPrefabID);
        // Item clicks, initial item selection and colour clicks from the content list all flow
        // back into this panel through these three events.
        colorContent.NormalListClickEvent += NormalListClickHandler;
        colorContent.NormalListInitEvent += NormalListInitHandler;
        colorContent.ColorListClickEvent += ColorListClickHandler;

        // The detail button opens the total bonus view for everything currently tried on.
        m_AddDetailCheckListen.onClick = CheckTotalAddPro;
        mShopCartList = new ListView<AvatarItemData>();

        // The confirm button prices the whole preview outfit, while the single buy button prices
        // only the selected item through NewSingleBuyClickHandler.
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        UIEventListener.Get(singleBuyButton).onClick = NewSingleBuyClickHandler;
    }

    /// <summary>
    /// Builds the tab list and per-part caches from the part definitions, wires the child panels
    /// and leader events, and clears the leader's try-on state.
    /// </summary>
    protected override void OnInitialize()
    {
        // avatar item cache
        mCache = new Dictionary<AvatarPartType, ListView<AvatarItemData>>();

        // part and content map
        AvatarPartDefData[] arr = Singleton<AvatarDataManager>.GetInstance().partDefList.ToArray();
        // Null definitions are skipped, and fashion is also left out when
        // TdirManager.IsIOSCheckVersion is set.
        if (arr != null)
        {
            for (int i = 0; i < arr.Length; i++ )
            {
                AvatarPartDefData partDefData = arr[i];
                if (partDefData == null)
                {
                    continue;
                }

                if (TdirManager.IsIOSCheckVersion && partDefData.bPartType == (byte)AvatarPartType.AVATARPARTTYPE_FASHION)
                {
                    continue;
                }

                // Back hair and shoulder get no tab of their own; back hair items are merged into
                // the hair tab in RefreshData.
                if (partDefData.bPartType != (byte)AvatarPartType.AVATARPARTTYPE_BACKHAIR && partDefData.bPartType != (byte)AvatarPartType.AVATAR_PART_SHOULDER)
                {
                    mDataList.Add(arr[i]);
                    // Dictionary.Add throws on a repeated key, so two definitions with the same
                    // part type would stop initialisation here.
                    mCache.Add((AvatarPartType)partDefData.bPartType, new ListView<AvatarItemData>());
                }
            }
        }

        // start with head
        tabBar.Initialize(mDataList);
        tabBar.StateChangeEvent += TabBarChangeHandler;

        // Tab j is labelled with tabItemPreNames[j] followed by tabItemPostNames[j]; each array
        // has eight entries, so a ninth tab would index past their end.
        for (int i = tabBar.list.Count, j = 0; j < i; j++)
        {
            tabBar.list[j].SetText(tabItemPreNames[j], tabItemPostNames[j]);
        }

        tabBar.GetComponent<UIGridExtended>().Reposition();

        confirmPanel.Initialize();
        // The confirm panel's event leads to CheckMoney, which sends the purchase if both balances
        // are enough.
        confirmPanel.ConfirmEvent += ConfirmPanelConfirmHandler;

        shopCart.Initialize();
        shopCart.ConfirmEvent += ShopCartConfirmHandler;
        shopCart.CancelEvent += ShopCartCancelHandler;

        // register leader change event
        MonoSingleton<LeaderCharacterManager>.GetInstance().MoneyChangeEvent += MoneyChangeHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().DiamondChangeEvent += DiamondChangeHandler;

        // Called once directly so the money and diamond labels show current values before any
        // change event fires.
        MoneyChangeHandler();
        DiamondChangeHandler();


        // Clears ten try-on slots and stores the current total fight value as the value without
        // try-ons; AvatarAddProperty later writes into these slots and recomputes totalFightValue.
        for (int i = 0; i < 10; i++)
        {
            MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.tryOnPartID[i] = 0;
            MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.m_totalFightValueWithoutTryOn = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.totalFightValue;
        }
    }

    /// <summary>
    /// 筛选物品
    /// </summary>
    /// <param name="source"></param>
    /// <param name="target"></param>
    /// <param name="partType"></param>
    private void Filter(ListView<AvatarItemData> source, ListView<AvatarItemData> target, AvatarPartType partType)
    {
        // Appends to source each item of target that may be shown for partType and the current
        // mCharacter; target is only read. A null list on either side leaves source unchanged.
        if (null == source || null == target)
        {
            return;
        }

        // If no definition exists for partType, partData is null and the classification check at
        // the end is skipped for every item.
        AvatarPartDefData partData = Singleton<AvatarDataManager>.GetInstance().GetPartDefData(partType);

        for (int i = 0, max = target.Count; i < max; i++)
        {
            AvatarItemData item = target[i];

            if (item == null)
            {
                continue;
            }

            // Items the player owns skip all shop availability checks below, so they are listed
            // even when disabled, sold out or out of their time window.
            if (!item.own)
            {
                if (item.showInShop == AvatarItemData.SellType.Disable)
                {
                    continue;
                }

                // Any unowned item whose cost type is neither DIAMOND nor RMB is left out.
                if (item.costType != AvatarItemData.CostType.DIAMOND && item.costType != AvatarItemData.CostType.RMB)
                {
                    continue;
                }

                if (item.showInShop == AvatarItemData.SellType.TimeShow)
                {
                    // Both bounds are exclusive: an item whose startTime equals the current time
                    // is not yet shown.
                    if (UITools.Now() > item.startTime && UITools.Now() < item.endTime)
                    {

                    }
                    else
                    {
                        continue;
                    }
                }
                if (item.sellLimit)
                {
                    // For example, with limitNum 3 and sellCnt 3 the item is hidden, while sellCnt
                    // 2 keeps it. sellCnt is refreshed by ResponseRefreshAvatarCellCnt.
                    if (item.sellCnt >= item.limitNum)
                    {
                        continue;
                    }
                }
            }

            // 初始装备服 炫装同初始装备
            if (item.partType == AvatarPartType.AVATARPARTTYPE_FASHION)
            {
                // A fashion item is hidden when its partID matches slot 7 of the character's
                // original avatar config or the cloth of the current phase; Phase is used as a
                // 1-based index, so it must be at least 1.
                if (item.partID == mCharacter.originalAvtInfo.Config[7].partID )
                {
                    continue;
                }

                if (item.partID == mCharacter.professionData.astPhases[mCharacter.Phase - 1].wClothID)
                {
                    continue;
                }
            }
            // 套装中的服装同初始装备
            if (item.partType == AvatarPartType.AVATAR_PART_SUIT)
            {
                // A suit is compared by its chest part against the same two cloth IDs, so a suit
                // whose chest is already the default cloth is hidden.
                if (item.ChestPartId == mCharacter.originalAvtInfo.Config[7].partID)
                {
                    continue;
                }

                if (item.ChestPartId == mCharacter.professionData.astPhases[mCharacter.Phase - 1].wClothID)
                {
                    continue;
                }
            }

            // classifyType 0 means the item fits any character; otherwise it must match the body
            // ID, profession or sex, depending on how the part type is classified.
            if (item.classifyType != 0 && partData != null)
            {
                switch ((AvatarPartResClassify)partData.bResClassify)
                {
                    case AvatarPartResClassify.AVATARPARTTYPE_RESCLASSIFY_BODY:
                        if (item.classifyType != mCharacter.avtInfo.BodyID)
                        {
                            continue;
                        }
                        break;
                    case AvatarPartResClassify.AVATARPARTTYPE_RESCLASSIFY_PROFESSION:
                        if (item.classifyType != (uint)mCharacter.ProfessionType)
                        {
                            continue;
                        }
                        break;
                    case AvatarPartResClassify.AVATARPARTTYPE_RESCLASSIFY_SEX:
                        if (item.classifyType != mCharacter.avtInfo.Sex)
                        {
                            continue;
                        }
                        break;
                    default:
                        break;
                }
            }

            // Items reach this point only after every applicable check passed; no duplicate check
            // is made, so an item present in target twice is added twice.
            source.Add(item);
        }
    }

    /// <summary>
    /// Clears the selection and closes the shop cart before RefreshData loads a new character.
    /// </summary>
    private void Reset()
    {
        mSelectedItemData = null;

        mIgnoreToggleChange = true;
        mIgnoreToggleChange = false;

        shopCart.Close();

        mIgnoreCameraChange = true;
        mIgnoreCameraChange = false;
    }

    /// <summary>
    /// 外部初始化玩数
    /// </summary>
    /// <param name="character"></param>
    /// <param name="avatar"></param>
    public void RefreshData(Character character, Avatar avatar, bool resetIndex = true)
    {
        // Reloads all per-tab item lists for the given character and preview avatar; both are
        // stored before any request or filter runs, because the cell count request and Filter read
        // mCharacter.
        Reset();

        mCharacter = character;
        mAvatar = avatar;

        // The sell count request is sent before filtering, so Filter uses the sellCnt values
        // already stored; its response updates counts and then calls TabBarChangeHandler.
        RequestRefreshAvatarCellCnt();

        // Cached lists are cleared in place instead of replaced, so list objects already handed
        // out stay the same instances.
        Dictionary<AvatarPartType, ListView<AvatarItemData>>.Enumerator it = mCache.GetEnumerator();
        while (it.MoveNext())
        {
            it.Current.Value.Clear();
        }

        for (int i = 0; i < mDataList.Count; i++)
        {
            AvatarPartDefData data = mDataList[i];
            if (data == null)
            {
                continue;
            } 

            ListView<AvatarItemData> cache = new ListView<AvatarItemData>();
            
             // Only part types that got a cache entry in OnInitialize are filled.
             if (mCache.TryGetValue((AvatarPartType)data.bPartType, out cache))
            {
                // The hair tab lists both hair and back hair items in one list, hair items first
                // before sorting.
                if (data.bPartType == (byte)AvatarPartType.AVATARPARTTYPE_HAIR)
                {
                    Filter(cache, Singleton<AvatarDataManager>.GetInstance().GetAvatarItemDataList(AvatarPartType.AVATARPARTTYPE_HAIR), AvatarPartType.AVATARPARTTYPE_HAIR);
                    Filter(cache, Singleton<AvatarDataManager>.GetInstance().GetAvatarItemDataList(AvatarPartType.AVATARPARTTYPE_BACKHAIR), AvatarPartType.AVATARPARTTYPE_BACKHAIR);
                }
                else
                {
                    Filter(cache, Singleton<AvatarDataManager>.GetInstance().GetAvatarItemDataList((AvatarPartType)data.bPartType), (AvatarPartType)data.bPartType);
                }
            }
        }

        //默认选中第一个
        if (resetIndex)
        {
            // Resets the selection to the first tab; passing resetIndex false keeps the current
            // tab.
            tabBar.currentIndex = 0;
        }
    }

    /// <summary>
    /// Runs on every tab change and after the sell count response: it clears the new-item tip for
    /// the current tab, then sorts and shows that tab's cached items.
    /// </summary>
    private void TabBarChangeHandler()
    {
        if (Singleton<AvatarDataManager>.GetInstance().CheckNewAvaTips() && Singleton<AvatarDataManager>.GetInstance().avatarTips != null)
        {
            // breakValue stops the outer loop once one tip has been handled, so at most one tip is
            // cleared per call.
            int breakValue = 0;
            for (int i = 0; i < Singleton<AvatarDataManager>.GetInstance().avatarTips.Count; i++)
            {
                sbyte subTypeResult = Singleton<AvatarDataManager>.GetInstance().avatarTips[i];
                for (int tagCount = 0; mDataList != null && tagCount < mDataList.Count; tagCount++)
                {
                    if (tagCount == tabBar.currentIndex && tagCount < tabBar.list.Count && mDataList != null && subTypeResult == mDataList[tagCount].bPartType)
                    {
                        breakValue = 1;
                        // Tells the server the tip for this part type was seen, with chType 1 and
                        // the part type as subtype.
                        var informReqMsg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMDID_INFORM_GET_INFORMED_REQ);
                        CSReportGetInformedReq req = informReqMsg.stBody.stCSReportGetInformedReq;
                        req.chType = 1;
                        req.chSubtype = subTypeResult;
                        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref informReqMsg, null, false, null);
                        // The tip is removed from the list being iterated; both loops stop
                        // immediately afterwards, so iteration does not continue over the changed
                        // list.
                        Singleton<AvatarDataManager>.GetInstance().avatarTips.Remove(subTypeResult);
                        //去除捏脸预览小红点
                        tabBar.list[tagCount].RefreshTips(false);
                        break;
                    }
                }
                if (breakValue == 1)
                {
                    break;
                }
            }
        }

        if (mDataList == null)
        {
            return;
        }

        // currentIndex must be within mDataList; a null definition stops the update before the
        // content list is refreshed.
        AvatarPartDefData partDefData = mDataList[tabBar.currentIndex];
        if (partDefData == null)
        {
            return;
        }

        // Opening the suit tab refreshes suit data, which clears the suit preview tip.
        if (partDefData.bPartType == (int)AvatarPartType.AVATAR_PART_SUIT)
        {
            //去除套装预览小红点
            Singleton<AvatarDataManager>.GetInstance().RefreshSuitData();
        }

        ListView<AvatarItemData> itemList = null;
        // itemList stays null when the tab's part type has no cache entry; Sort is then skipped
        // and colorContent receives null.
        if (mCache != null && mCache.TryGetValue((AvatarPartType)partDefData.bPartType, out itemList))
        {

        }

        AvatarPartType avatarPartType;
        // For the hair tab the active piece is chosen: with no back hair on the preview (partID 0)
        // plain hair is shown, otherwise back hair, so the selection matches what is worn.
        if (partDefData.bPartType == (byte)AvatarPartType.AVATARPARTTYPE_HAIR)
        {
            if (mAvatar != null && mAvatar.GetConfig()[(int)AvatarPartType.AVATARPARTTYPE_BACKHAIR].partID == 0)
            {
                avatarPartType = AvatarPartType.AVATARPARTTYPE_HAIR;
            }
            else
            {
                avatarPartType = AvatarPartType.AVATARPARTTYPE_BACKHAIR;
            }
        }
        else
        {
            avatarPartType = (AvatarPartType)partDefData.bPartType;
        }

        if (itemList != null)
        {
            // Sorts the cached list in place, so the order persists for later tab switches.
            Sort(itemList);
        }

        if (mAvatar != null)
        {
            // The selected part ID comes from the resolved type, while the colour index is read
            // from the tab's own type, which for the hair tab is always the hair slot.
            colorContent.RefreshContent(mDataList[tabBar.currentIndex], avatarPartType, mAvatar.GetConfig()[(uint)avatarPartType].partID, mAvatar.GetConfig()[(int)partDefData.bPartType].colorIdx, mCharacter, itemList);
        }

        if (avatarPartType == AvatarPartType.AVATARPARTTYPE_FASHION)
        {
            if (FocusEvent != null)
            {
                FocusEvent();
            }
        }
    }


    /// <summary>
    /// Insertion sort driven by CheckSort: each element moves left past earlier elements that
    /// should follow it, and elements that compare equal keep their relative order.
    /// </summary>
    private void Sort(ListView<AvatarItemData> list)
    {
        for (int i = 1; i < list.Count; i++)
        {
            AvatarItemData key = list[i];
            int j = i;

            while (j > 0 && CheckSort(list[j - 1], key))
            {
                list[j] = list[j - 1];
                j--;
            }

            list[j] = key;
        }
    }

    /// <summary>
    /// check whether to sort 
    /// </summary>
    private bool CheckSort(AvatarItemData a, AvatarItemData b)
    {
        // Returns true when a should come after b: owned items before unowned ones, then lower
        // displayLayer first, then lower itemId first.
        if (a.own && !b.own)
        {
            return false;
        }

        if (!a.own && b.own)
        {
            return true;
        }

        if (a.displayLayer > b.displayLayer)
        {
            return true;
        }

        if (a.displayLayer < b.displayLayer)
        {
            return false;
        }

        // Example: two unowned items with displayLayer 2 and itemIds 9 and 4; CheckSort(item9,
        // item4) is true, so item4 moves in front.
        if (a.itemId > b.itemId)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 普通列表点击回调
    /// </summary>
    /// <param name="itemData"></param>
    private void NormalListClickHandler(AvatarItemData itemData)
    {
        // Applies a clicked item to the preview avatar, then updates the buy button, the
        // selection, the bonus list and the try-on fight value.
        if (itemData == null)
        {
            return;
        }


        // When the leader's level is below the item's buy level, the buy button is disabled and a
        // tip shown; the preview and selection are left unchanged.
        if (itemData.m_buyLimitLevel > MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level)
        {
            singleBuyButton.GetComponent<UIBaseButton>().SetEnable(false, false);
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AVATAR_LEVEL_CANNOT_BUY", itemData.m_buyLimitLevel),
                                                                                    null, 1.5f, false);
            return;
        }

        AvatarPartType partType = itemData.partType;
        ssLogger.Log("NormalListClickHandler" + itemData.partType + "," + itemData.itemId);

        // A suit has no part of its own: each non-zero hair, chest and cloak ID is applied to its
        // slot, so a suit without a cloak leaves the current cloak on.
        if ( (int)partType == (int)AvatarPartType.AVATAR_PART_SUIT)
        {
            if (itemData.HairPartId != 0)
            {
                NormalListClickSuit(AvatarPartType.AVATARPARTTYPE_HAIR, (ushort)itemData.HairPartId);
            }

            if (itemData.ChestPartId != 0)
            {
                NormalListClickSuit(AvatarPartType.AVATARPARTTYPE_FASHION, (ushort)itemData.ChestPartId);
            }

            if (itemData.CloakPartId != 0)
            {
                NormalListClickSuit(AvatarPartType.AVATARPARTTYPE_CLOAK, (ushort)itemData.CloakPartId);
            }
        }
        else if ( (int)partType == (int)AvatarPartType.AVATARPARTTYPE_HAIR)
        {
            // Hair and back hair are exclusive: choosing hair clears back hair first so the new
            // hair is not covered.
            mAvatar.ChangePart(AvatarPartType.AVATARPARTTYPE_BACKHAIR, 0);
            mAvatar.ChangePart(partType, itemData.partID);
        }
        else
        {
            mAvatar.ChangePart(partType, itemData.partID);
        }

        if (RefreshAvtEvent != null)
        {
            RefreshAvtEvent();
        }

        // ItemChange must run before AvatarAddProperty so the button state and selection match the
        // item whose bonuses are shown.
        ItemChange(itemData);

        AvatarAddProperty(itemData);
    }

    /// <summary>
    /// 装备带来的属性增强
    /// </summary>
    /// <param name="itemData"></param>
    private void AvatarAddProperty(AvatarItemData itemData)
    {
        // The bonus panel is shown only for items with a positive proID.
        if (itemData.proID > 0)
        {
            m_objProAdd.SetActive(true);
        }
        else
        {
            m_objProAdd.SetActive(false);
        }

        PkgData.AvatarPropConf propCfg = Singleton<AvatarDataManager>.GetInstance().GetPropConfByAvatarData(itemData);

        // Pooled rows are freed one at a time from index 0; the loop ends only because freeing
        // takes each row out of m_propertyAddList and lowers childCount.
        while (m_propertyAddList.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(m_propertyAddList.GetChild(0).gameObject);
        }

        if (propCfg != null)
        {
            // One row per configured property: PropKay[i] names the fight property type and
            // PropValue[i] its value; with no config the list stays empty.
            for (int i = 0; i < propCfg.iPropNum; ++i)
            {
                GameObject proGo = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPropertyItemID, m_propertyAddList, true, true, true);
                UIAvatarSingleProAddItem proform = proGo.GetComponent<UIAvatarSingleProAddItem>();
                proform.Refresh(Equipment.GetFightProTypeString((BattleEnum.FightProType)propCfg.PropKay[i]), propCfg.PropValue[i].ToString());
            }
        }

        m_propertyAddList.GetComponent<UIGridExtended>().Reposition();

        // Records the tried-on part in the leader's slot for this part type and recomputes
        // totalFightValue including try-ons; OnInitialize stored the value without them.
        MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.tryOnPartID[(int)itemData.partType] = itemData.partID;
        MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.totalFightValue = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.GetFightValueWithAvatar(true);
    }

    /// <summary>
    /// 大类列表
    /// </summary>
    /// <param name="type"></param>
    /// <param name="partID"></param>
    private void NormalListClickSuit(AvatarPartType type, UInt16 partID)
    {
        // Applies one piece of a suit; hair follows the same rule as a direct hair click and
        // clears back hair first.
        if (type == AvatarPartType.AVATARPARTTYPE_HAIR)
        {
            mAvatar.ChangePart(AvatarPartType.AVATARPARTTYPE_BACKHAIR, 0);
            mAvatar.ChangePart(type, partID);
        }
        else
        {
            mAvatar.ChangePart(type, partID);
        }
    }

    /// <summary>
    /// color list click handler
    /// </summary>
    /// <param name="index"></param>
    private void ColorListClickHandler(int index)
    {
        // Sets the colour of the current tab's part type on the preview, then raises
        // RefreshAvtEvent; for the hair tab this is always the hair slot.
        AvatarPartDefData partDefData = mDataList[tabBar.currentIndex];
        AvatarPartType avPartType = (AvatarPartType)partDefData.bPartType;
        ssLogger.Log("ColorListClickHandler" + avPartType + "," + index);
        mAvatar.ChangePartColor(avPartType, (byte)index);
        if (RefreshAvtEvent != null)
        {
            RefreshAvtEvent();
        }

    }

    /// <summary>
    /// Empties the cart list in place and zeroes both totals; every pricing path starts here so
    /// totals never carry over between purchases.
    /// </summary>
    private void ClearShopList()
    {
        mShopCartList.Clear();
        mCostMoney = 0;
        mCostDiamond = 0;
    }

    /// <summary>
    /// 立即购买回调
    /// </summary>
    /// <param name="go"></param>
    private void SingleBuyClickHandler(GameObject go)
    {
        // Prices the selected item or the unowned pieces of the selected suit, sets auto back and
        // opens the confirm panel with the totals; confirming leads to CheckMoney.
        ClearShopList();
        if (mSelectedItemData.partType == AvatarPartType.AVATAR_PART_SUIT)
        {
            Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            if (leader != null)
            {
                if (mSelectedItemData.HairPartId != 0)
                {
                    AvatarItemData hairAvatarItemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((uint)mSelectedItemData.HairPartId, AvatarPartType.AVATARPARTTYPE_HAIR);
                    if (hairAvatarItemData != null && !hairAvatarItemData.own)
                    {
                        SingleBuyCostHandle(hairAvatarItemData);
                    }
                }

                if (mSelectedItemData.ChestPartId != 0)
                {
                    AvatarItemData chestAvatarItemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((uint)mSelectedItemData.ChestPartId, AvatarPartType.AVATARPARTTYPE_FASHION);
                    if (chestAvatarItemData != null && !chestAvatarItemData.own)
                    {
                        SingleBuyCostHandle(chestAvatarItemData);
                    }
                }

                if (mSelectedItemData.CloakPartId != 0)
                {
                    AvatarItemData cloakAvatarItemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((uint)mSelectedItemData.CloakPartId, AvatarPartType.AVATARPARTTYPE_CLOAK);
                    if (cloakAvatarItemData != null && !cloakAvatarItemData.own)
                    {
                        SingleBuyCostHandle(cloakAvatarItemData);
                    }
                }

                // The suit discount is taken from the diamond total only. Example: unowned hair 60
                // and chest 120 diamonds with a discount of 30 gives mCostDiamond 150.
                mCostDiamond = mCostDiamond - Singleton<AvatarDataManager>.GetInstance().GetSuitDiscount(mSelectedItemData);
            }
        }
        else
        {
            SingleBuyCostHandle(mSelectedItemData);
        }

        mAutoBack = true;
        confirmPanel.Show(mCostMoney, mCostDiamond);
    }

    private void SingleBuyCostHandle(AvatarItemData selectData)
    {
        // Adds the item to the cart and its price to the diamond total for DIAMOND cost, otherwise
        // to the money total. Without a discount costValue7Days is used, e.g. 80; with one,
        // discountCostValue, e.g. 64.
        if (selectData.costType == AvatarItemData.CostType.DIAMOND)
        {
            mShopCartList.Add(selectData);

            if (selectData.discountType == AvatarItemData.DiscountType.None)
            {
                mCostDiamond += selectData.costValue7Days;
            }
            else
            {
                mCostDiamond += selectData.discountCostValue;
            }
        }
        else
        {
            mShopCartList.Add(selectData);

            if (selectData.discountType == AvatarItemData.DiscountType.None)
            {
                mCostMoney += selectData.costValue7Days;
            }
            else
            {
                mCostMoney += selectData.discountCostValue;
            }
        }
    }

    /// <summary>
    /// The handler wired to the single buy button. A plain item is shown alone in the new shopping
    /// cart; for a suit the unowned pieces and their totals, less the suit discount, go into
    /// mShopCartList, mCostMoney and mCostDiamond.
    /// </summary>
    private void NewSingleBuyClickHandler(GameObject go)
    {
        ClearShopList();
        mAutoBack = true;
        ListView<AvatarItemData> shoppingCartListView = new ListView<AvatarItemData>();
        // Auto back is set before the branch, so a later save also leaves the shop.
        if (mSelectedItemData.partType == AvatarPartType.AVATAR_PART_SUIT)
        {
            Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            if (leader != null)
            {
                if (mSelectedItemData.HairPartId != 0)
                {
                    AvatarItemData hairAvatarItemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((uint)mSelectedItemData.HairPartId, AvatarPartType.AVATARPARTTYPE_HAIR);
                    if (hairAvatarItemData != null && !hairAvatarItemData.own)
                    {
                        SingleBuyCostHandle(hairAvatarItemData);
                    }
                }

                if (mSelectedItemData.ChestPartId != 0)
                {
                    AvatarItemData chestAvatarItemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((uint)mSelectedItemData.ChestPartId, AvatarPartType.AVATARPARTTYPE_FASHION);
                    if (chestAvatarItemData != null && !chestAvatarItemData.own)
                    {
                        SingleBuyCostHandle(chestAvatarItemData);
                    }
                }

                if (mSelectedItemData.CloakPartId != 0)
                {
                    AvatarItemData cloakAvatarItemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((uint)mSelectedItemData.CloakPartId, AvatarPartType.AVATARPARTTYPE_CLOAK);
                    if (cloakAvatarItemData != null && !cloakAvatarItemData.own)
                    {
                        SingleBuyCostHandle(cloakAvatarItemData);
                    }
                }

                mCostDiamond = mCostDiamond - Singleton<AvatarDataManager>.GetInstance().GetSuitDiscount(mSelectedItemData);
            }
        }
        else
        {
            // The new cart gets a list holding only the selected item, even when that item is
            // already owned.
            shoppingCartListView.Add(mSelectedItemData);
            ShowNewShoppingCart(shoppingCartListView);
        }
    }

    private void NormalListInitHandler(AvatarItemData itemData)
    {
        // Called by the content list when it picks an initial item: it applies the same level gate
        // as a click but does not change the preview avatar.
        if (itemData.m_buyLimitLevel > MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level)
        {
            singleBuyButton.GetComponent<UIBaseButton>().SetEnable(false, false);
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AVATAR_LEVEL_CANNOT_BUY", itemData.m_buyLimitLevel),
                                                                                    null, 1.5f, false);
            return;
        }
        ItemChange(itemData);
        AvatarAddProperty(itemData);
    }

    private void ItemChange(AvatarItemData itemData)
    {
        // Order matters: disabled items block buying, temporarily owned items stay buyable with
        // the label unchanged, owned items with an end time show the renew label, permanently
        // owned items are disabled, and anything else is buyable.
        if (itemData.showInShop == AvatarItemData.SellType.Disable)
        {
            singleBuyButton.GetComponent<UIBaseButton>().SetEnable(false, false);
        }
        else if (itemData.temporyOwn)
        {
            singleBuyButton.GetComponent<UIBaseButton>().SetEnable(true, false);
        }
        else if (itemData.avatarEndTime > 0 && itemData.own)
        {
            // avatarEndTime above zero on an owned item marks a timed item, so the button reads as
            // renewal.
            singleBuyButton.GetComponent<UIBaseButton>().SetEnable(true, false);
            singleBuyButton.GetComponent<UIBaseButton>().label.text = Localization.instance.Get("AVATAR_XUFEI");
            singleBuyButton.GetComponent<UIBaseButton>().disableLabel.text = Localization.instance.Get("AVATAR_XUFEI");
        }
        else if (itemData.avatarEndTime == 0 && itemData.own)
        {
            singleBuyButton.GetComponent<UIBaseButton>().SetEnable(false, false);
            singleBuyButton.GetComponent<UIBaseButton>().label.text = Localization.instance.Get("AVATAR_BUY");
            singleBuyButton.GetComponent<UIBaseButton>().disableLabel.text = Localization.instance.Get("AVATAR_BUY");
        }
        else
        {
            singleBuyButton.GetComponent<UIBaseButton>().SetEnable(true, false);
            singleBuyButton.GetComponent<UIBaseButton>().label.text = Localization.instance.Get("AVATAR_BUY");
            singleBuyButton.GetComponent<UIBaseButton>().disableLabel.text = Localization.instance.Get("AVATAR_BUY");
        }

        // Stores the selection read by the buy handlers, then recounts the unowned parts on the
        // preview.
        mSelectedItemData = itemData;

        RefreshTip();
    }

    private void RefreshTip()
    {
        // Counts slots of the preview config whose item is known but not owned and shows that
        // count on confirmTip; unknown items (null data) are not counted.
        Avatar.AvatarPartInfo[] arr = mAvatar.GetConfig();
        if (arr != null)
        {
            int len = arr.Length;
            int count = 0;
            for (int i = 0; i < len; i++)
            {
                AvatarItemData itemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((AvatarPartType)i, arr[i].partID, mCharacter);
                if (itemData != null && !itemData.own)
                {
                    // Wing cloaks are not counted, and neither is the awakening cloth on the
                    // fashion slot once awakening is finished.
                    if (i == (int)AvatarPartType.AVATARPARTTYPE_CLOAK && MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().IsWingId((uint)arr[i].partID))
                    {
                        //不考虑玩家无法穿戴披风的情况
                        continue;
                    }

                    //炫装特殊处理
                    if (i == (int)AvatarPartType.AVATARPARTTYPE_FASHION && mCharacter != null && mCharacter.professionData != null && mCharacter.IsJuexingFinish() && arr[i].partID == mCharacter.professionData.stJuexing.wClothID)
                    {
                        continue;
                    }

                    count++;
                }
            }

            // Example: unowned hair and chest on the preview give count 2, so the badge shows 2;
            // with none it is hidden.
            if (count == 0)
            {
                confirmTip.SetActive(false);
            }
            else
            {
                confirmTip.SetActive(true);
                confirmTipLabel.text = count.ToString();
            }
        }
    }

    private void RefreshContent()
    {
        colorContent.RefreshContent();
    }

    /// <summary>
    /// 刷新购物车;
    /// </summary>
    /// <param name="go"></param>
    public void ConfirmClickHandler(GameObject go)
    {
        // Collects every unowned RMB or DIAMOND item on the preview; with nothing to buy the
        // outfit is saved at once, otherwise the new shopping cart is shown. Without an avatar or
        // character only the cart is cleared.
        ClearShopList();
        if (null == mAvatar || mCharacter == null)
        {
            return;
        }

        Avatar.AvatarPartInfo[] arr = mAvatar.GetConfig();
        if (arr != null)
        {
            int len = arr.Length;
            ListView<AvatarItemData> newShoppingCartDataList = new ListView<AvatarItemData>();
            for (int i = 0; i < len; i++)
            {
                Avatar.AvatarPartInfo info = arr[i];
                if (info == null)
                {
                    continue;
                }

                // Empty slots (partID 0) and wing cloaks are skipped; unowned items with any other
                // cost type are also left out of the cart.
                if (info.partID != 0)
                {
                    AvatarPartType avatarPartType = (AvatarPartType)i;
                    AvatarItemData itemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData(avatarPartType, info.partID, mCharacter);
                    if (itemData != null && !itemData.own)
                    {
                        if (i == (int)AvatarPartType.AVATARPARTTYPE_CLOAK && MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().IsWingId((uint)arr[i].partID))
                        {
                            //不考虑玩家无法穿戴披风的情况
                            continue;
                        }

                        switch (itemData.costType)
                        {
                            case AvatarItemData.CostType.RMB:
                            case AvatarItemData.CostType.DIAMOND:
                                newShoppingCartDataList.Add(itemData);
                                break;
                        }
                    }
                }
            }

            mAutoBack = true;
            // Auto back is set on both branches, so a successful save returns from the shop.
            if (newShoppingCartDataList.Count == 0)
            {
                RequestChangeAvt();
            }
            else
            {
                // mShopCartList now refers to this new list object, which is the same one handed
                // to the shopping cart.
                mShopCartList = newShoppingCartDataList;
                ShowNewShoppingCart(newShoppingCartDataList);
            }
        }
    }

    public void ShowNewShoppingCart(ListView<AvatarItemData> list)
    {
        // The shared shopping cart control is enabled and refreshed with this panel as its owner;
        // it is expected to call NewConfirmBuyHandler back with the chosen items.
        MonoSingleton<UIHallManager>.GetInstance().shoppingCartControl.controlEnabled = true;
        ((UIAvatarShoppingCart)MonoSingleton<UIHallManager>.GetInstance().shoppingCartControl).Refresh(list, mCharacter, this);
    }

    /// <summary>
    /// 刷新全部属性加成
    /// </summary>
    /// <param name="go"></param>
    public void CheckTotalAddPro(GameObject go)
    {
        // Shows the summed bonuses of all parts currently tried on by the leader.
        ShowAddTotalPro(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.tryOnAvatarInfo);
    }

    /// <summary>
    /// 显示属性增强详情页
    /// </summary>
    /// <param name="tryOnAvatarInfo"></param>
    private void ShowAddTotalPro(ListView<AvatarItemData> tryOnAvatarInfo)
    {
        ((UIAvatarTotalAddpro)MonoSingleton<UIHallManager>.GetInstance().avatarTotalAddProControl).RefreshTotalAdd(tryOnAvatarInfo);
    }

    private void ShowPurchaseDialog(ListView<AvatarItemData> list)
    {
        // Opens the shop cart dialog; its confirm and cancel events were wired to this panel in
        // OnInitialize.
        shopCart.Show(list, mCharacter);
    }

    private void ShopCartCancelHandler(ListView<AvatarItemData> list)
    {
    }

    /// <summary>
    /// Replaces the cart with the confirmed list and takes the totals from the shop cart,
    /// preferring each discounted value when its discount flag is set.
    /// </summary>
    private void ShopCartConfirmHandler(ListView<AvatarItemData> list)
    {
        ClearShopList();
        mShopCartList = list;

        if (shopCart.bMoneyHasDiscount)
        {
            mCostMoney = shopCart.mDiscountMoney;
        }
        else
        {
            mCostMoney = shopCart.mMoney;
        }

        if (shopCart.bDiamondHasDiscount)
        {
            mCostDiamond = shopCart.mDiscountDiamond;
        }
        else
        {
            mCostDiamond = shopCart.mDiamond;
        }

        // The purchase is sent only if both balances cover the totals.
        CheckMoney();
    }

    private void ConfirmPanelConfirmHandler()
    {
        // Confirm from the single item panel reuses the totals already computed by
        // SingleBuyClickHandler.
        CheckMoney();
    }

    /// <summary>
    /// check money to buy
    /// </summary>
    private void CheckMoney()
    {
        // Both checks must pass; the unsigned totals are cast to int for the checks.
        if (UITools.CheckDiamond((int)mCostDiamond) && UITools.CheckMoney((int)mCostMoney))
        {
            ConfirmBuyHandler();
        }
    }

    /// <summary>
    /// confirm buy button click handler
    /// </summary>
    private void ConfirmBuyHandler()
    {
        // Locks the screen until ResponsePurchase, then sends one purchase request for the whole
        // cart.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, "PurchaseAvatarTips");

        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMDID_ROLE_PUR_AVAT_REQ);
        CSRolePurchaseAvatarReq req = msg.stBody.stCSRolePurchaseAvatarReq;
        req.ullRoleID = mCharacter.code;
        // Each item goes into the request slot of its part type, so two cart items of the same
        // part type leave only the later one in the request.
        for (int i = mShopCartList.Count, j = 0; j < i; j++)
        {
            AvatarItemData itemData = mShopCartList[j];
            AvatarBuyInfo info = new AvatarBuyInfo();
            info.iID = (int)itemData.itemId;
            info.iVersion = itemData.version;
            req.astBodyInfo[(int)itemData.partType] = info;

        }

        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponsePurchase, false, LostResponsePurchase);
    }

    /// <summary>
    /// 新的购买请求
    /// </summary>
    public void NewConfirmBuyHandler(ListView<AvatarItemData> shopCartList)
    {
        // The cart is copied into mShopCartList so CompletePurchase can grant these items when the
        // response arrives.
        mShopCartList.Clear();
        mShopCartList.AddRange(shopCartList);

        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, "PurchaseAvatarTips");

        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMDID_ROLE_PUR_AVAT_REQ);
        CSRolePurchaseAvatarReq req = msg.stBody.stCSRolePurchaseAvatarReq;
        req.ullRoleID = mCharacter.code;
        for (int i = shopCartList.Count, j = 0; j < i; j++)
        {
            // Only permanent, 7-day and 30-day buy types go into the request. Items with any other
            // buyType stay in mShopCartList but are not sent.
            if (shopCartList[j].buyType == AVATARBUYTYPE.AVATARBUYTYPE_FOREVER || shopCartList[j].buyType == AVATARBUYTYPE.AVATARBUYTYPE_7DAY || shopCartList[j].buyType == AVATARBUYTYPE.AVATARBUYTYPE_30DAY)
            {
                AvatarItemData itemData = shopCartList[j];
                AvatarBuyInfo info = new AvatarBuyInfo();
                info.iID = (int)itemData.itemId;
                info.iVersion = itemData.version;
                // Unlike ConfirmBuyHandler, the buy duration is sent with each item.
                info.dwTimeType = (uint)itemData.buyType;
                req.astBodyInfo[(int)itemData.partType] = info;
            }
        }

        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponsePurchase, false, LostResponsePurchase);
    }

    /// <summary>
    /// When the purchase response is lost, the panel is rebuilt for the same character and avatar.
    /// </summary>
    private void LostResponsePurchase(CSMsgResult result, CSPKG msg)
    {
        RefreshData(mCharacter, mAvatar);
    }

    private void ResponsePurchase(CSMsgResult result, CSPKG msg)
    {
        // The lock from the purchase request is released first, on every result.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);

        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMDID_ROLE_PUR_AVAT_RES)
        {
            CSRolePurchaseAvatarRes res = msg.stBody.stCSRolePurchaseAvatarRes;
            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));

            // On success the diamond balance is taken from the response, the items are granted,
            // and RequestChangeAvt then saves the preview, whose parts now count as owned.
            if (res.iResult == 0)
            {
                MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond = res.iDiamond;
                CompletePurchase();
                RequestChangeAvt();
            }
            else
            {
                // Some failure codes show the unlock message or a localized box; the remaining
                // listed codes each show a fixed message, but only when
                // NetworkMsgHandler.CheckAccountBlocked returns false for the code.
                if (res.iResult == 10019)
                {
                    Singleton<UnlockDataManager>.GetInstance().ShowLockMsg(UNLOCK_ID_MACRO.PAY, -1);
                }
                else if (res.iResult == 10900)
                {
                    MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DungeonDeny"));
                }
                else if (!NetworkMsgHandler.CheckAccountBlocked(res.iResult))
                {
                    if (res.iResult == 11130)
                    {
                        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage("下架了");
                    }
                    else if (res.iResult == 11131)
                    {
                        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage("版本过时");
                    }
                    else if (res.iResult == 11132)
                    {
                        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage("已经拥有");
                    }
                    else if (res.iResult == 11129)
                    {
                        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage("卖完了");
                    }
                }

                ssLogger.Log("买avt失败");
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }
    }

    /// <summary>
    /// Sends the preview outfit to the server to be worn, under a screen lock released by
    /// ResponseTakeAvatar.
    /// </summary>
    private void RequestChangeAvt()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, "ChangeAvatarTips");

        Avatar.AvatarPartInfo[] arr = mAvatar.GetConfig();
        uint[] bodyArr = new uint[arr.Length];
        uint[] colorArr = new uint[arr.Length];

        for (int i = arr.Length, j = 0; j < i; j++)
        {
            colorArr[j] = arr[j].colorIdx;
            // Every slot sends its colour index, but a part ID only when owned: empty slots send
            // 0, owned parts are translated with TransPartID2ID, and unowned parts fall back to
            // the currently worn part.
            if (arr[j].partID == 0)
            {
                bodyArr[j] = 0;
            }
            else
            {
                AvatarItemData itemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((AvatarPartType)j, arr[j].partID, mCharacter);
                if (itemData != null && itemData.own)
                {
                    bodyArr[j] = Singleton<AvatarDataManager>.GetInstance().TransPartID2ID((uint)arr[j].partID, (AvatarPartType)j, mCharacter);
                }
                else
                {
                    bodyArr[j] = (uint)mCharacter.currentAvtInfo.Config[j].partID;
                }

                // For the cloak slot the chosen ID is stored as
                // FamilyWingDisplayMgr.orgCloakPartId, wing display is requested when it is not a
                // wing, and a wing whose quality is above zero but not visible to everyone is sent
                // as 0.
                if (j == (int)AvatarPartType.AVATARPARTTYPE_CLOAK)
                {
                    FamilyWingDisplayMgr.orgCloakPartId = (ushort)bodyArr[j];

                    if (!MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().IsWingId((uint)FamilyWingDisplayMgr.orgCloakPartId))
                    {
                        MonoSingleton<FamilyWingMgr>.GetInstance().RequestWingDisp();
                    }

                    if (MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().IsWingId((uint)bodyArr[j]))
                    {
                        uint wingQuility = MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().GetQualityOfWingId((uint)bodyArr[j]);
                        if (wingQuility > 0 && !MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().IsEveryOneVisiable(wingQuility))
                        {
                            bodyArr[j] = 0;
                        }
                    }                    
                }
            }
        }

        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMDID_ROLE_MODIFY_AVAT_REQ);
        CSRoleTakeOnAvatarReq req = msg.stBody.stCSRoleTakeOnAvatarReq;
        req.ullRoleID = mCharacter.code;
        req.BodyInfo = bodyArr;
        req.AvatarInfo = colorArr;

        // Unlike the purchase request, no lost-response callback is given.
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponseTakeAvatar, false);
    }

    private void ResponseTakeAvatar(CSMsgResult result, CSPKG msg)
    {
        // Result 0 and result 11133 both finish the change; any other result is only logged.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMDID_ROLE_MODIFY_AVAT_RES)
        {
            CSRoleTakeOnAvatarRes res = msg.stBody.stCSRoleTakeOnAvatarRes;
            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));

            if (res.iResult == 0)
            {
                CompleteChange();
            }
            else if (res.iResult == 11133)
            {
                CompleteChange();
            }
            else
            {
                ssLogger.Log("换装失败");
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }
        // The screen is unlocked on every path, including network errors.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
    }

    private void CancelBuyHandler(UIMessageBox mb)
    {
    }

    /// <summary>
    /// Closes the shop cart and adds each cart item not marked Disable to the backpack, clearing
    /// its temporary ownership, then refreshes suits, the list and the badge.
    /// </summary>
    private void CompletePurchase()
    {
        shopCart.Close();

        for (int i = mShopCartList.Count, j = 0; j < i; j++)
        {
            AvatarItemData itemData = mShopCartList[j];
            if (itemData.showInShop != AvatarItemData.SellType.Disable)
            {
                itemData.temporyOwn = false;
                MonoSingleton<BackpackManager>.GetInstance().AddAvatar(new AvatarItem(itemData));
                Singleton<AvatarDataManager>.GetInstance().RefreshAvatarData(itemData);
            }
        }

        // Suit data is refreshed after all items are added so suit ownership reflects the whole
        // purchase.
        Singleton<AvatarDataManager>.GetInstance().RefreshSuitData();

        RefreshContent();
        RefreshTip();

        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("BuySuccess"), null, 1.5f, false);

        // The buy button is disabled after a purchase until another item is selected.
        if (singleBuyButton != null)
        {
            singleBuyButton.GetComponent<UIBaseButton>().SetEnable(false, false);
        }
    }

    /// <summary>
    /// request refresh cell count of every item
    /// </summary>
    private void RequestRefreshAvatarCellCnt()
    {
        // Asks the server for the sell counts used by the sell limit check in Filter; mCharacter
        // must already be set, which RefreshData ensures.
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMDID_ROLE_REFRESH_AVATAR_CELL_CNT_REQ);
        CSRoleRefreshAvatarCellCntReq req = msg.stBody.stCSRoleRefreshAvatarCellCntReq;
        req.ullRoleID = mCharacter.code;

        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponseRefreshAvatarCellCnt, false);
    }

    private void ResponseRefreshAvatarCellCnt(CSMsgResult result, CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMDID_ROLE_REFRESH_AVATAR_CELL_CNT_RES)
        {
            CSRoleRefreshAvatarCellCntRes res = msg.stBody.stCSRoleRefreshAvatarCellCntRes;
            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));

            if (res.iResult == 0)
            {
                // Each returned entry updates the matching catalog item's sellCnt; negative counts
                // and unknown items are skipped.
                for (uint i = 0; i < res.dwNum; i++)
                {
                    AvatarSellCntInfo info = res.astSellCntInfo[i];
                    if (info != null)
                    {
                        AvatarItemData itemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((uint)info.iID, (AvatarPartType)info.iPartID);
                        if (itemData != null && info.iSellCnt >= 0)
                        {
                            itemData.sellCnt = (uint)info.iSellCnt;
                            if (itemData.sellCnt != 0)
                            {
                                ssLogger.Log("1111111111111111111111");
                            }
                        }
                    }
                }
            }
            else
            {
                ssLogger.Log("换装失败");
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }

        // Runs even after an error, so the current tab is always redrawn from the cached lists
        // once the response arrives.
        TabBarChangeHandler();
    }

    private void CompleteChange()
    {
        // Copies the saved preview into the character's current avatar: all colours, empty slots,
        // and owned parts; unowned parts keep the part already worn, matching what
        // RequestChangeAvt sent.
        if (null == mAvatar || null == mCharacter || null == mCharacter.currentAvtInfo || null == mCharacter.currentAvtInfo.Config)
        {
            return;
        }

        int partLen = mCharacter.currentAvtInfo.Config.Length;
        Avatar.AvatarPartInfo[] arr = mAvatar.GetConfig();

        // Loops over the character's config length and indexes the preview array with the same
        // index, so the preview config must be at least as long.
        for (int i = 0; i < partLen; i++)
        {
            mCharacter.currentAvtInfo.Config[i].colorIdx = arr[i].colorIdx;

            if (arr[i].partID == 0)
            {
                mCharacter.currentAvtInfo.Config[i].partID = 0;
            }
            else
            {
                AvatarItemData itemData = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((AvatarPartType)i, arr[i].partID, mCharacter);
                if (itemData != null && itemData.own)
                {
                    mCharacter.currentAvtInfo.Config[i].partID = arr[i].partID;
                }
                else
                {
                    mCharacter.currentAvtInfo.Config[i].partID = mCharacter.currentAvtInfo.Config[i].partID;
                }
            }
        }

        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SaveSuccess"), null, 1.5f, false);

        Singleton<UIHallManagerRegister>.GetInstance().avtShopControl.SetSaveState(true);
        Singleton<UIHallManagerRegister>.GetInstance().avtShopControl.ShowAvt(1);

        // With auto back set by a buy or confirm handler, the shop closes after a successful save.
        if (mAutoBack)
        {
            Singleton<UIHallManagerRegister>.GetInstance().avtShopControl.Back(null);
        }

        // The leader's avatar properties and the hall scene model are updated to match the saved
        // outfit.
        MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.SetAvatarProperty();
        MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.showAvt = true;
        MonoSingleton<UIHallManager>.GetInstance().hallScene.UpdateLeaderAvt();
    }    

    /// <summary>
    /// Returns true when the first ten slots of the character's avatar match the preview in part
    /// and colour, or when no character or avatar is loaded.
    /// </summary>
    public bool CheckSave()
    {
        if (null == mAvatar || null == mCharacter)
        {
            return true;
        }

        int partLen = 10;
        Avatar.AvatarPartInfo[] arr = mAvatar.GetConfig();
        bool showAvtBackup = mCharacter.showAvt;
        // avtInfo is read with showAvt switched off, and the previous flag is restored before
        // returning.
        mCharacter.showAvt = false;
        
        bool equalFlag = true;

        for (int i = 0; i < partLen; i++)
        {
            if (mCharacter.avtInfo.Config[i].partID != arr[i].partID || mCharacter.avtInfo.Config[i].colorIdx != arr[i].colorIdx)
            {
                equalFlag = false;
                break;
            }
        }

        mCharacter.showAvt = showAvtBackup;

        return equalFlag;
    }

    /// <summary>
    /// Looks up the avatar panel camera destination on the main camera once and caches it in
    /// mOriginalCameraTrans.
    /// </summary>
    private Transform originalCameraTrans
    {
        get
        {
            if (null == mOriginalCameraTrans)
            {
                mOriginalCameraTrans = Camera.main.GetComponent<HallUIFocusCamera>().GetConfig(HallUIFocusCameraConfig.Type.UIAvatarPanel).destination;
            }
            return mOriginalCameraTrans;
        }
    }

    private void MoneyChangeHandler()
    {
        // Writes the leader's money into the label; OnInitialize also calls this once to fill the
        // label.
        moneyLabel.text = MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney.ToString();
    }

    private void DiamondChangeHandler()
    {
        diamondLabel.text = MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond.ToString();
    }

    /// <summary>
    /// Removes the two leader handlers added in OnInitialize; it should be called when the panel is
    /// discarded so the leader manager holds no reference to it.
    /// </summary>
    public void Dispose()
    {
        MonoSingleton<LeaderCharacterManager>.GetInstance().MoneyChangeEvent -= MoneyChangeHandler;
        MonoSingleton<LeaderCharacterManager>.GetInstance().DiamondChangeEvent -= DiamondChangeHandler;
    }
}
