/*
 * Shows the reward of a shop purchase and animates it. Initialize stores the reward, fills and
 * hides the display item, and creates an empty placeholder that copies the item's parent and
 * transform. FlyItemsBegin reveals the item and flies it using that placeholder, and PlayItemEnd
 * restores the button and tips. Confirming destroys the placeholder, so the next Initialize
 * creates a new one; sharing builds an award list from the same reward and hides this panel while
 * the share panel is visible.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIPayShopAward : UIPayshopAwardBase
{
    private BaseItem _buyItem;

    public UILabel buyItemName;

    public UIDropCommonItem item;

    /// <summary>
    /// Gets or sets购买的道具
    /// </summary>
    [HideInInspector]
    public BaseItem buyItem
    {
        get
        {
            return this._buyItem;
        }

        // The label updates only when both the item and the label exist; setting null leaves the
        // previous text in place.
        set
        {
            this._buyItem = value;
            if (null != this._buyItem &&
                null != this.buyItemName)
            {
                this.buyItemName.text = Localization.instance.Get("ItemNameAndCount", this._buyItem.name, this._buyItem.num);
            }
        }
    }

    private GameObject mCloneItem;

    private PkgCS.CommonRandomReward mBaseGood;

    void CreateCloneItems()
    {
        // An empty object at the item's position, rotation and scale under the same parent, passed
        // to PlayItemFly.
        mCloneItem = new GameObject();
        Transform trans = mCloneItem.transform;
        if (trans != null)
        {
            trans.parent = this.item.transform.parent;
            trans.position = item.transform.position;
            trans.rotation = item.transform.rotation;
            trans.localScale = item.transform.localScale;
        }
    }


    public void Initialize(PkgData.ShopItem shopItem, PkgCS.CommonRandomReward baseGood)
    {
        if (mCloneItem == null)
        {
            CreateCloneItems();
        }

        // The entry's iCostValue is passed to the base as the cost.
        base.Initialize(shopItem, shopItem.iCostValue);

        mBaseGood = baseGood;

        item.RefreshContentByBaseGood(this.GetGoods(baseGood));
        item.EnableTips(false);

        // Kept hidden until FlyItemsBegin reveals it for the animation.
        item.gameObject.SetActive(false);
    }


    protected override void FlyItemsBegin()
    {
        item.gameObject.SetActive(true);


        PlayItemFly(mBaseGood, 
            item.gameObject,
            flyStart, 
            mCloneItem);
    }


    protected override void PlayItemEnd()
    {
        this.ShowButton();
        item.EnableTips(true);
    }

    protected override void ConfirmHandle(GameObject go)
    {
        base.ConfirmHandle(go);
        // Clearing the field lets the next Initialize create a fresh placeholder.
        GameObject.Destroy(mCloneItem);
        mCloneItem = null;
    }


    protected override void ShareHandle(UnityEngine.GameObject go)
    {
        SharePanelGetAwardsParam data = new SharePanelGetAwardsParam();
        CommAwardInfo info = UICommAwardItem.RandomAward2CommAwardInfo(mBaseGood);
        if (info != null)
        {
            data.listAward.Add(info);
        }
        data.bigImgParam.logicType = PkgCS.ShareLogicType.SHARE_LOGIC_TYPE_ACTIVITY;
        data.bigImgParam.tag = ShareTag.LONG_IMG_GET_AWARDS;
        data.bigImgParam.act = ShareAct.AWARDS_GOT;

        MonoSingleton<UIShareManager>.GetInstance().getAwardSharePanel.ShowPanel(true, OnShowSharePanel, data);
        MonoSingleton<UIShareManager>.GetInstance().getAwardSharePanel.mShareSnsFunc = OnShareSns;
    }

    private void OnShowSharePanel(bool visible, object[] param)
    {
        // This panel is hidden while the share panel is visible and shown again when it closes.
        gameObject.SetActive(!visible);
    }
}
