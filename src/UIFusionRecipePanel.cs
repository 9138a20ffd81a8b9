using Assets.Scripts.Common;
using PkgData;
using System;
using UnityEngine;

/// <summary>
/// Panel listing exchangeable recipes plus the fusion point button.
/// </summary>
public class UIFusionRecipePanel : UIBasePanel
{
    public string fusionRecipeItemPath = @"UIPrefabs/Fusion/UIFusionCollectionBagItem";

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
        // The prefab id from the pool is needed later to spawn grid children.
        this.mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(this.fusionRecipeItemPath, 1u);
        this.fusionBtn.onClick = new UIEventListener.VoidDelegate(this.FusionPointClickHandler);
    }

    protected override void OnInitializeRepeat()
    {
        this.fusionPointItem.RefreshContentByBaseGood(new FusionPointGoods(0u), false);
        ListView<ItemPropertyConf> listView = new ListView<ItemPropertyConf>();
        Singleton<FusionRecipeDataManager>.GetInstance().GetFusionRecipesExchange(out listView);
        Transform transform = this.fusionRecipeGrid.transform;
        if (transform == null)
        {
            return;
        }
        // Grows or shrinks the grid one child at a time until it matches the recipe count, or until
        // the pool gives nothing; freeing always removes the first child.
        while ((long)listView.Count != (long)((ulong)transform.childCount))
        {
            if ((long)listView.Count < (long)((ulong)transform.childCount))
            {
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
            }
            else if (MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(this.mPrefabID, transform, true, true, true, true) == null)
            {
                break;
            }
        }
        UIScrollView component = this.fusionRecipeGrid.GetComponent<UIScrollView>();
        // Both bounds are checked so that a child count still short of the list cannot index past
        // the grid.
        for (int i = 0; i < listView.Count && i < transform.childCount; i++)
        {
            if (listView[i] != null)
            {
                UIFusionRecipeItem uIFusionRecipeItem = transform.GetChild(i).GetComponent(typeof(UIFusionRecipeItem)) as UIFusionRecipeItem;
                if (uIFusionRecipeItem != null)
                {
                    uIFusionRecipeItem.RefreshContentByBaseGood(BaseGoodsUtil.CreateBaseItem((uint)listView[i].wID, MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum((uint)listView[i].wID, BaseGoods.GoodsType.ITEM)), false);
                    // Rebinding on each refresh replaces any handler left from a pooled instance's
                    // previous use.
                    uIFusionRecipeItem.RequestFusionRecipe = new UIFusionRecipeItem.UIFusionRecipeItemEvent(this.RequestFusionRecipe);
                    UIDragScrollView component2 = uIFusionRecipeItem.GetComponent<UIDragScrollView>();
                    if (component2 != null && component != null)
                    {
                        // Pooled children must be pointed at this grid's scroll view so dragging
                        // them scrolls the list.
                        component2.scrollView = component;
                    }
                }
            }
        }
        this.fusionRecipeGrid.Reposition();
        this.Refresh();
    }

    public bool Refresh()
    {
        if (this.fusionPointItem.labelNum != null && this.mFusionControl != null)
        {
            uint curPoints = this.mFusionControl.GetCurPoints();
            // Color differs when items are selected; with no control or label nothing changes, yet
            // true is still returned.
            if (this.mFusionControl.selectItems != null && this.mFusionControl.selectItems.Count != 0)
            {
                this.fusionPointItem.labelNum.text = "[eabf15]" + curPoints + "[-]";
            }
            else
            {
                this.fusionPointItem.labelNum.text = "[abf115]" + curPoints + "[-]";
            }
        }
        return true;
    }

    private bool RequestFusionRecipe(BaseGoods good)
    {
        // Stored before the checks so GetCurrentItem can find the row even if the request fails.
        this.currentGood = good;
        return good != null && this.confirmFusion != null && this.confirmFusion(good, 1u);
    }

    private void FusionPointClickHandler(GameObject go)
    {
        // A point fusion has no target good, so the request is sent as null with a count of 0.
        this.currentGood = null;
        if (this.confirmFusion != null)
        {
            this.confirmFusion(null, 0u);
        }
    }

    /// <summary>
    /// Matches by reference to the last requested good, not by id; returns null if none matches.
    /// </summary>
    public GameObject GetCurrentItem()
    {
        Transform transform = this.fusionRecipeGrid.transform;
        if (transform == null)
        {
            return null;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            UIFusionRecipeItem uIFusionRecipeItem = transform.GetChild(i).GetComponent(typeof(UIFusionRecipeItem)) as UIFusionRecipeItem;
            if (!(uIFusionRecipeItem == null) && uIFusionRecipeItem.baseGoods == this.currentGood)
            {
                return uIFusionRecipeItem.gameObject;
            }
        }
        return null;
    }
}
