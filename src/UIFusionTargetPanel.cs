/*
 * Panel for fusing one target item. It shows the target's piece count against the pieces required,
 * the recipe item that the target's quality requires, and the fusion points against the target's
 * point cost. Refresh(item) stores the target and drives the labels, the progress bar, which of
 * the single or total buttons shows, the effect and the button's enabled state; CanFusionTarget
 * decides the last two from points and recipe stock. Presses go out through confirmFusion, with a
 * good and count 1 or with null and 0 for points, and through confirmTotalFusion. The owner
 * assigns these delegates and calls SetFusionControl before refreshing.
 */
using Assets.Scripts.Common;
using PkgData;
using System;
using UnityEngine;

public class UIFusionTargetPanel : UIBasePanel
{
    public UIEventListener fusionBtn;

    public UIEventListener fusionTotalBtn;

    public UIDropCommonItem fusionItem;

    public UIProgressClipSprite progress;

    public UIFusionRecipeItem recipeItem;

    public UIEventListener fusionPointBtn;

    public UIDropCommonItem fusionPointItem;

    public UIFusionCollectionControl.FusionTarget confirmFusion;

    public UIFusionCollectionControl.FusionTotalTarget confirmTotalFusion;

    public Transform effectParent;

    /// <summary>
    /// Effect instance created once in PreInitialize; RefreshFusionPoint shows it only while the
    /// target can be fused.
    /// </summary>
    private GameObject mEffect;

    private string effectPath = @"Prefabs/Effects_new/N_ui_ronglian";

    private UIFusionCollectionControl mFusionControl;

    /// <summary>
    /// The last target given to Refresh, kept even when that call returns false; the click handlers
    /// check its piece count.
    /// </summary>
    private BaseItem mTargetItem;

    /// <summary>
    /// Blocks later repeats of a held press once confirmFusion returns false; release resets it,
    /// and Refresh sets it false once enough pieces are held.
    /// </summary>
    private bool mIsCanLongPress = true;

    public void SetFusionControl(UIFusionCollectionControl fusionControl)
    {
        this.mFusionControl = fusionControl;
    }

