/*
 * Builds and manages the grid of UIAvatarShopItem cells. PreInitialize stores the prefab id and
 * hooks the grid's completion event. The five-argument RefreshContent returns the existing
 * children to the pool and creates one cell per list entry, plus a leading entry when the part's
 * bWaerableFlag is 1. It then wires dragging and clicks, marks the cell matching the selected part
 * and repositions the grid, after which GridCompleteHandler resets the scroll. ClickHandler raises
 * ChangeEvent and moves the highlight.
 */
using UnityEngine;
using Assets.Scripts.Common;
using ResData = PkgData;

public class UIAvatarShopNormalList : MonoBehaviour 
{
	public delegate void ListDelegate(AvatarItemData item);
	public event ListDelegate ChangeEvent; //单项修改
	public event ListDelegate InitSelectedEvent; //初始选中
	private int mPrefabID;
	/// <summary>
	/// Cell currently highlighted, so a later click can clear it.
	/// </summary>
	private UIAvatarShopItem mLastSelected;
	public void PreInitialize(int prefabID)
	{
		mPrefabID = prefabID;
		GetComponent<UIGridExtended>().CompleteEvent += GridCompleteHandler;
	}
	
	
	
	public void RefreshContent()
	{
		int itemCnt = transform.childCount;
		for (int i=0; i < itemCnt; ++i)
		{
			UIAvatarShopItem item = transform.GetChild(i).GetComponent<UIAvatarShopItem>();
			if (item != null)
			{
				item.RefreshContent();
			}
		}
	}

    public void RefreshContent(ResData.AvatarPartDefData data,PkgCS.AvatarPartType partType, int selectedItemId, Character charcter, ListView<AvatarItemData> list)
	{
        // With null data or a null list the existing cells are left untouched.
        if (data == null || list == null)
		{
			return;
		}
		// The loop ends only once FreePrefab has detached child 0 from this transform.
		while (transform.childCount != 0)
		{
			MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
		}

		UIScrollView scrlView = GetComponent<UIScrollView>();
        int itemCnt = list.Count;
		// 换装类型
        if (data.bWaerableFlag == 1)
		{
			UIAvatarShopItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, transform, true, true, true, true).GetComponent<UIAvatarShopItem>();
			if (item != null)
			{
				item.RefreshContent(0, new AvatarItem(0, (PkgCS.AvatarPartType)data.bPartType).data, charcter);
				item.GetComponent<UIDragScrollView>().scrollView = scrlView;
				UIEventListener.Get(item.gameObject).onClick = ClickHandler;

                CheckSelected(selectedItemId, item, partType);
			}
		}
        for (int i = 0; i < itemCnt; ++i)
		{
			UIAvatarShopItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, transform, true, true, true, true).GetComponent<UIAvatarShopItem>();
			if (item != null)
			{
                // Indices shift by bWaerableFlag: with the flag set to 1 and 3 entries, the cells
                // get indices 0 to 3.
                item.RefreshContent(i + data.bWaerableFlag, list[i], charcter);
                
				item.GetComponent<UIDragScrollView>().scrollView = scrlView;
				UIEventListener.Get(item.gameObject).onClick = ClickHandler;

                CheckSelected(selectedItemId, item, partType);
			}
		}

		GetComponent<UIGridExtended>().Reposition();
	}

	private void CheckSelected(int selectedItemId, UIAvatarShopItem item, PkgCS.AvatarPartType partType)
	{
        if (item == null || item.data == null)
		{
			return;
		}
        // Matches on both partID and partType. If several cells match, each one fires
        // InitSelectedEvent and the last one is kept as mLastSelected.
        if (selectedItemId == item.data.partID && partType == item.data.partType)
		{
			item.selected = true;
			mLastSelected = item;

			// 回调 给ui
			if (InitSelectedEvent != null)
			{
				InitSelectedEvent(item.data);
			}
		}
		else
		{
			item.selected = false;
		}
	}

	private void GridCompleteHandler()
	{
		GetComponent<UIScrollView>().ResetPosition(false);
	}

	public void ClickHandler(GameObject go)
	{
		// Without a ChangeEvent subscriber a click does nothing, not even move the highlight.
		if (ChangeEvent != null)
		{
			UIAvatarShopItem item = go.GetComponent<UIAvatarShopItem>();
            if (item == null || item.data == null)
			{
				return;
			}
            // Listeners are notified before the highlight moves, so they still see the previous
            // selection marked.
            ChangeEvent(item.data);

			if (mLastSelected != null)
			{
				mLastSelected.selected = false;
			}

			item.selected = true;
			mLastSelected = item;
		}
	}
}
