/*
 * Queues upgrade result tips and shows them one at a time. ShowTips loads the tip prefab into
 * UIResourcesPool when needed and appends to a wait list capped at three. Update releases the head
 * of the queue once intervalTime has passed, and each spawned tip's alpha tween, on finishing,
 * returns the oldest shown tip to the pool. Initialize must run before ShowTips, Update or Clear,
 * since it creates the lists.
 */
using UnityEngine;
using Assets.Scripts.Common;
using System.Collections.Generic;

using PkgData;

using Deploy;

/// <summary>
/// 布阵提示控件（这里可以用多条tips来做，因为消息是一个个返回）
/// </summary>
public class UIDeployUpgradeTipPanel : MonoBehaviour
{
    class TipItem
    {
        public string tip;
        public int    state;
    }

    /// <summary>
    /// 每条tip显示的间隔时间
    /// </summary>
    public float intervalTime = 0.9f;

    /// <summary>
    /// tip条目预设地址
    /// </summary>
    private string mItemPrefabPath = "UIPrefabs/Hall/DeployUpgradeTip";

    /// <summary>
    /// tip条目预设ID
    /// </summary>
    private int mPrefabID = -1;
    
    /// <summary>
    /// 等待显示的
    /// </summary>
    private ListView<TipItem> mTipWaitList;

    /// <summary>
    /// 当前时间
    /// </summary>
    private float mCurrentTime;

    /// <summary>
    /// 最大数量限制，当tip数超过这个数时，等待列表里的第一个tip就会被移除
    /// </summary>
    private uint mMaxCnt = 3;

    /// <summary>
    /// 记录已经添加的tip游戏物体列表
    /// </summary>
    private List<GameObject> mTipGameObjectList;

    public void Initialize()
    {
        // Starting at intervalTime lets the first queued tip appear on the next Update instead of
        // after a full interval.
        mCurrentTime = intervalTime;
        mTipGameObjectList = new List<GameObject>();
        mTipWaitList = new ListView<TipItem>();
    }

    public void Clear()
    {
        // Drops all waiting tips, then frees each shown tip once, oldest first.
        mTipWaitList.Clear();
        int length = mTipGameObjectList.Count;
        for (int i = 0; i < length; i++)
        {
            OnTipsBubbleComplete();
        }
    }

    public void ShowTips(string tips, int state)
    {
        if (!MonoSingleton<UIResourcesPool>.GetInstance().ContainsPrefab(mPrefabID))
        {
            mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath);
        }

        TipItem item = new TipItem();
        item.tip = tips;
        item.state = state;
        mTipWaitList.Add(item);
        
        // With three waiting, a fourth Add makes four and RemoveAt(0) drops the oldest. Tips
        // already on screen are not counted.
        if (mTipWaitList.Count > mMaxCnt)
        {
            mTipWaitList.RemoveAt(0);
        }
    }

    /// <summary>
    /// 添加一条tips信息
    /// </summary>
    void Update()
    {
        if (mTipWaitList.Count != 0)
        {
            mCurrentTime += Time.deltaTime;
            if (mCurrentTime >= intervalTime)
            {
                TipItem item = mTipWaitList[0];
                mTipWaitList.RemoveAt(0);
                AddTip(item);
                mCurrentTime = 0f;
            }
        }
        else
        {
            // While idle, the timer climbs no higher than intervalTime. With 0.9 and 0.5 seconds
            // idle, the next tip waits 0.4 more; after a longer pause it shows at once.
            if (mCurrentTime < intervalTime) mCurrentTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// 添加新的Tips条目
    /// </summary>
    /// <param name="tipItem"></param>
    private void AddTip(TipItem tipItem)
    {
        UIDeployUpgradeTip tipItemGameObject = MonoSingleton<UIResourcesPool>.GetInstance().
            GetPrefabInstance(mPrefabID, this.transform, true, true).GetComponent<UIDeployUpgradeTip>();

        if (tipItemGameObject != null)
        {
            tipItemGameObject.RefreshContent(tipItem.tip, tipItem.state);
            mTipGameObjectList.Add(tipItemGameObject.gameObject);
            var tapAlpha = tipItemGameObject.GetComponent<TweenAlpha>();
            // The callback is added per spawn and cleared in OnTipsBubbleComplete, so a reused
            // instance carries only one.
            if (tapAlpha != null)
                tapAlpha.onFinished.Add(new EventDelegate(OnTipsBubbleComplete));
        }
    }

    private void OnTipsBubbleComplete()
    {
        if (mTipGameObjectList.Count > 0)
        {
            // This frees the oldest shown tip, not necessarily the one whose tween raised the
            // callback.
            GameObject item = mTipGameObjectList[0];
            if (item == null) return;

            mTipGameObjectList.RemoveAt(0);

            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(item);
            
            //重置位置，防止位置被修改
            item.GetComponent<UIDeployUpgradeTip>().Reset();
            item.GetComponent<TweenAlpha>().onFinished.Clear();
        }
    }
}
