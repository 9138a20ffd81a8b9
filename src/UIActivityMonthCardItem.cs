/*
 * Shows one month-card offer and passes its two button clicks to handlers set by the owning panel.
 * Awake binds the NGUI click listeners to private callbacks. Each callback calls its stored
 * handler only when one is set, and passes this item so the receiver can read mMonthCardID.
 * RefreshMonthCardItem fills the labels from a MonthCardDetail, starts the icon download as a
 * coroutine on the Boot singleton, and shows either the buy view or the restore view, never both.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class UIActivityMonthCardItem : MonoBehaviour
{
    public UILabel mLabelItemTitle;
    public UILabel mLabelItemDesc;
    public UITexture mIconItem;
    public GameObject mObjBuy;
    public GameObject mObjRestore;
    public UILabel mLabelRestoreNum;
    public UILabel mLabelLeftDay;
    public UILabel mLabelDetail;
    public UILabel mLabelPrice;
    public UIBaseButton mBtnBuy;
    public UIBaseButton mBtnGetRestore;
    public UIEventListener mEvtListenerBuy;
    public UIEventListener mEvtListenerGetRestore;
    
    /// <summary>
    /// Overwritten with the config ID on each refresh; the click handlers read it to know which
    /// card this item is.
    /// </summary>
    public uint mMonthCardID;
    //私有变量
    private MonthCardBtnClickHandler mBuyHandler = null;
    private MonthCardBtnClickHandler mGetRestoreHandler = null;


    /// <summary>
    /// 按钮点击处理委派定义
    /// </summary>
    public delegate void MonthCardBtnClickHandler(UIActivityMonthCardItem item);

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake() 
    {
        mEvtListenerBuy.onClick = OnClickBuy;
        mEvtListenerGetRestore.onClick = OnClickGetRestore;
    }
    
    private void OnClickBuy(GameObject go)
    {
        if(mBuyHandler != null)
            mBuyHandler(this);
    }

    private void OnClickGetRestore(GameObject go)
    {
        if (mGetRestoreHandler != null)
            mGetRestoreHandler(this);
    }

    public void SetBuyClickHandler(MonthCardBtnClickHandler handler)
    {
        mBuyHandler = handler;
    }

    public void SetGetRestoreClickHandler(MonthCardBtnClickHandler handler)
    {
        mGetRestoreHandler = handler;        
    }

    public void RefreshMonthCardItem(MonthCardDetail info)
    {
        mMonthCardID = info.stMonthCardConf.dwID;

        string title = StringHelper.BytesToString(info.stMonthCardConf.szProductName);
        string desc = StringHelper.BytesToString(info.stMonthCardConf.szIconDesc);
        string iconPath = StringHelper.BytesToString(info.stMonthCardConf.szIcon);

        string daimondNum = Localization.instance.Get("MonthCardNum", info.stMonthCardConf.iDiamondPresentNum);
        // szGetDesc is used as a format string, with the remaining days as argument {0}.
        string leftDay = string.Format(StringHelper.BytesToString(info.stMonthCardConf.szGetDesc), info.dwRestDays);
        string detail = StringHelper.BytesToString(info.stMonthCardConf.szDetail);
        string price = Localization.instance.Get("MonthCardPrice", info.stMonthCardConf.iPrice);

        // Restore view requires a recorded purchase (ullBuyTime not 0) and more remaining days
        // than iRebuyTime. For example, with iRebuyTime 3, dwRestDays 10 shows restore, while
        // dwRestDays 2 shows the buy view again.
        bool restore = info.stMonthCardConf.iRebuyTime < info.dwRestDays && info.ullBuyTime != 0;
        bool buy = !restore;

        mLabelItemTitle.text = title;
        mLabelItemDesc.text = desc;
        mLabelPrice.text = price;

        MonoSingleton<Boot>.GetInstance().StartCoroutine(
            Singleton<ImageUtil>.GetInstance().DownloadAvatar(mIconItem, iconPath));

        mBtnBuy.SetEnable(buy, false);
        // mObjBuy is checked for null and mObjRestore is not, so only the buy object may be left
        // unassigned in the prefab.
        if (mObjBuy != null)
        {
            mObjBuy.SetActive(buy);
        }
        mObjRestore.SetActive(restore);

        // The restore labels are written only in restore state; in buy state they keep their old
        // text while hidden.
        if (restore)
        {
            mLabelRestoreNum.text = daimondNum;
            mLabelLeftDay.text = leftDay;
            mLabelDetail.text = detail;
            // The claim button is enabled only while chTodayGetFlag is 0.
            mBtnGetRestore.SetEnable(0 == info.chTodayGetFlag, false);
        }        
    }
}
