/*
 * One slot cell in the store grid. Setting BindedItem shows the item's count, icon and quality
 * border, or resets the cell to an empty white-bordered slot when the value is null. Locked and
 * Selected each toggle an overlay object. Clicks and long presses are forwarded through events
 * that carry the cell, but both are ignored while the cell is locked.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyStoreItem : MonoBehaviour {

    public UITexture itemIconTexture;

    public UILabel itemNumLabel;

    //point selected  or locked !
    public GameObject selectedGO;

    public GameObject lockedGO;

    // clicked event
    public UIEventListener itemCLickedListener;

    public UISprite border;


    //clicked event defined
    public delegate void ItemClickedEventHandler(UIFamilyStoreItem item);

    public event ItemClickedEventHandler clicked;

    //longpress event defined
    public delegate void ItemLongPressEventHandler(bool press, UIFamilyStoreItem item);

    public event ItemLongPressEventHandler longPressEvent;

    private FamilyStoreItem mBindedItem;

    private bool mSelcted = false;

    private bool mLocked = false;

    public bool Selected
    {
        get
        {
            return mSelcted;
        }
        set
        {
            mSelcted = value;
            // The flag and the overlay are always set together, so reading Selected matches what
            // is shown.
            selectedGO.SetActive(mSelcted);

        }
    }

    public bool Locked
    {
        get
        {
            return mLocked;
        }
        set
        {
            mLocked = value;
            // Locking only changes the overlay and the input guards below; the bound item stays as
            // it is.
            lockedGO.SetActive(value);
            
        }
    }

    void OnEnabled()
    {
        Selected = false;
    }

    public FamilyStoreItem BindedItem
    {
        get
        {
            return mBindedItem;
        }
        set
        {
            // Null marks an empty slot; the main panel passes it for cells past the last stored
            // item. Label, icon and border are all reset because a pooled cell may still show an
            // earlier item.
            if (value == null)
            {
                mBindedItem = null;
                itemNumLabel.text = string.Empty;
                itemIconTexture.mainTexture = null;
                itemIconTexture.gameObject.SetActive(false);
                //border default
                border.color = Color.white;
                // The gradient is switched off for the plain white border; the other branch lets
                // FormartGoodsBorder style the border from the goods quality.
                border.applyGradient = false;

            }
            else
            {
                // The count is printed as is, unlike member contributions, which go through
                // convertBigNum.
                mBindedItem = value;
                itemNumLabel.text = mBindedItem.ItemNum.ToString();
                itemIconTexture.mainTexture = mBindedItem.BindGoods.GetIconTextrue();
                itemIconTexture.gameObject.SetActive(true);
                //border show
                UITools.FormartGoodsBorder(border, mBindedItem.BindGoods.GetQuality());
            }

        }
    }


    /// <summary>
    /// The cell starts empty with both overlays hidden, matching the false defaults of mSelcted and
    /// mLocked.
    /// </summary>
    void Awake()
    {
        itemCLickedListener.onClick = OnItemClicked;

        itemNumLabel.text = string.Empty;

        itemIconTexture.gameObject.SetActive(false);
        itemCLickedListener.onLongPress = OnItemLongPress;
        selectedGO.SetActive(false);
        lockedGO.SetActive(false);
    }


    void OnItemClicked(GameObject obj)
    {
        // Locked cells swallow clicks, so slots beyond the unlocked range raise no events.
        if (mLocked)
        {
            return;
        }
        if(clicked!= null)
        {
            clicked(this);
        }
    }

    void OnItemLongPress(GameObject obj, bool press)
    {
        // Both press and release are dropped while the cell is locked, so subscribers only hear
        // about unlocked cells.
        if (mLocked)
        {
            return;
        }

        if (longPressEvent != null)
        { 
            longPressEvent(press, this);
        }
    }

    void OnDestroy()
    {
        itemIconTexture = null;
        itemNumLabel = null;
        selectedGO = null;
        lockedGO = null;
        itemCLickedListener = null;
        border = null;
    }

}
