/*
 * Shows server entries. UISvrListItem fills one tab item from a TdirUrl with its name, status and
 * flag icons and owned-role count. UISvrList rebuilds a pooled grid of these items from
 * TdirManager's owned, recommended or grouped url list and registers each with a UITabBar, adding
 * the last-login item first for the owned list. GetCurrentChooseItem maps the tab bar's current
 * index back to a url. Initialize must run before RefreshSvrList, since it looks up the tab bar
 * and registers the item prefab.
 */
using UnityEngine;
using Assets.Scripts.Common;

[RequireComponent(typeof(UITabBarItem))]
public class UISvrListItem : MonoBehaviour
{
    public void Refresh(TdirManager.TdirUrl tdirUrl, bool isOwn = false)
    {
        // An invalid url hides the item and leaves its text and icons as they were.
        if (!Singleton<TdirManager>.GetInstance().CheckTdirUrlValid(tdirUrl))
        {
            gameObject.SetActive(false);
            return;
        }

        var item = GetComponent(typeof(UITabBarItem)) as UITabBarItem;
        if (item != null)
        {
            item.SetText(tdirUrl.name);
        }

        for (int i = 0; i < status.Length; i++)
        {
            // At most one status object is active: the one whose index equals the url's statu
            // value.
            if (i == (int)tdirUrl.statu)
            {
                status[i].SetActive(true);
            }
            else
            {
                status[i].SetActive(false);
            }
        }

		for (int i = 0; i < flags.Length; i++) // 服务器维护状态（火爆，推荐等）
		{
			// flag counts from 1 and 0 means none, e.g. flag 2 activates flags[1] only.
			if ((tdirUrl.flag > 0) && ( i == (int)tdirUrl.flag - 1))
			{
				flags[i].SetActive(true);
			} 
			else
			{
				flags[i].SetActive(false);
			}
		}

        //已经拥有的角色数量，仅当拥有列表有效并且数量>0时显示
        if (ownObj != null)
        {
            // The owned-role marker appears only in the owned list and only for a nonzero count;
            // the count text is set whenever isOwn is true.
            ownObj.SetActive(isOwn && tdirUrl.roleCount != 0);
        }
        if (isOwn && roleCount != null)
        {
            roleCount.text = Localization.instance.Get("SvrRoleCount", tdirUrl.roleCount);
        }
    }

    public GameObject[] status;             // 服务器状态 0-新服务器，1-火爆，2-维护，3-良好，4-畅通
    public GameObject[] flags;              // 服务器状态额外标记 火爆

    public GameObject ownObj;
    public UILabel roleCount;
}

public class UISvrList : MonoBehaviour
{
    public UIGridExtended SvrList;
    public UIScrollView SvrScrollView;
    public UISvrListItem LastLoginItem;

    private string mSvrItemPrefabPath = "UIPrefabs/ChooseRole/SvrTabBarItem";

    /// <summary>
    /// Pool id returned by AddPrefab, used to spawn new items.
    /// </summary>
    private int mSvrItemPrefabID = 0;       // 服务器列表项预设件访问ID

    private UITabBar mSvrTabBar;           // 区服选项卡
    /// <summary>
    /// The url list shown last; GetCurrentChooseItem indexes into it.
    /// </summary>
    private ListView<TdirManager.TdirUrl> mTdirUrls;

    /// <summary>
    /// Remembers whether the owned list is shown, which shifts tab indices in GetCurrentChooseItem.
    /// </summary>
    private bool mIsOwn;

