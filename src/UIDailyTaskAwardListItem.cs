/*
 * Fills one reward row with a goods icon, count, name and quality border, or clears them when
 * given null. For goods whose item data has type 15, a rune is placed under RuneTrans instead of
 * the flat icon. OnDisable drops the icon texture.
 */
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

public class UIDailyTaskAwardListItem : MonoBehaviour
{
    public UITexture icon;

    public UILabel numLabel;

    public UILabel nameLabel;

    public UIBaseGoodsBorder baseGoodsBorder;

    public Transform RuneTrans;

    public void Refresh(BaseGoods baseGoods)
    {
        var pieced = false;
        if (null != baseGoods)
        {
            icon.mainTexture = baseGoods.GetIconTextrue();
            numLabel.text = baseGoods.num.ToString();
            // Only item goods can be pieced; every other goods type gets an unpieced border.
            if (baseGoods.goodsType == BaseGoods.GoodsType.ITEM)
            {
                pieced = (baseGoods as BaseItem).isPieced;
            }
            baseGoodsBorder.Formart(pieced, baseGoods.GetQuality());
            nameLabel.text = baseGoods.name;
        }
        else
        {
            nameLabel.text = null;
            numLabel.text = null;
            icon.mainTexture = null;
            // With no goods, the border is still formatted, using quality 1.
            baseGoodsBorder.Formart(false, 1u);
        }
        var itemData = null != baseGoods ? Singleton<ItemDataManager>.GetInstance().GetItemData(baseGoods.id) : null;
        // The rune area is left untouched when RuneTrans is unassigned or no item data is found,
        // so a previous rune stays in that case.
        if (null != RuneTrans && null != itemData)
        {
            if (itemData.wType == 15)
            {
                icon.gameObject.SetActive(false);
                RuneTools.PutRuneOnTrans(RuneTrans, baseGoods.id, baseGoodsBorder.normalBorder);
            }
            else
            {
                icon.gameObject.SetActive(true);
                // The loop ends only because FreePrefab takes each child off RuneTrans; otherwise
                // GetChild(0) would return the same object forever.
                while (RuneTrans.childCount != 0)
                {
                    MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(RuneTrans.GetChild(0).gameObject);
                }
            }
        }
    }

    private void OnDisable()
    {
        icon.mainTexture = null;
    }
}
