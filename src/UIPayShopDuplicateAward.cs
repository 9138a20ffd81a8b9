/*
 * Shows the rewards of a repeated purchase by flying each reward item, one after another, from a
 * shared start point to its slot. Initialize shuffles the reward list in place, fills the item
 * slots from it, hides them and parks them at the fly start. On first use it also creates an empty
 * marker at each slot's original transform to serve as that slot's fly destination. FlyItemsBegin
 * resets the index, and each PlayItemEnd advances it, showing and flying the next slot until
 * rewards, slots or markers run out, then shows the buttons and enables tips. Confirming destroys
 * the markers, so the next Initialize recreates them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PkgData;
using PkgCS;
using Assets.Scripts.Common;

public class UIPayShopDuplicateAward : UIPayshopAwardBase
{
    BaseItem _buyItem = null;
    [HideInInspector]
    public BaseItem buyItem
    {
        get
        {
            return _buyItem;
        }

        set
        {
            // The label is refreshed with the localized name and count only when both the item and
            // the label are set. Assigning null leaves the old text.
            _buyItem = value;
            if (_buyItem != null && null != buyItemName)
            {
                buyItemName.text = Localization.instance.Get("ItemNameAndCount", _buyItem.name, _buyItem.num);
            }
        }
    }

    public UILabel buyItemName;
    public UIDropCommonItem[] itemList;

    /// <summary>
    /// Holds the very list passed to Initialize, which is then shuffled in place, so the caller's
    /// list is reordered too.
    /// </summary>
    ListView<CommonRandomReward> mBaseGoods = null;

    /// <summary>
    /// Starts at -1 because PlayItemEnd increments before use, so the first slot flown is 0.
    /// </summary>
    int mCurIndex = -1;

    /// <summary>
    /// Must run while the slots are still in their layout positions, before Initialize moves them
    /// to flyStart. Each marker copies its slot's parent, world position, rotation and local scale.
    /// </summary>
    void CreateCloneItems()
    {
        endGameObjects = new List<GameObject>();
        for (int i = 0; i < itemList.Length; i++)
        {
            GameObject tObject = new GameObject();
            Transform tTransform = tObject.transform;
            if (tTransform != null)
            {
                tTransform.parent = itemList[i].transform.parent;
                tTransform.position = itemList[i].transform.position;
                tTransform.rotation = itemList[i].transform.rotation;
                tTransform.localScale = itemList[i].transform.localScale;
            }
            endGameObjects.Add(tObject);
        }
    }

    List<GameObject> endGameObjects;

    public void Initialize(ShopItem shopItem, ListView<CommonRandomReward> rewards)
    {
        // With null rewards nothing changes and base.Initialize is not called.
        if (rewards == null) return;

        if (endGameObjects == null || endGameObjects.Count == 0)
        {
            CreateCloneItems();
        }

        mBaseGoods = rewards;
        base.Initialize(shopItem, (int)Singleton<PayShopDataManager>.GetInstance().GetDuplicateCost(shopItem));

        for (int i = 0; i < rewards.Count; i++)
        {
            // Range with int bounds excludes the maximum, so end is always below Count. Each index
            // swaps with a random one. For example, with 3 rewards, i=0 may swap with 2, then i=1
            // draws 1 and stays put.
            int end = UnityEngine.Random.Range(0, rewards.Count);
            if (end < rewards.Count)
            {
                CommonRandomReward tmp = rewards[i];
                rewards[i] = rewards[end];
                rewards[end] = tmp;
            }
        }

        for (int i = 0; i < rewards.Count; i++)
        {
            // Rewards beyond the number of slots are not displayed, though ShareHandle still
            // includes them.
            if (i < itemList.Length
                && itemList[i] != null
                && itemList[i].gameObject != null)
            {
                itemList[i].RefreshContentByBaseGood(GetGoods(rewards[i]), false);
                itemList[i].EnableTips(false);
                itemList[i].gameObject.SetActive(false);

                Transform tTransform = itemList[i].gameObject.transform;
                if (tTransform != null)
                {
                    // Every slot starts at flyStart, so the flight begins from there.
                    tTransform.position = flyStart.transform.position;
                    tTransform.rotation = flyStart.transform.rotation;
                    tTransform.localScale = flyStart.transform.localScale;
                }
            }
        }
    }

    protected override void FlyItemsBegin()
    {
        mCurIndex = -1;
        PlayItemEnd();
    }

    void PlayNextItem()
    {
        itemList[mCurIndex].gameObject.SetActive(true);
        PlayItemFly(mBaseGoods[mCurIndex], itemList[mCurIndex].gameObject, flyStart, endGameObjects[mCurIndex]);
    }

    protected override void PlayItemEnd()
    {
        mCurIndex++;
        // Stops at whichever runs out first: rewards, slots or markers.
        if (mCurIndex >= mBaseGoods.Count
            || mCurIndex >= itemList.Length
            || mCurIndex >= endGameObjects.Count)
        {
            ShowButton();

            for (int i = 0; i < itemList.Length; i++)
            {
                itemList[i].EnableTips(true);
            }
        }
        else
        {
            // A null slot is skipped by advancing again recursively.
            if (itemList[mCurIndex] == null)
            {
                PlayItemEnd();
                return;
            }
            PlayNextItem();
        }
    }

    protected override void ConfirmHandle(GameObject go)
    {
        base.ConfirmHandle(go);

        for (int i = 0; i < endGameObjects.Count; i++)
        {
            GameObject obj = endGameObjects[i];
            if (obj != null)
            {
                UnityEngine.Object.Destroy(obj);
            }
        }
        // The list is also set to null so the next Initialize rebuilds markers at the slots'
        // layout positions.
        endGameObjects.Clear();
        endGameObjects = null;
    }

    protected override void ShareHandle(GameObject go)
    {
        var param = new SharePanelGetAwardsParam();

        // Shares the whole shuffled reward list, not only the displayed ones.
        param.listAward = UICommAwardList.ListCommonRandomReward2CommAwardInfo(mBaseGoods);

        param.bigImgParam.logicType = ShareLogicType.EventPaySport;
        param.bigImgParam.tag = (ShareTag)Convert.ToInt32(ShareTag.GET_AWARD);
        param.bigImgParam.act = (ShareAct)Convert.ToInt32(ShareAct.SPORT);
        UIShareManager.Instance.bigGetAwardSharePanel.ShowPanel(true, OnShowSharePanel, param);
        UIShareManager.Instance.bigGetAwardSharePanel.mShareSnsFunc = OnShareSns;
    }

    void OnShowSharePanel(bool visible, params object[] param)
    {
        // Hides this panel while the share panel is visible and shows it again when the share
        // panel closes.
        this.gameObject.SetActive(!visible);
    }
}