    public override void PreInitialize()
    {
        this.fusionBtn.onClick = new UIEventListener.VoidDelegate(this.FusionClickHandler);
        this.fusionTotalBtn.onClick = new UIEventListener.VoidDelegate(this.FusionTotalClickHandler);
        this.fusionPointBtn.onClick = new UIEventListener.VoidDelegate(this.FusionPointClickHandler);
        this.fusionBtn.longPressLoop = true;
        this.fusionBtn.longPressStopClick = true;
        this.fusionBtn.longPressDuration = 0.3f;
        this.fusionBtn.onLongPress = new UIEventListener.BoolDelegate(this.FusionLongClickHandler);
        // The embedded recipe item forwards its requests through this panel to confirmFusion.
        this.recipeItem.RequestFusionRecipe = new UIFusionRecipeItem.UIFusionRecipeItemEvent(this.RequestFusionRecipe);
        // When the prefab does not load, mEffect stays null and RefreshFusionPoint skips the
        // effect.
        UnityEngine.Object effectPrefab = MonoSingleton<ResourceLoader>.GetInstance().LoadObject(this.effectPath);
        if (effectPrefab != null)
        {
            this.mEffect = (UnityEngine.Object.Instantiate(effectPrefab) as GameObject);
            if (this.mEffect != null)
            {
                // Zero local position and unit scale after parenting place the effect at the
                // anchor transform.
                this.mEffect.transform.parent = this.effectParent.transform;
                this.mEffect.transform.localPosition = Vector3.zero;
                this.mEffect.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Sends RefreshPanelByFusionItem with an empty argument array; the good parameter is not read.
    /// </summary>
    private void ChangeToExcahngeRecipe(BaseGoods good)
    {
        if (this.mFusionControl != null)
        {
            this.mFusionControl.SendNotification("RefreshPanelByFusionItem", new object[0]);
        }
    }

    private bool RequestFusionRecipe(BaseGoods good)
    {
        return good != null && this.confirmFusion != null && this.confirmFusion(good, 1u);
    }

    private void FusionLongClickHandler(GameObject go, bool state)
    {
        if (state)
        {
            if (!this.mIsCanLongPress)
            {
                return;
            }
            if (this.fusionItem == null || this.fusionItem.baseGoods == null)
            {
                return;
            }
            // Requests a single fusion only while the pieces are short; once enough are held,
            // Refresh shows the total button instead.
            if (this.confirmFusion != null && !this.IsPieceEnough(this.mTargetItem))
            {
                this.mIsCanLongPress = this.confirmFusion(this.fusionItem.baseGoods, 1u);
            }
        }
        else
        {
            this.mIsCanLongPress = true;
        }
    }

    private void FusionClickHandler(GameObject go)
    {
        if (this.fusionItem == null || this.fusionItem.baseGoods == null)
        {
            return;
        }
        // Same piece rule as the long press, but the result of confirmFusion is ignored.
        if (this.confirmFusion != null && !this.IsPieceEnough(this.mTargetItem))
        {
            this.confirmFusion(this.fusionItem.baseGoods, 1u);
        }
    }

    private void FusionTotalClickHandler(GameObject go)
    {
        if (this.fusionItem == null || this.fusionItem.baseGoods == null)
        {
            return;
        }
        // Total fusion passes the good alone, with no count.
        if (this.confirmTotalFusion != null)
        {
            this.confirmTotalFusion(this.fusionItem.baseGoods);
        }
    }

    private void FusionPointClickHandler(GameObject go)
    {
        if (this.confirmFusion != null)
        {
            // Null with count 0 marks a points request, the same signal the recipe panel's points
            // button sends.
            this.confirmFusion(null, 0u);
        }
    }

    /// <summary>
    /// Compares the backpack count with the piece count from the equipment config found by this
    /// item's ID; a null item or missing config counts as not enough. For example, 7 held with 10
    /// required gives false.
    /// </summary>
    private bool IsPieceEnough(BaseItem item)
    {
        if (item == null)
        {
            return false;
        }
        uint baseItemNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(item.id);
        EquipDetailConf pieceConf = Singleton<EquipmentDataManager>.GetInstance().GetDatabyPieceID((int)item.id);
        return pieceConf != null && baseItemNum >= pieceConf.iPieceNum;
    }

    public bool Refresh(BaseItem item)
    {
        this.mTargetItem = item;
        // mTargetItem was set before this check, so a failed refresh still replaces the target.
        if (item == null || item.data == null)
        {
            return false;
        }
        // The recipe config is chosen by the target's quality; without one the panel is left
        // partly refreshed and false is returned.
        ItemPropertyConf fusionRecipeConf = Singleton<ItemDataManager>.GetInstance().GetFusionRecipeConf(item.GetQuality());
        if (fusionRecipeConf == null)
        {
            return false;
        }
        UIBaseButton fusionButton = this.fusionBtn.GetComponent<UIBaseButton>();
        if (fusionButton != null)
        {
            fusionButton.SetEnable(this.CanFusionTarget(item), true);
        }
        this.fusionPointItem.RefreshContentByBaseGood(new FusionPointGoods(0u), false);
        this.RefreshFusionPoint(item);
        this.fusionItem.RefreshContentByBaseGood(item, false);
        if (this.fusionItem.labelNum != null)
        {
            uint baseItemNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(item.id);
            EquipDetailConf pieceConf = Singleton<EquipmentDataManager>.GetInstance().GetDatabyPieceID((int)item.id);
            // With no config, or zero pieces required, only the count is shown and the bar is
            // hidden, which also avoids dividing by zero below.
            if (pieceConf == null || pieceConf.iPieceNum == 0)
            {
                this.fusionItem.labelNum.text = baseItemNum.ToString();
                this.progress.gameObject.SetActive(false);
            }
            else
            {
                this.fusionItem.labelNum.text = baseItemNum + "/" + pieceConf.iPieceNum;
                if (!this.progress.gameObject.activeSelf)
                {
                    this.progress.gameObject.SetActive(true);
                }
                // For example, 7 of 10 pieces gives 0.7, and 12 of 10 gives 1.2.
                this.progress.fillAmount = baseItemNum * 1f / pieceConf.iPieceNum;
            }
            if (pieceConf != null)
            {
                // Exactly one button shows: single fusion while pieces are short, total fusion
                // when enough; with 10 of 10 held, total shows and long presses are blocked.
                this.fusionBtn.gameObject.SetActive(baseItemNum < pieceConf.iPieceNum);
                this.fusionTotalBtn.gameObject.SetActive(baseItemNum >= pieceConf.iPieceNum);
                this.mIsCanLongPress = (baseItemNum < pieceConf.iPieceNum);
                if (baseItemNum >= pieceConf.iPieceNum)
                {
                    // Forces the single button's press state off as it is hidden.
                    this.fusionBtn.ForcePress(false);
                }
            }
        }
        // The recipe good carries the player's stock of the recipe item ID.
        BaseItem baseItem = BaseGoodsUtil.CreateBaseItem((uint)fusionRecipeConf.wID, MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum((uint)fusionRecipeConf.wID));
        this.recipeItem.RefreshContentByBaseGood(baseItem, false);
        if (this.recipeItem.labelNum != null && baseItem != null)
        {
            // One tag marks stock below the target's recipe cost and another marks enough; with 2
            // held and a cost of 3 the short form shows 2/3.
            if (baseItem.num < item.data.dwFusionRecipeCost)
            {
                this.recipeItem.labelNum.text = string.Concat(new object[]
                {
                    "[f12121]",
                    baseItem.num,
                    "[-]/",
                    item.data.dwFusionRecipeCost
                });
            }
            else
            {
                this.recipeItem.labelNum.text = string.Concat(new object[]
                {
                    "[abf115]",
                    baseItem.num,
                    "[-]/",
                    item.data.dwFusionRecipeCost
                });
            }
        }
        return true;
    }

    public void RefreshFusionPoint(BaseItem item)
    {
        if (item == null || item.data == null)
        {
            return;
        }
        if (this.fusionPointItem.labelNum != null && this.mFusionControl != null)
        {
            uint dwFusionPointCost = item.data.dwFusionPointCost;
            uint curPoints = this.mFusionControl.GetCurPoints();
            // Three cases: points below the cost, then enough with selected items, then enough
            // with none selected, each with its own tag.
            if (curPoints < dwFusionPointCost)
            {
                this.fusionPointItem.labelNum.text = string.Concat(new object[]
                {
                    "[f12121]",
                    curPoints,
                    "[-]/",
                    dwFusionPointCost
                });
            }
            else if (this.mFusionControl.selectItems != null && this.mFusionControl.selectItems.Count != 0)
            {
                this.fusionPointItem.labelNum.text = string.Concat(new object[]
                {
                    "[eabf15]",
                    curPoints,
                    "[-]/",
                    dwFusionPointCost
                });
            }
            else
            {
                this.fusionPointItem.labelNum.text = string.Concat(new object[]
                {
                    "[abf115]",
                    curPoints,
                    "[-]/",
                    dwFusionPointCost
                });
            }
        }
        if (this.mEffect != null)
        {
            // Effect visibility follows CanFusionTarget, so it can change with points even when
            // Refresh is not called.
            this.mEffect.SetActive(this.CanFusionTarget(item));
        }
    }

    /// <summary>
    /// Checks the target slot first, then the recipe slot, and returns the first whose good ID
    /// equals resID.
    /// </summary>
    public GameObject GetCurrentItem(uint resID)
    {
        if (this.fusionItem != null && this.fusionItem.baseGoods != null && this.fusionItem.baseGoods.id == resID)
        {
            return this.fusionItem.gameObject;
        }
        if (this.recipeItem != null && this.recipeItem.baseGoods != null && this.recipeItem.baseGoods.id == resID)
        {
            return this.recipeItem.gameObject;
        }
        return null;
    }

    private bool CanFusionTarget(BaseItem item)
    {
        if (item == null || item.data == null)
        {
            return false;
        }
        uint dwFusionPointCost = item.data.dwFusionPointCost;
        // mFusionControl is used here without a null check, so SetFusionControl must be called
        // before Refresh.
        uint curPoints = this.mFusionControl.GetCurPoints();
        if (curPoints < dwFusionPointCost)
        {
            return false;
        }
        ItemPropertyConf fusionRecipeConf = Singleton<ItemDataManager>.GetInstance().GetFusionRecipeConf(item.GetQuality());
        if (fusionRecipeConf == null)
        {
            return false;
        }
        // Fails when recipe stock is below the target's recipe cost; piece counts are not part of
        // this check.
        if (MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum((uint)fusionRecipeConf.wID) < item.data.dwFusionRecipeCost)
        {
            return false;
        }
        return true;
    }
}
