/*
 * Shows the red packet types that can be sent, building one pooled row per entry without a
 * ScrollViewAdapter. RefreshContent runs Init once and returns the old rows to UIResourcesPool
 * after each clears itself. It then creates and binds a row for every entry and repositions the
 * grid, whose completion handler resets the scroll view.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Common;
using Assets.Scripts;
using PkgCS; 

[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(UIScrollView))]
[RequireComponent(typeof(UIGridExtended))]

public class UIFamilyGiftSendList : MonoBehaviour
{
    private const int PREFAB_NUM = 1;

    String itemPrefabPath = "UIPrefabs/Family/FamilyGiftSendListItem";


    int ItemPrefabPathID;

    UIScrollView mScrollView;
    UIGridExtended mGridExtended;

    bool mIsInit = false;
    UIPanel mPanel;

    ListView<CSFamilyRedPacketData> mInfoList = null;

    UIResourcesPool mUIResourcesPool;


    public void Init()
    {
        if (!mIsInit)
        {
            mUIResourcesPool = MonoSingleton<UIResourcesPool>.GetInstance();

            ItemPrefabPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(itemPrefabPath,PREFAB_NUM);
           
            
            mScrollView = GetComponent<UIScrollView>();
            mGridExtended = GetComponent<UIGridExtended>();
            mPanel = GetComponent<UIPanel>();
            mGridExtended.CompleteEvent += GirdCompleteHandler;
            mIsInit = true;
        }

    }

    /// <summary>
    /// Each child is cleared through its UIFamilyGiftSendListItem before it is freed; the loop
    /// moves on only when FreePrefab detaches child 0 from this transform.
    /// </summary>
    private void ClearContent()
    {
        if (null != transform && transform.childCount == 0)
        {
            return;
        }
        while (null != transform && transform.childCount != 0)
        {
            Transform item = transform.GetChild(0);
            if (null != item && mUIResourcesPool!=null)
            {
                item.GetComponent<UIFamilyGiftSendListItem>().ClearContent();
                mUIResourcesPool.FreePrefab(item.gameObject);
            }
        }
    }

    public void RefreshContent(ListView<CSFamilyRedPacketData> infos)
    {
        Init();

        ClearContent();

        mInfoList = infos;
        // Count is read once into i, and rows are built in list order from index 0; a null list
        // throws here.
        for (int i = (int)mInfoList.Count, index = 0; index < i; index++)
        {
            InitItem(mInfoList[index]);
        }

        mGridExtended.Reposition();
    }

    void GirdCompleteHandler()
    {
        mScrollView.ResetPosition();
    }


    UIFamilyGiftSendListItem InitItem(CSFamilyRedPacketData data)
    {
        UIFamilyGiftSendListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, transform).GetComponent<UIFamilyGiftSendListItem>();
        if (item != null)
        {
            // Init gets the panel before RefreshContent binds the data, and the drag wiring lets
            // the row scroll this list.
            item.Init(mPanel,data);
            item.RefreshContent(data);
            item.GetComponent<UIDragScrollView>().scrollView = mScrollView;
        }
        return item;
    }

    void OnDestroy()
    {
        if (null != mUIResourcesPool)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
        if (null != mGridExtended)
        {
            mGridExtended.CompleteEvent -= GirdCompleteHandler;
        }
    }
}
