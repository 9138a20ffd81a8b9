using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The experience-book window opened from the backpack: it shows the book and how many are owned;
/// closing it hides it and calls back the screen that opened it.
/// </summary>
public class UIExpBookUseControl : UIBaseControl
{
    public delegate void ExpBookUseControlEvent();

    public UITexture itemIcon;
    public UILabel itemName;
    public UILabel itemCount;
    public GameObject closeButton;

    private BaseItem mItem;
    private ExpBookUseControlEvent mBackEvent;

    protected override void OnPreInitialize()
    {
        if (closeButton != null)
        {
            UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        }
    }

    /// <summary>Opens the window for that book; onBack runs when it closes.</summary>
    public void Show(BaseItem item, ExpBookUseControlEvent onBack)
    {
        mItem = item;
        mBackEvent = onBack;
        controlEnabled = true;
        Refresh();
    }

    public override void Refresh()
    {
        if (mItem == null)
        {
            return;
        }
        if (itemIcon != null)
        {
            itemIcon.mainTexture = mItem.GetIconTextrue();
        }
        if (itemName != null)
        {
            itemName.text = mItem.name;
        }
        if (itemCount != null)
        {
            itemCount.text = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(mItem.id).ToString();
        }
    }

    public override void OnBack()
    {
        CloseClickHandler(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }

    private void CloseClickHandler(GameObject go)
    {
        controlEnabled = false;
        ExpBookUseControlEvent backEvent = mBackEvent;
        mBackEvent = null;
        if (backEvent != null)
        {
            backEvent();
        }
    }
}
