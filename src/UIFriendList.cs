/*
 * Shows one page of friend rows in a scrolling list whose row objects come from a shared prefab
 * pool. Awake runs once, also when RefreshContent forces it early; it caches the required sibling
 * components and subscribes to the grid, page-marker and adapter callbacks. RefreshContent clears
 * old rows, stores the new data and flags, places the previous/next page markers and gives the row
 * count to the adapter. The adapter then calls InitItem to build rows and ItemRefreshContent to
 * refill them. Page changes only send a request through CurPage; the redraw comes from a later
 * RefreshContent call.
 */
using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

[RequireComponent(typeof(ListPageRefresh))]
[RequireComponent(typeof(UIGridExtended))]
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIScrollView))]
public class UIFriendList : MonoBehaviour
{
	private const int FRIEND_PREFAB_NUM = 4;

	/// <summary>
	/// Extra downward offset for the next-page marker on pages after the first, where the
	/// previous-page marker takes space above the rows; it matches the 80-pixel reset position used
	/// in that case.
	/// </summary>
	private const int CONF_PIXEL_POSITION = 80;

    /// <summary>
    /// Resource path registered with the pool in Awake; NonSerialized means a scene or prefab
    /// cannot override it.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public string friendPrefab = "UIPrefabs/Friend/UIFriendListItem";
	/// <summary>
	/// Pool handle returned by AddPrefab; CreateItem uses it to draw row instances.
	/// </summary>
	private int friendPrefabID;

	/// <summary>
	/// Zero-based page index; page 0 gets no previous-page marker and a 40-pixel reset position
	/// instead of 80.
	/// </summary>
	private ushort mCurPage;

	private UIScrollView mScrollView;

	private UIGridExtended mGridExtended;

	private UIPanel mPanel;

	private ListPageRefresh mListPage;

	private ScrollViewAdapter mScrollViewAdapter;

	/// <summary>
	/// Rows for the current page, indexed by the adapter's data index, so it must match the count
	/// passed to InitBehavior.
	/// </summary>
	private List<HallRankFriend> mFriends;

	/// <summary>
	/// Row pitch in pixels, given to the adapter and also used to place the next-page marker below
	/// the last row.
	/// </summary>
	private int itemHeight = 120;

	private int itemWidth = 680;

	public ushort CurPage
	{
		get
		{
			return this.mCurPage;
		}
		// Setting the page only asks the friend-list control to request it with forced false;
		// nothing is redrawn here.
		set
		{
			this.mCurPage = value;
			Singleton<UIHallManagerRegister>.GetInstance().friendListControl.RequestList(value, false);
		}
	}

	private bool mIsReady;

	private bool mIsSocialFriend;

	/// <summary>
	/// Keeps Awake's subscriptions from being added twice when RefreshContent calls Awake before
	/// Unity does.
	/// </summary>
	private bool mIsAwake;

	private void Awake()
	{
		if (!this.mIsAwake)
		{
			this.friendPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(this.friendPrefab, 4u);
			this.mScrollView = base.GetComponent<UIScrollView>();
			this.mGridExtended = base.GetComponent<UIGridExtended>();
			this.mPanel = base.GetComponent<UIPanel>();
			this.mListPage = base.GetComponent<ListPageRefresh>();
			this.mScrollViewAdapter = base.GetComponent<ScrollViewAdapter>();
			this.mPanel.EnableScrollStrategy();
			this.mGridExtended.CompleteEvent += this.GirdCompleteHandler;
			this.mListPage.OnPrePageEvent += this.PrePageItemClickHandler;
			this.mListPage.OnNextPageEvent += this.NextPageItemClickHandler;
			this.mScrollViewAdapter.itemInit += this.InitItem;
			this.mScrollViewAdapter.createItem += this.CreateItem;
			this.mScrollViewAdapter.refreshContent += this.ItemRefreshContent;
			this.mIsAwake = true;
		}
	}

	public void RefreshContent(List<HallRankFriend> friends, bool isReady = false, bool isSocialFriend = true)
	{
		// Old rows go back to the pool before the new list is stored, so stale rows never mix with
		// the new data.
		this.ClearContent();
		this.mFriends = friends;
		this.mIsReady = isReady;
		this.mIsSocialFriend = isSocialFriend;
		if (!this.mIsAwake)
		{
			this.Awake();
		}
		if (this.mListPage == null)
		{
			return;
		}
		// On later pages the previous-page marker sits at y = -50 and the reset position moves to
		// 80 so the marker stays in view.
		if (this.mCurPage > 0)
		{
			if (null != this.mGridExtended)
			{
				this.mListPage.EnablePrePage(this.mGridExtended.verticalGap, "pre");
			}
			GameObject prePageItem = this.mListPage._prePageItem;
			if (prePageItem != null)
			{
				prePageItem.transform.localPosition = new Vector3(prePageItem.transform.localPosition.x, -50f, 0f);
				if (null != this.mScrollView)
				{
					this.mScrollView.pixelPositionOnReset = new Vector2(0f, 80f);
				}
			}
		}
		else if (null != this.mScrollView)
		{
			this.mScrollView.pixelPositionOnReset = new Vector2(0f, 40f);
		}
		// Throws if friends is null; an empty list gives the adapter zero rows.
		this.mScrollViewAdapter.InitBehavior(this.mScrollView, this.mPanel, this.mFriends.Count);
		this.mScrollViewAdapter.InitItemScale(this.itemHeight, this.itemWidth, 0);
		this.mScrollViewAdapter.InitContent(3);
		// The next-page marker is created hidden; ItemRefreshContent shows it once the last row
		// has been filled.
		if (this.mCurPage < Singleton<RankMgr>.GetInstance().GameFriendRankPageNum - 1)
		{
			this.mListPage.EnableNextPage("next");
			this.mListPage.HideOrShowNextPage(false);
		}
		if (null != this.mGridExtended)
		{
			this.mGridExtended.Reposition();
		}
	    // On later pages the view is nudged by half a cell after repositioning, to sit alongside
	    // the previous-page marker.
	    if (this.mCurPage > 0 && null != this.mScrollView && null != this.mGridExtended)
	    {
	        this.mScrollView.MoveRelative(new Vector3(0f, this.mGridExtended.cellHeight*0.5f, 0f), true);
	    }
	}

