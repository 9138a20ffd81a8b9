/*
 * Dialog for giving a quantity of one store item to one family member. RefrshDisInfo binds the
 * item and member, caps the count at the item's stock, and fills the labels and icon. The plus and
 * minus buttons step the count between 1 and that cap, and holding either button repeats the step
 * every 0.03 s through a coroutine started by name. The distribute button passes item, count and
 * member to FamilyStoreManager; the close button asks the root control to hide the panel.
 */
using System.Collections;
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyStoreDisItemPanel : MonoBehaviour {

    // controel
    public UIFamilyStoreControl rootControl;

    public UIEventListener closeBtnListener;
    public UIEventListener disBtnListener;
    public UIEventListener addNumBtnListener;
    public UIEventListener subNumBtnListener;

    public UILabel targetMemberNameLabel;
    public UILabel targetItemNameLabel;
    public UILabel targetItemInfoLabel;
    public UILabel disNumLabel;

    //texture
    public UITexture disItemIcon;


    private FamilyStoreItem mBindedDisItem;
    /// <summary>
    /// Count to give; the button handlers keep it within 1..mCurDisItemMaxNum, and it is reset to 1
    /// on enable and on each refresh.
    /// </summary>
    private int mCurDisNum = 1;
    private FamilyMemberInfo mBindedDisMember;
    /// <summary>
    /// Upper bound for the count, taken from the bound item's stock.
    /// </summary>
    private int mCurDisItemMaxNum = 1;

    // Use this for initialization
    public void Init ()
    {
        closeBtnListener.onClick = OnCloseBtnClicked;
        disBtnListener.onClick = OnDisBtnClicked;
        addNumBtnListener.onClick = OnAddNumBtnClicked;
        subNumBtnListener.onClick = OnSubNumBtnClicked;

        addNumBtnListener.onLongPress = OnAddNumBtnPress;
        addNumBtnListener.longPressDuration = 0.3f;
        addNumBtnListener.longPressLoop = true;

        subNumBtnListener.onLongPress = OnSubNumBtnPress;
        subNumBtnListener.longPressDuration = 0.3f;
        subNumBtnListener.longPressLoop = true;


    }

    private void OnEnable()
    {
        mCurDisNum = 1;
    }

    public void RefrshDisInfo(FamilyStoreItem disItem, FamilyMemberInfo dismember)
    {
        mBindedDisItem = disItem;
        mBindedDisMember = dismember;
        mCurDisNum = 1;
        // The cap is the item's stock cast to int; for example, ItemNum 5 lets the plus button
        // raise the count to 5 and no further.
        mCurDisItemMaxNum = (int)mBindedDisItem.ItemNum;
        targetItemInfoLabel.text = disItem.BindGoods.GetDesc();
        targetItemNameLabel.text = disItem.BindGoods.name;
        targetMemberNameLabel.text = mBindedDisMember.roleName;
        disNumLabel.text = mCurDisNum.ToString();
        disItemIcon.mainTexture= mBindedDisItem.BindGoods.GetIconTextrue();
    }

    //UIEVERNET **********
    private void OnCloseBtnClicked(GameObject obj)
    {
        rootControl.ShowOrHiddenDisItemPanel(false);
    }

    private void OnDisBtnClicked(GameObject obj)
    {
        // Nothing is sent unless both an item and a member have been bound through RefrshDisInfo.
        if(mBindedDisItem == null || mBindedDisMember == null)
        {
            Debug.Log("error dis");
            return;
        }
        FamilyStoreManager.GetInstance().DoDisItemToMember(mBindedDisItem, (uint)mCurDisNum, mBindedDisMember);
    }

    private void OnAddNumBtnClicked(GameObject obj)
    {
        // At the cap, the out-of-stock tip is shown only once, because isTiped stays set until the
        // minus button runs. A held plus button therefore does not repeat the bubble every 0.03 s.
        if(mCurDisNum >= mCurDisItemMaxNum)
        {
            if(!isTiped)
            {
                isTiped = true;
                UICommonManager.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_STORE_NO_GOODS"), null, 1.5f);
                disNumLabel.text = mCurDisItemMaxNum.ToString();
            }
            
        }
        else
        {
            mCurDisNum++;
            disNumLabel.text = mCurDisNum.ToString();
        }
    }

    private void OnSubNumBtnClicked(GameObject obj)
    {
        // Decrement then clamp keeps the count at least 1: from 1 it drops to 0 and is put back to
        // 1. Any minus step clears isTiped, so the next time the cap is reached the tip shows
        // again.
        mCurDisNum--;
        if(mCurDisNum <= 1)
        {
            mCurDisNum = 1;
        }
        disNumLabel.text = mCurDisNum.ToString();
        isTiped = false;
    }

    private void OnAddNumBtnPress(GameObject obj, bool ispress)
    {
        if (ispress)
        {
            // isStartedAddLoop stops a repeated press report from starting a second AddNum
            // coroutine alongside the first.
            if(!isStartedAddLoop)
                StartCoroutine("AddNum");
        }
        else
        {
            // StopCoroutine with a string only stops coroutines started with that same string,
            // which is why the start call also uses the name.
            StopCoroutine("AddNum");
            isStartedAddLoop = false;
        }
    }

    IEnumerator AddNum()
    {
        isStartedAddLoop = true;
        while (true)
        {
            // The first step comes 0.03 s after the press and then repeats every 0.03 s; a
            // one-second hold adds roughly 33, still limited by the cap.
            yield return new WaitForSeconds(0.03f);
            OnAddNumBtnClicked(null);
        }
    }

    void OnSubNumBtnPress(GameObject obj, bool ispress)
    {
        if (ispress)
        {
            if(!isStartedSubLoop)
                StartCoroutine("SubNum");
        }
        else
        {
            StopCoroutine("SubNum");
            isStartedSubLoop = false;
        }
    }
    IEnumerator SubNum()
    {
        isStartedSubLoop = true;
        while (true)
        {
            yield return new WaitForSeconds(0.03f);
            OnSubNumBtnClicked(null);
        }
    }

    /// <summary>
    /// Set by the running coroutines and cleared on release, so each button has at most one repeat
    /// loop.
    /// </summary>
    bool isStartedAddLoop = false;

    bool isStartedSubLoop = false;

    /// <summary>
    /// Suppresses repeated out-of-stock tips until the count is lowered again.
    /// </summary>
    bool isTiped = false;

    private void OnDestroy()
    {
       
    }
}
