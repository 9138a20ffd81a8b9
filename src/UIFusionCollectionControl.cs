/*
 * Runs the fusion screen: the player picks equipment and fusion materials from a bag, which are
 * melted for fusion points or spent toward a target item, recipe exchange or equipment compose.
 * Bag clicks, select-all and remove callbacks all edit the shared selectItems list, where each
 * entry carries its own selectCount, and then refresh whichever of the target or recipe panel is
 * active. Both panels confirm through RequestFusion, which checks the rules, locks the screen and
 * sends the melt request; OnRequestFusionRes then updates the backpack, clears the selection,
 * plays an effect and reaches EffectEnd. The target panel's compose button goes through
 * ConfirmComposeHandler and ResponseCompose instead.
 */
using Assets.Scripts.Common;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using AGE;
using PkgCS;

public class UIFusionCollectionControl : UIBaseCollection
{
    /// <summary>
    /// Pool ID of the effect prefab loaded in OnPreInitialize, used by OnRequestFusionRes to spawn
    /// the success effect over the fusion target.
    /// </summary>
    private int effectPrefabID;
    public string effectPath = "Prefabs/Effects_new/N_deploymodify_act";
    /// <summary>
    /// AGE action played when a fusion produces a FusionMaterial item, instead of the pooled
    /// particle effect.
    /// </summary>
    private string AGEEffectPath = "Actions/Common/fusionEffect";

    public delegate void FusionCollectionDelegate();
    public event FusionCollectionDelegate FusionCompleteEvent;

    public UIFusionTargetPanel targetPanel;
    public UIFusionRecipePanel recipePanel;
    public UIFusionComposeFinishPanel fusionComposeFinishPanel;

    public UITabBarItem equipBtn;
    public UITabBarItem sortBtn;
    public GameObject flyEndPoint;
    /// <summary>
    /// Goods queued for melting, each with its own selectCount; at most 1000 entries are accepted,
    /// and the list is sent as is in the melt request.
    /// </summary>
    public ListView<FusionCollectionBagItemData> selectItems = new ListView<FusionCollectionBagItemData>();
    /// <summary>
    /// Target set by RefreshPanelByFusionItem; Filter uses it to hide the equipment it composes
    /// into, and BackClickHandler uses it to return to the target panel.
    /// </summary>
    private BaseItem mTargetItem;

    public UIEventListener helpBtn;

    /// <summary>
    /// Set just before a melt request is sent and cleared on its response, so a second confirm
    /// while one is pending is ignored.
    /// </summary>
    private bool isFusioning;
    public Transform OwnGridList;
    public Transform UnOwnGridList;
    public UITabBarItem selectAllBtn;

    #region PreInit
    protected override void OnPreInitialize()
    {
        base.OnPreInitialize();

        //预加载特效
        effectPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(effectPath, 1u);
        targetPanel.PreInitialize();
        recipePanel.PreInitialize();
        targetPanel.SetFusionControl(this);
        recipePanel.SetFusionControl(this);
        // Both panels start hidden; RefreshPanelByFusionItem decides which one to show.
        targetPanel.gameObject.SetActive(false);
        recipePanel.gameObject.SetActive(false);

        // Plain fusion from either panel ends in RequestFusion, so all point and recipe checks
        // live in one place.
        targetPanel.confirmFusion = this.RequestFusion;
        recipePanel.confirmFusion = this.RequestFusion;

        // Only the target panel can compose equipment; this goes to a separate compose request,
        // not a melt.
        targetPanel.confirmTotalFusion = ConfirmComposeHandler;

        equipBtn.selected = true;
        UIEventListener equipBtnListener = equipBtn.GetComponent<UIEventListener>();
        if (equipBtnListener != null)
        {
            equipBtnListener.onClick = EquipBtnClickHandler;
        }

        sortBtn.selected = true;
        UIEventListener sortBtnListener = sortBtn.GetComponent<UIEventListener>();
        if (sortBtnListener != null)
        {
            sortBtnListener.onClick = SortBtnClickHandler;
        }

        UIFusionCollectionBag bag = collectionBag as UIFusionCollectionBag;
        if (bag != null)
        {
            bag.SetFusionControl(this);
        }

        // Lets other code switch this screen to a target item by posting this notification with
        // the item as its first parameter.
        RegisterNotification("RefreshPanelByFusionItem", RefreshPanelByFusionItem);
        if (helpBtn != null)
        {
            // Help stays hidden until the target panel is shown.
            helpBtn.gameObject.SetActive(false);
            helpBtn.onClick = HelpBtnClickHandler;
        }

        if (null != selectAllBtn)
        {
            // A selected select-all button means its next click selects everything; SelectAllItem
            // flips it after each use.
            selectAllBtn.selected = true;
            UIEventListener selectAllBtnListener = selectAllBtn.GetComponent<UIEventListener>();
            if (selectAllBtnListener != null)
            {
                selectAllBtnListener.onClick = SelectAllItem;
            }
        }
    }