    public void Initialize()
    {
        mSvrTabBar = SvrList.GetComponent(typeof(UITabBar)) as UITabBar;
        mSvrItemPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mSvrItemPrefabPath);
    }

    public void RefreshSvrList(bool isOwn, int SvrGroupIndex)
    {
        if (mSvrTabBar == null || mSvrTabBar.list == null)
        {
            return;
        }

        // Tabs are registered from scratch on every refresh.
        mSvrTabBar.list.Clear();
        mIsOwn = isOwn;

        if (isOwn)              // 我的服务器列表
        {
            mTdirUrls = Singleton<TdirManager>.GetInstance().OwnRoleList.tdirUrls;

            // 添加最近登录到已拥有列表
            if (LastLoginItem != null)
            {
                if (Singleton<TdirManager>.GetInstance().CheckTdirUrlValid(Singleton<TdirManager>.GetInstance().LastLoginUrl))
                {
                    LastLoginItem.Refresh(Singleton<TdirManager>.GetInstance().LastLoginUrl, false);
                    LastLoginItem.gameObject.SetActive(true);
                }
                else
                {
                    LastLoginItem.gameObject.SetActive(false);
                }
                // The last-login item is added as tab 0 even when hidden, so each owned url sits
                // one tab index after its list index.
                mSvrTabBar.AddItem(LastLoginItem.GetComponent(typeof(UITabBarItem)) as UITabBarItem);
            }
        }
        else if (SvrGroupIndex == -1)       // 推荐服
        {
            mTdirUrls = Singleton<TdirManager>.GetInstance().RecommondUrlList.tdirUrls;
        }
        else if (SvrGroupIndex < Singleton<TdirManager>.GetInstance().SvrUrlList.Count)
        {
            mTdirUrls = Singleton<TdirManager>.GetInstance().SvrUrlList[SvrGroupIndex].tdirUrls;
        }

        int SvrItemCount = SvrList.transform.childCount;
        // Each pass frees the current first child; e.g. 10 children and 6 urls run 4 passes.
        for (int i = mTdirUrls.Count; i < SvrItemCount; i++)            // 翻页移去多余列表项
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(SvrList.transform.GetChild(0).gameObject);
        }

        SvrItemCount = SvrList.transform.childCount;
        for (int i = SvrItemCount; i < mTdirUrls.Count; i++)          // 翻页添加新列表项。理论上游戏之后不会有翻页
        {
            // Example: 3 children and 5 urls spawn 2 new items under the grid.
            MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mSvrItemPrefabID, SvrList.transform);
        }

        SvrItemCount = SvrList.transform.childCount;
        for (int i = 0; i < SvrItemCount; ++i)
        {
            UISvrListItem _Item = SvrList.transform.GetChild(i).GetComponent(typeof(UISvrListItem)) as UISvrListItem;
            // Child i shows url i, so the child count must match the url count after the two loops
            // above.
            _Item.Refresh(mTdirUrls[i], isOwn);

            mSvrTabBar.AddItem(_Item.GetComponent(typeof(UITabBarItem)) as UITabBarItem);

			UIDragScrollView _dragScrollSceond = _Item.GetComponent(typeof(UIDragScrollView)) as UIDragScrollView;
			if (null != _dragScrollSceond)
			{
				_dragScrollSceond.scrollView = SvrScrollView;
			}
        }

        // The grid is laid out again and the scroll view moved back, since the number of items may
        // have changed.
        SvrList.Reposition();

		SvrScrollView.ResetPosition(false);

        // Example: an owned list with the last-login item hidden and 3 urls has 4 tabs, so tab 1
        // is chosen.
        if (mSvrTabBar.list.Count != 0)
        {
            // Selects the first entry by default, which is the last-login entry in the owned list,
            // or the entry after it when it is hidden.
            mSvrTabBar.currentIndex = (mIsOwn && LastLoginItem != null && !LastLoginItem.gameObject.activeSelf && mSvrTabBar.list.Count > 1) ? 1 : 0;
        }

    }

    public bool GetCurrentChooseItem(ref TdirManager.TdirUrl url)
    {
        // -1 means no tab is selected; url is left unchanged whenever false is returned.
        if (mSvrTabBar.currentIndex == -1)
        {
            return false;
        }

        // The last-login tab is recognised by its component rather than by its index.
        if (LastLoginItem != null && mSvrTabBar.currentItem == (LastLoginItem.GetComponent(typeof(UITabBarItem)) as UITabBarItem))
        {
            url = Singleton<TdirManager>.GetInstance().LastLoginUrl;
            return true;
        }

        int index = mSvrTabBar.currentIndex;
        if (mIsOwn)
        {
            // Removes the offset of the last-login tab, e.g. owned tab 3 maps to mTdirUrls[2].
            index--;
        }

        if (index < mTdirUrls.Count)
        {
            url = mTdirUrls[index];
            return true;
        }
        return false;
    }
}
