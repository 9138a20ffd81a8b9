/*
 * Family notice board list. RefreshContent initialises on first use and frees the previous rows
 * back to the shared resource pool. It then sorts a list rebuilt from the given notices, newest
 * first, and creates one pooled row per notice. When the grid finishes laying out the rows, the
 * scroll view is reset to its start.
 */
using Assets.Scripts.Common;
using PkgData;
using System;
using UnityEngine;

[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIGridExtended))]
public class UIFamilyNoticeList : MonoBehaviour
{
    const int PLAYER_PREFAB_NUM = 10;

    String itemPrefabPath = "UIPrefabs/Family/FamilyNoticeListItem";

    int playerPrefabPathID;
    UIScrollView mScrollView;
    UIGridExtended mGridExtended;
    bool mIsInit = false;
    UIPanel mPanel;

    ListView<FamilyNoticeInfo> mInfoList = new ListView<FamilyNoticeInfo>();

    public void Init()
    {
        if (!mIsInit)
        {
            playerPrefabPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath, PLAYER_PREFAB_NUM);

            mScrollView = GetComponent<UIScrollView>();
            mGridExtended = GetComponent<UIGridExtended>();
            mPanel = GetComponent<UIPanel>();
            mGridExtended.CompleteEvent += GirdCompleteHandler;

            mIsInit = true;
        }
    }

    /// <summary>
    /// The loop ends only if FreePrefab detaches child 0 from this transform each pass.
    /// </summary>
    public void ClearContent()
    {
        while (null != transform && transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
    }

    public void RefreshContent(ListView<FamilyNoticeInfo> items)
    {
        Init();
        ClearContent();

        CopySortItems(items);

        // Every notice gets its own row; no rows are recycled as the list scrolls.
        for (int i = 0, count = mInfoList.Count; i < count; i++)
        {
            InitItem(mInfoList[i], playerPrefabPathID);
        }

        mGridExtended.Reposition();
    }

    private void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }

    private void InitItem(FamilyNoticeInfo player, int prefabID)
    {
        GameObject item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(prefabID, transform);
        if (null != item)
        {
            UIFamilyNoticeListItem playerScript = item.GetComponent<UIFamilyNoticeListItem>();
            if (null != playerScript)
            {
                playerScript.RefreshContent(player);
            }
        }
    }

    /// <summary>
    /// Larger time first: notices at 200 and 100 list as 200, then 100.
    /// </summary>
    private static Comparison<FamilyNoticeInfo> timeDescComparison = delegate(FamilyNoticeInfo p1, FamilyNoticeInfo p2)
    {
        return p2.time.CompareTo(p1.time);
    };

    private void CopySortItems(ListView<FamilyNoticeInfo> items)
    {
        // Rebuilt from items on every refresh, then sorted for display.
        mInfoList = new ListView<FamilyNoticeInfo>(items);

        if (null != mInfoList)
        {
            mInfoList.Sort(timeDescComparison);
        }
    }
}