    #endregion

    private void HelpBtnClickHandler(GameObject go)
    {
        string contentText = UITools.TransformText( Localization.instance.Get( "FusionCollectionHelpTips" ) );

        // The rule popup belongs to a different manager in the hall and the family map; any other
        // top state shows nothing.
        if ( MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState )
        {
            MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(contentText, 30, null);

        }
        else if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState)
        {
            MonoSingleton<UIFamilyManager>.GetInstance().commonRuleControl.Show(contentText, 30, null);

        }

    }

    protected override void pageChange()
    {
        // Only one of the two grids is active at a time; the active one is the page being shown.
        Transform grid = OwnGridList.gameObject.active ? OwnGridList : UnOwnGridList;
        if (grid.childCount > 1)
        {
            // The first visible item stands for the page: if it is already selected, the button is
            // set so its next click clears the page.
            UIFusionCollectionBagItem firstItem = grid.GetChild(0).GetComponent<UIFusionCollectionBagItem>();
            selectAllBtn.selected = !firstItem.selected;
        }
    }

    /// <summary>
    /// Works only on the items of the visible grid, then flips the button, so clicks alternate
    /// between selecting all and clearing all.
    /// </summary>
    private void SelectAllItem(GameObject go)
    {
        Transform grid = OwnGridList.gameObject.active ? OwnGridList : UnOwnGridList;
        for (int i = 0; i < grid.childCount; i++)
        {
            UIFusionCollectionBagItem item = grid.GetChild(i).GetComponent<UIFusionCollectionBagItem>();
            if (selectAllBtn.selected)
            {
                SelectAllFusionItem(item);
            }
            else
            {
                CancelSelectAll(item);
            }
        }
        selectAllBtn.selected = !selectAllBtn.selected;
    }

    private void SelectAllFusionItem(UIFusionCollectionBagItem item)
    {
        if (null == item || item.data == null)
        {
            return;
        }

        FusionCollectionBagItemData itemData = item.data;
        // Reuses the existing selection entry for the same goods so a repeat select-all changes
        // its count instead of adding a second entry.
        for (int i = 0; i < selectItems.Count; i++)
        {
            if (selectItems[i].baseGoods != null && selectItems[i].baseGoods.Equals(itemData.baseGoods))
            {
                itemData = selectItems[i];
                break;
            }
        }

        BaseGoods goods = itemData.baseGoods;
        if (goods == null)
        {
            return;
        }

        // At 1000 entries the operation is refused with a tip, even for items already in the list.
        if (selectItems.Count >= 1000)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("HasReachMaxMeltingNum"), null);
            return;
        }

        if (item.selected)
        {
            // Already selected: the count is raised to the whole stack, and nothing happens if it
            // is already there.
            if (goods.num <= item.data.selectCount)
            {
                return;
            }
            item.data.selectCount = goods.num;
        }
        else
        {
            item.selected = true;
            // A new selection takes the full stack at once, for example all 12 of a stack of 12.
            item.data.selectCount = goods.num;
            selectItems.Add(item.data);
        }

        // BagRemHandler is passed as the item's remove callback, so one tap on the item later
        // removes one unit.
        item.RefreshContent(itemData, false, (itemData.selectCount != 0), false, BagRemHandler);
        RefreshPanelFusionPoint();
    }

    private void CancelSelectAll(UIFusionCollectionBagItem item)
    {
        if (null == item)
        {
            return;
        }

        // Matches by goods ID; if several entries share an ID, the last one found wins.
        FusionCollectionBagItemData itemData = null;
        for (int i = 0; i < selectItems.Count; i++)
        {
            if (selectItems[i].baseGoods.id == item.data.baseGoods.id)
            {
                itemData = selectItems[i];
            }
        }

        // Items that are not selected, or have no entry in the list, are left untouched.
        if (itemData == null || !item.selected)
        {
            return;
        }

        itemData.selectCount = 0;
        item.selected = false;
        selectItems.Remove(itemData);

        item.RefreshContent(itemData, false, (itemData.selectCount != 0), false, CancelSelectAll);
        RefreshPanelFusionPoint();
    }

    private void EquipBtnClickHandler(GameObject go)
    {
        // Before switching tabs, the current page is cleared through SelectAllItem, which runs in
        // clear mode here, and the button is reset to select mode.
        if (!selectAllBtn.selected)
        {
            SelectAllItem(null);
            selectAllBtn.selected = true;
        }
        // Toggles between owned and unowned goods; GetDisplayOwnType reads this flag.
        equipBtn.selected = !equipBtn.selected;
        Sort();
        RefreshBag(true);
    }

    private void SortBtnClickHandler(GameObject go)
    {
        sortBtn.selected = !sortBtn.selected;
        Sort();
        RefreshBag(true);
    }

    #region PostInit

    /// <summary>
    /// Same shape as RequestFusion: goods plus count, returning whether the request was accepted.
    /// </summary>
    public delegate bool FusionTarget(BaseGoods good, uint cnt);
    /// <summary>
    /// Same shape as ConfirmComposeHandler.
    /// </summary>
    public delegate void FusionTotalTarget(BaseGoods good);
    protected override void OnIntializeRepeat()
    {
        isBackPackChild = true;
        isFusionChild = true;
        base.OnIntializeRepeat();
        // Called with no parameter, which shows the recipe panel when it refreshes.
        RefreshPanelByFusionItem(null);
    }

    #endregion

    #region 装备物品选择

    private void AddItem(Equipment.EquipmentType type)
    {
        string typeStr = Equipment.GetTypeString(type);

        if (!string.IsNullOrEmpty(typeStr))
        {
            // Uses the first two characters of the type string as the tab's two labels and one bit
            // per type as the filter mask; for example type 3 gives mask 8, and the type string
            // needs at least two characters.
            AddItem(typeStr[0].ToString(), typeStr[1].ToString(), (uint)(1 << (int)type));
        }
    }

    protected override void Filter(uint filterValue)
    {
        // Rebuilding the bag drops every selection, and counts are zeroed first so reused entry
        // objects don't carry old numbers.
        if (selectItems != null)
        {
            for (int i = 0; i < selectItems.Count; i++)
            {
                FusionCollectionBagItemData item = selectItems[i];
                item.selectCount = 0;
            }
            selectItems.Clear();
        }

        ListView<BaseGoods> equips = MonoSingleton<BackpackManager>.GetInstance().GetListCopy(BaseGoods.GoodsType.EQUIPMENT);
        // The equipment that the target piece composes into is removed from the melt candidates,
        // only its first match.
        if (mTargetItem != null)
        {
            PkgData.EquipDetailConf equipConf = Singleton<EquipmentDataManager>.GetInstance().GetDatabyPieceID((int)mTargetItem.id);
            for (int i = 0; i < equips.Count; i++)
            {
                if (equipConf != null && equips[i] != null && equips[i].id == equipConf.wID)
                {
                    equips.RemoveAt(i);
                    break;
                }
            }
        }

        ListView<BaseGoods> matrialItems = MonoSingleton<BackpackManager>.GetInstance().GetListCopy(BaseGoods.GoodsType.ITEM);
        // Only items of type FusionMaterial can be melted; other backpack items are left out.
        matrialItems = LinqS.FindAll(matrialItems, good => ((BaseItem)good).itemType == PkgData.ItemType.FusionMaterial);

        // The true flag marks the equipment list; materials are added as non-equipment.
        AddBaseGoodsData(equips, true);
        AddBaseGoodsData(matrialItems, false);

        if (matrialItems != null)
        {
            matrialItems.Clear();
        }

        // The copies are only needed to fill the bag data, so they are emptied once added.
        equips.Clear();
    }

    protected override void Sort()
    {
        // With no equip tab both lists are sorted; otherwise only the list being shown, the same
        // choice GetDisplayOwnType makes.
        if (equipBtn == null)
        {
            Sort(ownData);
            Sort(unownData);
            return;
        }
        if (equipBtn.selected)
        {
            Sort(ownData);
        }
        else
        {
            Sort(unownData);
        }
    }

    /// <summary>
    /// Simple exchange sort in place; with sortBtn selected, lower quality comes first and ties go
    /// to the higher count, otherwise the higher count comes first and ties go to lower quality.
    /// </summary>
    private void Sort(List<BaseGoods> list)
    {
        // Each pass i pulls the best remaining element into position i by swapping whenever a
        // later one ranks higher. With sortBtn selected and qualities [3,1,2], pass 0 swaps 1
        // forward to give [1,3,2], and pass 1 swaps 2 forward to give [1,2,3].
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = i; j < list.Count; j++)
            {
                int check = 0;
                if (sortBtn.selected)
                {
                    check = CheckQualitySort(list[j], list[i]);
                    if (check == 0)
                    {
                        check = CheckOwnCountSort(list[j], list[i]);

                    }
                }
                else
                {
                    check = CheckOwnCountSort(list[j], list[i]);
                    if (check == 0)
                    {
                        check = CheckQualitySort(list[j], list[i]);
                    }

                }
                // A positive check means list[j] must come before list[i].
                if (check > 0)
                {
                    BaseGoods tmp = list[j];
                    list[j] = list[i];
                    list[i] = tmp;
                }
            }
        }
    }

    /// <summary>
    /// Returns 1 when a has lower quality than b, so with a as the later element, lower quality
    /// moves to the front.
    /// </summary>
    private int CheckQualitySort(BaseGoods a, BaseGoods b)
    {
        uint aQuality = a.GetQuality();
        uint bQuality = b.GetQuality();
        if (aQuality > bQuality)
        {
            return -1;
        }
        else if (aQuality == bQuality)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Returns 1 when a has the larger stack, so with a as the later element, bigger stacks move to
    /// the front.
    /// </summary>
    private int CheckOwnCountSort(BaseGoods a, BaseGoods b)
    {
        uint aCount = a.num;
        uint bCount = b.num;
        if (aCount > bCount)
        {
            return 1;
        }
        else if (aCount == bCount)
        {
            return 0;
        }
        return -1;
    }


    protected override void BagSelectedHandler()
    {
        if (selectItems == null)
        {
            return;
        }

        // Each click on a bag item adds one unit of that goods to the melt list.
        UIFusionCollectionBagItem item = GetSelectedItem().GetComponent<UIFusionCollectionBagItem>();
        if (null != item)
        {
            FusionCollectionBagItemData itemData = GetSelectedItem().GetComponent<UIFusionCollectionBagItem>().data;
            if (itemData != null)
            {
                // The stored entry for the same goods is used if there is one, so the count
                // accumulates on a single entry.
                for (int i = 0; i < selectItems.Count; i++)
                {
                    if (selectItems[i].baseGoods != null && selectItems[i].baseGoods.Equals(itemData.baseGoods))
                    {
                        itemData = selectItems[i];
                        break;
                    }
                }

                BaseGoods goods = itemData.baseGoods;
                if (goods != null)
                {
                    // The 1000-entry limit is checked before either branch, so at the limit even
                    // one more unit of an already selected goods is refused.
                    if (selectItems.Count >= 1000)
                    {
                        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("HasReachMaxMeltingNum"), null);
                        return;
                    }

                    if (item.selected)
                    {
                        // Adds one unit, up to the owned stack: with 5 owned, clicks take the
                        // count 1, 2, ... 5 and further clicks do nothing.
                        if (goods.num > item.data.selectCount)
                        {
                            item.data.selectCount += 1;
                        }
                        else
                        {
                            return;
                            // 最多选择数
                        }
                    }
                    else
                    {
                        item.selected = true;
                        // A first click selects the item with a count of 1 and adds its entry to
                        // the list.
                        item.data.selectCount += 1;
                        selectItems.Add(item.data);
                    }

                    item.RefreshContent(itemData, false, (itemData.selectCount != 0), false, BagRemHandler);
                    RefreshPanelFusionPoint();
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that flies a copy of a bag item to flyEndPoint: a pooled copy is placed over the
    /// source with its count hidden, the fly action runs for its length, and then the copy is
    /// freed, at once if no action was started.
    /// </summary>
    IEnumerator PlayFlyItem(UIFusionCollectionBagItem item)
    {
        if (item == null)
        {

            yield break;
        }

        GameObject fly = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(collectionBag.ownGrid.PrefabID, flyEndPoint.transform, true);
        if (fly == null)
        {
            yield break;
        }
        fly.transform.position = item.transform.position;

        UIFusionCollectionBagItem flyItem = fly.GetComponent<UIFusionCollectionBagItem>();
        if (flyItem == null)
        {
            yield break;
        }

        flyItem.RefreshContent(item.data, item.isEquip, false, item.isOwn, BagRemHandler);
        flyItem.numLabel.gameObject.SetActive(false);

        AGE.Action action = AGE.ActionManager.Instance.PlayAction("Actions/hallscene/fusionItemFly", true, false, new GameObject[] { fly, flyEndPoint });
        if (action != null)
        {
            yield return new WaitForSeconds(action.length);
        }
        MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(fly);
    }


    /// <summary>
    /// Undoes one click: the count drops by one, and an entry at 1 or less is unselected and
    /// removed. For example 3 becomes 2, while 1 becomes 0 and leaves the list.
    /// </summary>
    public void BagRemHandler(UIFusionCollectionBagItem item)
    {
        if (null != item)
        {
            FusionCollectionBagItemData itemData = null;
            // Matches by goods ID; the last matching entry is used.
            for (int i = 0; i < selectItems.Count; i++)
            {
                if (selectItems[i].baseGoods.id == item.data.baseGoods.id)
                {
                    itemData = selectItems[i];
                }
            }
            if (itemData != null)
            {

                BaseGoods goods = itemData.baseGoods;
                if (item.selected)
                {
                    if (itemData.selectCount > 1)
                    {
                        itemData.selectCount -= 1;
                    }
                    else
                    {
                        itemData.selectCount = 0;
                        item.selected = false;
                        selectItems.Remove(itemData);
                    }

                }
                else
                {
                    // An unselected item has nothing to remove.
                    return;
                }
                item.RefreshContent(itemData, false, (itemData.selectCount != 0), false, BagRemHandler);

                RefreshPanelFusionPoint();
            }
        }
    }

    /// <summary>
    /// Refreshes only the panel that is showing, so the point total it shows follows each change to
    /// the selection.
    /// </summary>
    private void RefreshPanelFusionPoint()
    {
        if (null != targetPanel && targetPanel.gameObject.activeSelf)
        {
            targetPanel.RefreshFusionPoint(mTargetItem);
        }

        if (null != recipePanel && recipePanel.gameObject.activeSelf)
        {
            recipePanel.Refresh();
        }
    }

    private void RefreshPanelByFusionItem(object[] param)
    {
        // Both panels are reinitialized before one of them is chosen, so the hidden one carries no
        // old state.
        recipePanel.Initialize();
        targetPanel.Initialize();
        // With no target, the recipe panel is shown if its refresh succeeds; otherwise the current
        // panels stay as they are.
        if (null == param || param.Length == 0)
        {
            if (recipePanel.Refresh())
            {
                SwitchPanel(targetPanel, false);
                helpBtn.gameObject.SetActive(false);
                SwitchPanel(recipePanel, true);

            }
        }
        else
        {
            // A parameter that is not a BaseItem clears the target, and the recipe panel is tried
            // instead.
            mTargetItem = param[0] as BaseItem;
            if (mTargetItem != null && targetPanel.Refresh(mTargetItem))
            {
                SwitchPanel(recipePanel, false);
                helpBtn.gameObject.SetActive(true);
                SwitchPanel(targetPanel, true);
            }
            else if (recipePanel.Refresh())
            {
                SwitchPanel(targetPanel, false);
                helpBtn.gameObject.SetActive(false);
                SwitchPanel(recipePanel, true);
            }
            // Only a target switch rebuilds the bag here, which also drops the current selection.
            TabBarChangeHandler();
        }

    }

    /// <summary>
    /// Stored points plus what the selection would add: 100 stored, plus 3 units worth 5 and 1 unit
    /// worth 10, gives 125. Sums are in uint.
    /// </summary>
    public uint GetCurPoints()
    {
        uint point = MonoSingleton<LeaderCharacterManager>.GetInstance().mFusionPoint;
        for (int i = 0; i < selectItems.Count; i++)
        {
            FusionCollectionBagItemData item = selectItems[i];
            BaseGoods goods = item.baseGoods;

            point += goods.GetFusionPointAdd() * item.selectCount;
        }

        return point;
    }

    private bool RequestFusion(BaseGoods fusionItem, uint cnt)
    {
        if (selectItems == null)
        {
            return false;
        }

        // A request is already pending; it reports success so callers don't show an error.
        if (isFusioning)
        {
            return true;
        }

        // With no target, the melt only converts the selection to points and needs at least one
        // selected goods.
        if (fusionItem == null)
        {
            if (selectItems.Count == 0)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FusionNoItem"), null);
                return false;
            }
        }
        else if(((BaseItem)fusionItem) != null)
        {
            // Exchanging for a recipe needs the recipe's quality to allow exchange and the player
            // to have exchanges left.
            if (((BaseItem)fusionItem).itemType == PkgData.ItemType.FusionRecipe)
            {
                uint fusionRecipeQuality = fusionItem.GetQuality();
                PkgData.FusionRecipeData fusionRecipeData = null;
                if (Singleton<FusionRecipeDataManager>.GetInstance().GetFusionRecipeData(fusionRecipeQuality, ref fusionRecipeData))
                {
                    if (fusionRecipeData != null && fusionRecipeData.bCanExchange == 0)
                    {
                        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FusionCanExchange"), null);
                        return false;
                    }
                }

                uint exchangeCountUsed = 0;
                uint exchangeCountMax = 0;
                MonoSingleton<LeaderCharacterManager>.GetInstance().GetRecipeExchangeTime(fusionRecipeQuality, ref exchangeCountUsed);
                Singleton<FusionRecipeDataManager>.GetInstance().GetRecipeExchangeTimeLimit(fusionRecipeQuality, ref exchangeCountMax, true);
                // Out of exchanges: the VIP notice is tried first, and the plain tip is shown only
                // if it does not appear.
                if (exchangeCountUsed >= exchangeCountMax)
                {
                    if (fusionRecipeData != null)
                    {
                        if (MonoSingleton<VipMgr>.GetInstance().TryShowVipNotice(exchangeCountUsed, (PkgCS.VIP_RIGHT_TYPE)fusionRecipeData.wVIPRightID) == false)
                        {
                            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FusionExchangeUseOut"), null);
                        }
                    }
                    return false;
                }
            }
            else
            {
                // Any other target costs recipe items of the target's quality; the owned count
                // must cover dwFusionRecipeCost.
                PkgData.ItemPropertyConf recipeItemConf = Singleton<ItemDataManager>.GetInstance().GetFusionRecipeConf(fusionItem.GetQuality());
                if (null == recipeItemConf)
                {
                    return false;
                }

                if (MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum((uint)recipeItemConf.wID) < ((BaseItem)fusionItem).data.dwFusionRecipeCost)
                {
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FusionRecipeNotEnough"), null);
                    return false;
                }
            }


            // Every target also needs points: the stored points plus the selection must reach
            // dwFusionPointCost.
            uint pointCost = ((BaseItem)fusionItem).data.dwFusionPointCost;
            uint cntPoint = GetCurPoints();
            if (cntPoint < pointCost)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FusionPointNotEnough"), null);
                return false;
            }
        }

        // Input is locked while the request is pending; OnRequestFusionRes unlocks it.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, "FusionTips", false);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_ITEM_MELT);
        CSMeltGoodsReq body = msg.stBody.stCSMeltGoodsReq;

        if (fusionItem != null)
        {
            body.dwTargetItemID = fusionItem.id;
            body.dwTargetItemCount = cnt;
        }
        // The array is sized to the list; an entry that is null or has no goods is logged and its
        // slot left empty.
        body.dwNum = (uint)selectItems.Count;
        body.astGoodsList = new MeltGoodsInfo[body.dwNum];

        for (int i = 0; i < selectItems.Count; i++)
        {
            if (selectItems[i] == null || selectItems[i].baseGoods == null)
            {
                ssLogger.LogError("the item is null, index = " + i);
                continue;
            }
            // Type 1 marks equipment and 0 anything else.
            byte type = 0;
            if (selectItems[i].baseGoods.goodsType == BaseGoods.GoodsType.EQUIPMENT)
            {
                type = (byte)1;
            }
            body.astGoodsList[i] = new MeltGoodsInfo();
            body.astGoodsList[i].bGoodsType = type;
            body.astGoodsList[i].dwGoodsID = selectItems[i].baseGoods.id;
            body.astGoodsList[i].dwGoodsNum = selectItems[i].selectCount;
        }

        isFusioning = true;
        // A lost message makes OnRequestFusionLost resync the backpack from the server.
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnRequestFusionRes, false, OnRequestFusionLost);
        return true;
    }

    private void OnRequestFusionLost(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<BackpackManager>.GetInstance().SyncBackpack();
    }

    private void OnRequestFusionRes(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        isFusioning = false;
        if (CSMsgResult.Success == result && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_ITEM_MELT_RES)
        {
            CSMeltGoodsRes body = msg.stBody.stCSMeltGoodsRes;
            if (body.iResult == (int)COMMON_RESULT.COMMONRES_SUCCESS)
            {
                BaseItem item = null;
                // A nonzero target ID means something was produced; zero means a plain melt for
                // points.
                if (body.dwTargetItemID != 0)
                {
                    item = BaseGoodsUtil.CreateBaseItem(body.dwTargetItemID, body.dwTargetItemCount);
                    if (item != null)
                    {
                        MonoSingleton<BackpackManager>.GetInstance().AddBaseItem(item);

                        PkgData.ItemPropertyConf conf = null;
                        // When the target is not the recipe item of its quality, recipe items of
                        // that quality are removed locally, as many as the target count.
                        if (Singleton<FusionRecipeDataManager>.GetInstance().GetFusionRecipeItemData(item.GetQuality(), ref conf) && conf != null)
                        {
                            if (conf.wID != body.dwTargetItemID)
                            {
                                MonoSingleton<BackpackManager>.GetInstance().RemoveBaseItem((uint)conf.wID, body.dwTargetItemCount);
                            }
                        }

                        if (item.itemType == PkgData.ItemType.FusionRecipe)
                        {
                            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FusionExchangeSuccess", item.name), null);

                            uint exchangeCountUsed = 0;
                            uint quality = item.GetQuality();
                            // A recipe exchange raises the local exchange count by one, so the
                            // next RequestFusion check sees it.
                            if (MonoSingleton<LeaderCharacterManager>.GetInstance().GetRecipeExchangeTime(quality, ref exchangeCountUsed))
                            {
                                MonoSingleton<LeaderCharacterManager>.GetInstance().SetRecipeExchangeTime(quality, exchangeCountUsed + 1);
                            }
                        }
                        else
                        {
                            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FusionCombineSuccess", item.name), null);
                        }

                    }
                }
                else
                {
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FusionSuccess"), null);
                }

                // Loops over the server's count, skipping indexes past the array and null entries.
                // A type byte of 0 is handled as equipment, 1 as an item, and any other value
                // skips the entry.
                for (int i = 0; i < body.dwNum; i++)
                {
                    if (i >= body.astGoodsList.Length) continue;

                    if (null == body.astGoodsList[i])
                    {
                        continue;
                    }

                    PkgCS.GoodsType type = PkgCS.GoodsType.GOODS_TYPE_ITEM;
                    if (body.astGoodsList[i].bGoodsType == 0)
                    {
                        type = PkgCS.GoodsType.GOODS_TYPE_EQUIP;
                    }
                    else if (body.astGoodsList[i].bGoodsType == 1)
                    {
                        type = PkgCS.GoodsType.GOODS_TYPE_ITEM;
                    }
                    else
                    {
                        continue;
                    }

                    BaseGoods bg = BaseGoodsUtil.CreateBaseGoods(type, body.astGoodsList[i].dwGoodsID,
                        body.astGoodsList[i].dwGoodsNum);

                    if (bg != null)
                    {
                        MonoSingleton<BackpackManager>.GetInstance().RemoveGoods(bg);
                    }
                }

                // The melted goods are gone, so the selection is emptied, the select-all button
                // goes back to select mode, and the bag is rebuilt.
                selectItems.Clear();
                selectAllBtn.selected = true;

                TabBarChangeHandler();

                isFusioning = false;

                // Material results play the AGE action over this screen and three target-panel
                // parts with input locked; this branch does not call EffectEnd.
                if (item != null && item.itemType == PkgData.ItemType.FusionMaterial)
                {

                    MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default, string.Empty, false);
                    {
                        GameObject[] goes = new GameObject[]
                        {
                            this.gameObject,
                            targetPanel.fusionPointItem.gameObject,
                            targetPanel.recipeItem.gameObject,
                            targetPanel.fusionItem.gameObject,
                        };

                        ActionManager.Instance.PlayAction(AGEEffectPath, true, false, goes);
                    }
                }
                else
                {
                    //显示特效
                    GameObject fusionTarget = null;
                    // The effect is placed over the fusion point item for a plain melt, or over
                    // the produced item in the active panel.
                    if (currentPanel == recipePanel)
                    {
                        fusionTarget = body.dwTargetItemID == 0 ? recipePanel.fusionPointItem.gameObject : recipePanel.GetCurrentItem();
                    }
                    else
                    {
                        fusionTarget = body.dwTargetItemID == 0 ? targetPanel.fusionPointItem.gameObject : targetPanel.GetCurrentItem(body.dwTargetItemID);
                    }

                    if (fusionTarget != null)
                    {
                        GameObject effect = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(effectPrefabID, fusionTarget.transform, true);
                        effect.layer = 15;
                        effect.particleSystem.Stop();
                        effect.particleSystem.Play();
                        // The pooled effect is returned after three seconds.
                        MonoSingleton<Scheduler>.GetInstance().AddTimer(3f, false, () =>
                        {
                            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(effect);
                        });
                    }

                    // Unlocks input, refreshes the active panel and fires FusionCompleteEvent.
                    EffectEnd();
                }
            }
            else if (body.iResult == (int)COMMON_RESULT.COMMONRES_ERR_CANT_OPT_FOR_DUNGEON)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"), null);
            }
            else if (body.iResult >= 11100 && body.iResult <= 11112)
            {
                // Codes in this range each have their own localized text, looked up by appending
                // the code to the key.
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CommErrCode_" + body.iResult), null);
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FusionRecipeError"), null);
            }
        }
    }
    #endregion


    protected override UIBaseCollectionBag.DisplayType GetDisplayOwnType()
    {
        // The equip tab being selected shows owned goods; otherwise unowned.
        return equipBtn.selected ? UIBaseCollectionBag.DisplayType.Own : UIBaseCollectionBag.DisplayType.unOwn;
    }

    public override void BackClickHandler(GameObject go)
    {
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
        {
            // Outside the item view, back closes the whole fusion screen.
            if (UIHallManager.GetInstance().currentViewType != UIHallManager.ViewType.item)
            {
                UIHallManager.GetInstance().CloseFusionCollectionCommon();
            }
            else if (mTargetItem != null && currentPanel == recipePanel)
            {
                RefreshPanelByFusionItem(new object[] { mTargetItem });
            }
            else
            {
                base.BackClickHandler(go);
            }
        }
        else if ( MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState )
        {
            MonoSingleton<UIFamilyManager>.GetInstance().CloseFusionCollectionCommon();
        }
    }
    /// <summary>
    /// Final step of a successful melt: unlocks input, reinitializes and refreshes whichever panel
    /// is active with the current target, then fires FusionCompleteEvent.
    /// </summary>
    public void EffectEnd()
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (currentPanel == recipePanel)
        {
            recipePanel.Initialize();
            recipePanel.Refresh();
        }
        else if (currentPanel == targetPanel)
        {
            targetPanel.Initialize();
            targetPanel.Refresh(mTargetItem);
        }

        if (FusionCompleteEvent != null)
        {
            FusionCompleteEvent();
        }
    }

    /// <summary>
    /// Returns the target panel's fusion-point button for the newbie guide, or null when the panel
    /// or button is missing.
    /// </summary>
    public GameObject GetNewbieGuideFusionButton()
    {
        if (null != targetPanel && null != targetPanel.fusionPointBtn)
        {
            return targetPanel.fusionPointBtn.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Returns the target panel's fusion button for the newbie guide, or null when it is missing.
    /// </summary>
    public GameObject GetNewbieGuideCombineButton()
    {
        if (null != targetPanel && null != targetPanel.fusionBtn)
        {
            return targetPanel.fusionBtn.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Returns the exchange button of the target panel's recipe item, or null when any part of that
    /// chain is missing.
    /// </summary>
    public GameObject GetNewbieGuideExchangeButton()
    {
        if (null != targetPanel && null != targetPanel.recipeItem && null != targetPanel.recipeItem.exchangeBtn)
        {
            return targetPanel.recipeItem.exchangeBtn.gameObject;
        }

        return null;
    }


    #region UIFusionRecipeItem
    /// <summary>
    /// 确认合成回调函数
    /// </summary>
    /// <param name="item"></param>
    private void ConfirmComposeHandler(BaseGoods item)
    {
        // The goods ID is taken as a piece ID; the request is sent only if equipment data exists
        // for that piece, otherwise nothing happens.
        PkgData.EquipDetailConf equipDetailConf = Assets.Scripts.Common.Singleton<EquipmentDataManager>.GetInstance().GetDatabyPieceID((int)item.id);

        if (equipDetailConf != null)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, "ComposeEquipTips", false);
            CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_EQUIP_COMPOSE);
            CSComposeEquipReq composeEquipReq = (CSComposeEquipReq)msg.stBody.stCSComposeEquipReq;
            if (composeEquipReq != null)
            {
                // The request carries the ID of the equipment to build, not the piece ID.
                composeEquipReq.dwItemID = (uint)equipDetailConf.wID;
                MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponseCompose, false, null);
            }
        }
    }

    private void ResponseCompose(CSMsgResult result, CSPKG msg)
    {
        // Unlocked first so that every result, including network failure, releases the lock taken
        // in ConfirmComposeHandler.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        if (CSMsgResult.Success == result && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_EQUIP_COMPOSE_RES)
        {
            CSComposeEquipRes composedEquipRes = (CSComposeEquipRes)msg.stBody.stCSComposeEquipRes;
            if (composedEquipRes == null)
            {
                return;
            }
            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, composedEquipRes.iResult));
            if (composedEquipRes.iResult == (int)COMMON_RESULT.COMMONRES_SUCCESS)
            {
                PkgCS.Item resEquipInfo = composedEquipRes.stComposedEquipInfo;
                // The new equipment is added locally and the pieces it used are removed, so the
                // bag matches the server without a resync.
                Equipment equip = MonoSingleton<BackpackManager>.GetInstance().AddEquipment(resEquipInfo);
                MonoSingleton<BackpackManager>.GetInstance().RemoveBaseItem((uint)equip.pieceId, (uint)equip.pieceNum);

                targetPanel.Refresh(mTargetItem);

                fusionComposeFinishPanel.gameObject.SetActive(true);
                FusionCollectionBagItemData bagItemData = new FusionCollectionBagItemData();
                bagItemData.baseGoods = equip;
                bagItemData.selectCount = 0;
                // The finish panel shows the new equipment with a zero select count.
                fusionComposeFinishPanel.Refresh(bagItemData);

                // The bag is rebuilt after compose, so the selection is cleared and the points
                // shown are refreshed.
                selectItems.Clear();

                TabBarChangeHandler();

                RefreshPanelFusionPoint();
            }
            else if (composedEquipRes.iResult == (int)COMMON_RESULT.COMMONRES_EQUIP_COMPOSE_NEWCHILD_STRONGER_ERROR)
            {
                Singleton<UnlockDataManager>.GetInstance().ShowLockMsg(PkgCS.UNLOCK_ID_MACRO.UNLOCK_ID_MACRO_COMPOSE, -1);
            }
            else if (composedEquipRes.iResult == (int)COMMON_RESULT.COMMONRES_ITEM_NOT_ENOUGH)
            {
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FragmentShortage"));
            }
            else if (composedEquipRes.iResult == (int)COMMON_RESULT.COMMONRES_EQUIP_NUM_FULL)
            {
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EquipmentNumReachTop"));
            }
            else if (composedEquipRes.iResult == (int)COMMON_RESULT.COMMONRES_ERR_CANT_OPT_FOR_DUNGEON)
            {
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DungeonDeny"));

            }
            else
            {
                // 其他错误码
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EquipmentComposeFail"));
            }
        }
        else
        {
            // A failed or mismatched response shows the same failure message as an unknown error
            // code.
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("EquipmentComposeFail"));
        }

    }
    #endregion


    public override void OnBack()
    {
        Debug.Log("activity onback");
        // Uses the same path as the back button, then raises the close-window counter.
        BackClickHandler(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }
}