	public void ClearContent()
	{
		// The loop ends only if FreePrefab takes the child off this transform; otherwise child 0
		// never changes.
		while (base.transform.childCount != 0)
		{
			Transform child = base.transform.GetChild(0);
			MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(child.gameObject);
		}
	}

	/// <summary>
	/// Runs when the grid finishes laying out, snapping the scroll view back to its reset position.
	/// </summary>
	private void GirdCompleteHandler()
	{
		this.mScrollView.ResetPosition(false);
	}

	private UIFriendListItem CreateItem()
	{
		// Rows are parented to this transform, which is what ClearContent and the broadcast
		// methods walk.
		UIFriendListItem friendItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(this.friendPrefabID, base.transform, true, true, true, true).GetComponent<UIFriendListItem>();
		if (friendItem != null)
		{
			UIEventListener.Get(friendItem.gameObject).onClick = new UIEventListener.VoidDelegate(this.FriendItemClickHandler);
		}
		return friendItem;
	}

	private UIFriendListItem InitItem(int index)
	{
		UIFriendListItem friendItem = this.CreateItem();
		if (friendItem != null)
		{
			friendItem.RefreshContent(this.mFriends[index], this.mIsReady, this.mIsSocialFriend);
		}
		return friendItem;
	}

	/// <summary>
	/// Fills a recycled row with the data for dataIndex. When that row is the last one, it also
	/// places and shows the next-page marker if more pages exist. Example: 5 friends on page 1
	/// gives 4 × 120 + 50 + 80 + 10 = 620, so the marker goes to y = -620; on page 0 it goes to
	/// -530.
	/// </summary>
	private void ItemRefreshContent(ScrollViewAdapterItemBase adapterItem, int dataIndex)
	{
		UIFriendListItem friendItem = adapterItem as UIFriendListItem;
		if (friendItem != null)
		{
			friendItem.RefreshContent(this.mFriends[dataIndex], this.mIsReady, this.mIsSocialFriend);
		}
		if (dataIndex + 1 == this.mFriends.Count)
		{
			if (this.mIsSocialFriend)
			{
				// Social lists check their own page count; the other branch checks the game-friend
				// page count.
				if (this.CurPage < Singleton<RankMgr>.GetInstance().SocialFrienRankPageNum - 1 && this.mListPage.HasNextPage())
				{
					int offset = 0;
					int itemCount = this.mFriends.Count - 1;
					int i = 0;
					while (i < itemCount)
					{
						offset += this.itemHeight;
						i++;
					}
					offset += 50;
					if (this.mCurPage > 0)
					{
						offset += UIFriendList.CONF_PIXEL_POSITION;
						offset += 10;
					}
					offset *= -1;
					GameObject nextPageItem = this.mListPage._nextPageItem;
					if (nextPageItem != null)
					{
						nextPageItem.transform.localPosition = new Vector3(nextPageItem.transform.localPosition.x, offset, 0f);
						nextPageItem.SetActive(true);
					}
				}
			}
			else if (this.CurPage < Singleton<RankMgr>.GetInstance().GameFriendRankPageNum - 1 && this.mListPage.HasNextPage())
			{
				int offset = 0;
				int itemCount = this.mFriends.Count - 1;
				int j = 0;
				while (j < itemCount)
				{
					offset += this.itemHeight;
					j++;
				}
				offset += 50;
				if (this.mCurPage > 0)
				{
					offset += UIFriendList.CONF_PIXEL_POSITION;
					offset += 10;
				}
				offset *= -1;
				GameObject nextPageItem = this.mListPage._nextPageItem;
				if (nextPageItem != null)
				{
					nextPageItem.transform.localPosition = new Vector3(nextPageItem.transform.localPosition.x, offset, 0f);
					nextPageItem.SetActive(true);
				}
			}
		}
	}

	private void FriendItemClickHandler(GameObject go)
	{
	}

	public void RefreshSendHeartCD()
	{
		// Children without a UIFriendListItem component are skipped.
		int childCount = base.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			UIFriendListItem friendItem = base.transform.GetChild(i).gameObject.GetComponent<UIFriendListItem>();
			if (friendItem != null)
			{
				friendItem.RefreshCD();
			}
		}
	}

	/// <summary>
	/// Switches every current row into or out of delete mode; rows drawn later get the same state
	/// through mIsReady.
	/// </summary>
	public void ReadyToDeleteFriend(bool isReady = false)
	{
		int childCount = base.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			UIFriendListItem friendItem = base.transform.GetChild(i).gameObject.GetComponent<UIFriendListItem>();
			if (friendItem != null)
			{
				friendItem.ReadyToDeleteFriend(isReady);
			}
		}
	}

	private void PrePageItemClickHandler()
	{
		// Goes through the CurPage setter, so the click becomes a page request.
		this.CurPage -= 1;
	}

	private void NextPageItemClickHandler()
	{
		this.CurPage += 1;
	}
}
