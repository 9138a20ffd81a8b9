/*
 * Lists month cards as pooled item instances under mList, one per MonthCardDetail. Awake registers
 * the item prefab with UIResourcesPool and keeps its ID. RefreshMonthCardPanel calls
 * GetListChildren to grow or shrink the children to the list size, refreshes each item by
 * position, and repositions the grid only when children were added or removed. Item clicks come
 * back here: buy runs the activity's "buydiamond" action, and claim asks the ActivityMonthCard
 * logic to request that card by ID.
 */
using UnityEngine;
using PkgCS;
using Assets.Scripts.Common;

public class UIActivityPanelMonthCard : UIActivityContentPanel
{
    public GameObject mList;
    public GameObject mItemPrefab;

    string mItemPrefabPath = "UIPrefabs/Activity/ActivityMonthCardItem";
    /// <summary>
    /// Set in Awake from AddPrefab; GetListChildren needs it to create items, so Awake must run
    /// before any refresh.
    /// </summary>
    private int mPrefabID = 0;
    
    /// <summary>
    /// init component&param
    /// </summary>
    void Awake()
    {
        base.Awake();

        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath);
    }

    private void OnClickBuy(UIActivityMonthCardItem item)
    {
        ActivityManager.Instance.DoActivityAct(mInfo, "buydiamond");
    }

    private void OnClickGetRestore(UIActivityMonthCardItem item)
    {
        // Clicks are ignored unless the current activity's logic is an ActivityMonthCard.
        if (null == item || null == mInfo || null == mInfo.logic || !(mInfo.logic is ActivityMonthCard))
        {
            return;
        }
        ActivityMonthCard logic = mInfo.logic as ActivityMonthCard;
        if (null != logic)
        {
            logic.ReqGetRestore(item.mMonthCardID);
        }
    }

    public override void RefreshActivityPanel(ActivityInfo info)
    {
        base.RefreshActivityPanel(info);
        
    }

    public void RefreshMonthCardPanel(ListView<MonthCardDetail> listRestore)
    {
        if (null == listRestore)
        {
            return;
        }
        
        bool needReposition = false;
        // Items come back in child order, so item i shows listRestore[i].
        ListView<UIActivityMonthCardItem> list = GetListChildren((uint)listRestore.Count, ref needReposition);

        if(null != list && null != listRestore)
        {
            for (int i = 0; i < listRestore.Count; ++i)
            {
                UIActivityMonthCardItem item = list[i];
                if (null != item)
                {
                    item.RefreshMonthCardItem(listRestore[i]);
                }
            }            
        }
        
        if (needReposition)
        {
            mList.GetComponent<UIGridExtended>().Reposition();
        }
    }
        
    private ListView<UIActivityMonthCardItem> GetListChildren(uint childCount, ref bool needReposition)
    {
        // Each pass adds or removes one child until the count matches; for example, 5 children
        // with a target of 3 frees the first child twice. The loop ends only if FreePrefab takes
        // the object out of mList's children.
        while (mList.transform.childCount != childCount)
        {
            if (mList.transform.childCount > childCount)
            {
                GameObject go = mList.transform.GetChild(0).gameObject;
                if (null != go)
                {
                    UIActivityMonthCardItem restoreItem = go.GetComponent<UIActivityMonthCardItem>();
                    if (null != restoreItem)
                    {
                        // Handlers are cleared before the instance goes back to the pool, so a
                        // reused instance does not call into this panel.
                        restoreItem.SetBuyClickHandler(null);
                        restoreItem.SetGetRestoreClickHandler(null);
                    }

                    MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(go);
                    go.GetComponent<UIDragScrollView>().scrollView = null;
                }
            }
            else
            {
                GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, mList.transform, true);
                if (null != go)
                {
                    // New items are linked to the panel's mScrollView so dragging them scrolls the
                    // list.
                    go.GetComponent<UIDragScrollView>().scrollView = mScrollView;
                }
            }

            // Any add or remove makes the caller reposition the grid.
            needReposition = true;
        }

        ListView<UIActivityMonthCardItem> vecResult = new ListView<UIActivityMonthCardItem>();

        for (int i = 0; i < mList.transform.childCount; ++i)
        {
            GameObject go = mList.transform.GetChild(i).gameObject;
            if (null == go)
            {
                continue;
            }

            UIActivityMonthCardItem restoreItem = go.GetComponent<UIActivityMonthCardItem>();
            if (restoreItem != null)
            {
                // Handlers are reassigned on every child each time, including children that
                // already existed.
                restoreItem.SetBuyClickHandler(OnClickBuy);
                restoreItem.SetGetRestoreClickHandler(OnClickGetRestore);                

                vecResult.Add(restoreItem);
            }
        }

        return vecResult;
    }
}
