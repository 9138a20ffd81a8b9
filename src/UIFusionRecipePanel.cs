/*
 * Builds a scrollable grid of recipe items from the exchangeable recipe list and shows the current
 * fusion points. Grid rows come from the resource pool through a prefab ID that PreInitialize
 * registers. Each row's request goes through RequestFusionRecipe to confirmFusion with a count of
 * 1 and is remembered so GetCurrentItem can find its row. The points button sends null and 0
 * instead. The owner must call SetFusionControl before Refresh can write the points label.
 */
using Assets.Scripts.Common;
using PkgData;
using System;
using UnityEngine;

public class UIFusionRecipePanel : UIBasePanel
{
    public string fusionRecipeItemPath = @"UIPrefabs/Fusion/UIFusionCollectionBagItem";

    /// <summary>
    /// Pool handle returned by AddPrefab; OnInitializeRepeat creates grid children with it, so
    /// PreInitialize must run first.
    /// </summary>
    private int mPrefabID;

    public UIDropCommonItem fusionPointItem;

    public UIEventListener fusionBtn;

    public UIGridExtended fusionRecipeGrid;

    public UIFusionCollectionControl.FusionTarget confirmFusion;

    private BaseGoods currentGood;

    private UIFusionCollectionControl mFusionControl;

    public void SetFusionControl(UIFusionCollectionControl fusionControl)
    {
        this.mFusionControl = fusionControl;
    }

    public override void PreInitialize()
    {
        this.mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(this.fusionRecipeItemPath, 1u);
        this.fusionBtn.onClick = new UIEventListener.VoidDelegate(this.FusionPointClickHandler);
    }

    protected override void OnInitializeRepeat()
    {
        this.fusionPointItem.RefreshContentByBaseGood(new FusionPointGoods(0u), false);
        ListView<ItemPropertyConf> recipes = new ListView<ItemPropertyConf>();
        // The out parameter replaces the list created on the line above.
        Singleton<FusionRecipeDataManager>.GetInstance().GetFusionRecipesExchange(out recipes);
        Transform grid = this.fusionRecipeGrid.transform;
        if (grid == null)
        {
            return;
        }
        // Grows or shrinks the grid one child at a time until it matches the recipe count, or until
        // the pool gives nothing; freeing always removes the first child.
        while (recipes.Count != grid.childCount)
        {
            if (recipes.Count < grid.childCount)
            {
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(grid.GetChild(0).gameObject);
            }
            else if (MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(this.mPrefabID, grid, true, true, true, true) == null)
            {
                break;
            }
        }
        UIScrollView scrollView = this.fusionRecipeGrid.GetComponent<UIScrollView>();
        // Bounded by both counts because the growth loop can stop early when the pool returns
        // null; with 5 recipes and only 3 children, only the first 3 rows are filled.
        for (int i = 0; i < recipes.Count && i < grid.childCount; i++)
        {
            if (recipes[i] != null)
            {
                UIFusionRecipeItem recipeItem = grid.GetChild(i).GetComponent(typeof(UIFusionRecipeItem)) as UIFusionRecipeItem;
                if (recipeItem != null)
                {
                    // Each row gets a new good for the recipe's item ID, carrying the player's
                    // backpack count of that item.
                    recipeItem.RefreshContentByBaseGood(BaseGoodsUtil.CreateBaseItem((uint)recipes[i].wID, MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum((uint)recipes[i].wID, BaseGoods.GoodsType.ITEM)), false);
                    // Reassigned on every refresh so that reused pooled rows call back into this
                    // panel.
                    recipeItem.RequestFusionRecipe = new UIFusionRecipeItem.UIFusionRecipeItemEvent(this.RequestFusionRecipe);
                    UIDragScrollView dragScrollView = recipeItem.GetComponent<UIDragScrollView>();
                    if (dragScrollView != null && scrollView != null)
                    {
                        dragScrollView.scrollView = scrollView;
                    }
                }
            }
        }
        // Repositions after the child count may have changed, then updates the points label.
        this.fusionRecipeGrid.Reposition();
        this.Refresh();
    }

    public bool Refresh()
    {
        if (this.fusionPointItem.labelNum != null && this.mFusionControl != null)
        {
            uint curPoints = this.mFusionControl.GetCurPoints();
            // The points text uses one color tag while any items are selected and another while
            // none are.
            if (this.mFusionControl.selectItems != null && this.mFusionControl.selectItems.Count != 0)
            {
                this.fusionPointItem.labelNum.text = "[eabf15]" + curPoints + "[-]";
            }
            else
            {
                this.fusionPointItem.labelNum.text = "[abf115]" + curPoints + "[-]";
            }
        }
        // Always returns true.
        return true;
    }

    private bool RequestFusionRecipe(BaseGoods good)
    {
        this.currentGood = good;
        // Stores the good even when it is null or confirmFusion is missing; it returns false in
        // those cases and otherwise returns what confirmFusion reports, which the row uses to stop
        // a held press.
        return good != null && this.confirmFusion != null && this.confirmFusion(good, 1u);
    }

    private void FusionPointClickHandler(GameObject go)
    {
        // Clears the remembered good, so GetCurrentItem finds no row after a points request.
        this.currentGood = null;
        if (this.confirmFusion != null)
        {
            this.confirmFusion(null, 0u);
        }
    }

    public GameObject GetCurrentItem()
    {
        Transform grid = this.fusionRecipeGrid.transform;
        if (grid == null)
        {
            return null;
        }
        for (int i = 0; i < grid.childCount; i++)
        {
            UIFusionRecipeItem recipeItem = grid.GetChild(i).GetComponent(typeof(UIFusionRecipeItem)) as UIFusionRecipeItem;
            // Matches by reference, not by ID; because each refresh gives the rows new goods, a
            // good remembered before a refresh no longer matches any row.
            if (recipeItem != null && recipeItem.baseGoods == this.currentGood)
            {
                return recipeItem.gameObject;
            }
        }
        return null;
    }
}
