/*
 * Base behaviour for the pay-shop lottery reward screen. Initialize sets up the cost display and
 * hides and wires the buttons. GetGoods converts each reward into goods and records how that
 * reward must be shown. The fly sequence then animates each reward and tells subclasses when it
 * finishes through PlayItemEnd. StartFlyItem starts a run once through the FlyItemsBegin hook, and
 * ShowButton ends it by clearing the guard, unlocking the screen, showing the buttons and raising
 * CompleteEvent. The reward type set in Initialize decides, in every handler, whether the right
 * (BINGO) or left (NORMAL) lottery panel receives the confirm and once-more calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;

public class UIPayshopAwardBase : MonoBehaviour
{
    public delegate void AwardDelegate();
    /// <summary>
    /// Raised at the end of ShowButton, after the buttons are visible.
    /// </summary>
    public event AwardDelegate CompleteEvent;
    public GameObject onceMoreButton;
    public GameObject onceMoreDiamondButton;
    public GameObject confirmButton;
    public UIEventListener shareEvtListener;
    public GameObject flyStart;
    public UISprite costIcon;
    public UILabel costCnt;
    protected float decomDelayTime = 0.6f;
    protected float showButtonTime = 0.3f;
    protected float getNewCharacterDelayTime = 0.3f;
    public GameObject petAward;
    /// <summary>
    /// Set by StartFlyItem and cleared only in ShowButton, so any StartFlyItem calls made in
    /// between are ignored.
    /// </summary>
    private bool mStartPlaying;
    protected PkgData.DungeonAwardType type;
    private string normalFly = "Actions/hallscene/award_item_fly";
    private string newPetFly = "Actions/hallscene/award_item_fly01";
    /// <summary>
    /// The reward and target objects for the current fly are kept in fields because the callback
    /// from PlayNewCharacterAction and the coroutine take no arguments.
    /// </summary>
    private PkgCS.CommonRandomReward mCurAward;
    private GameObject[] mGameObjects;
    //store different goods.
    private DictionaryObjectView<PkgCS.CommonRandomReward, BaseGoodsUtil.SpecialAwardDisplayType> mSpecialAwardDisplayTypes = new DictionaryObjectView<PkgCS.CommonRandomReward, BaseGoodsUtil.SpecialAwardDisplayType>();

    protected void Initialize(PkgData.ShopItem shopItem, int cost)
    {
        // Cleared first so that display types recorded by GetGoods for an earlier draw do not
        // linger.
        mSpecialAwardDisplayTypes.Clear();
        type = (PkgData.DungeonAwardType)shopItem.iType;
        
        // By default the label shows the numeric cost; the ticket cases below may replace it.
        costCnt.text = cost.ToString();

        switch (type)
        {
            case PkgData.DungeonAwardType.DUNGEON_AWARD_BINGO:
                costIcon.spriteName = "icon_diamond";
                // When the matching lottery buys with tickets and the item still has given draws
                // (a count above zero), the cost text becomes the localized LotteryGiven string
                // instead of a number.
                if (Singleton<UIHallManagerRegister>.GetInstance().payShopControl.rightLottery.purchaseType == PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_TICKET
                    && Singleton<PayShopDataManager>.GetInstance().GetGivenCount(shopItem.dwID) > 0)
                {
                    costCnt.text = Localization.instance.Get("LotteryGiven");
                }
                break;
            case PkgData.DungeonAwardType.DUNGEON_AWARD_NORMAL:
                costIcon.spriteName = "icon_coin";
                if (Singleton<UIHallManagerRegister>.GetInstance().payShopControl.leftLottery.purchaseType == PkgCS.BOX_PURCHASE_TYPE.BOX_PURCHASE_TYPE_TICKET
                    && Singleton<PayShopDataManager>.GetInstance().GetGivenCount(shopItem.dwID) > 0)
                {
                    costCnt.text = Localization.instance.Get("LotteryGiven");
                }
                break;
            default:
                break;
        }

        if (confirmButton != null)
        {
            confirmButton.SetActive(false);
            // Listeners are assigned with =, so calling Initialize again replaces the handlers
            // rather than adding more.
            UIEventListener.Get(confirmButton).onClick = ConfirmHandle;
        }

        if (onceMoreButton != null)
        {
            onceMoreButton.SetActive(false);
            // Both once-more buttons go to the same handler; which lottery it triggers depends on
            // type.
            UIEventListener.Get(onceMoreButton).onClick = OnceMoreHandle;
        }

        if (onceMoreDiamondButton != null)
        {
            onceMoreDiamondButton.SetActive(false);
            UIEventListener.Get(onceMoreDiamondButton).onClick = OnceMoreHandle;
        }

        if (shareEvtListener != null)
        {
            shareEvtListener.gameObject.SetActive(false);
            shareEvtListener.onClick = ShareHandle;
        }
    }

    protected void OnShareSns()
    {
        if(null != shareEvtListener)
        {
            shareEvtListener.gameObject.SetActive(false);
        }
    }

    protected virtual void ShareHandle(GameObject go)
    {
    }

    protected virtual void ConfirmHandle(GameObject go)
    {
        // Releases pooled item and head textures and unused assets, then hides this screen. It
        // then hands back to the lottery panel that matches the reward type so that panel plays
        // its box-return animation.
        MonoSingleton<UIResourcesPool>.GetInstance().UnloadItemTexture();
        MonoSingleton<UIResourcesPool>.GetInstance().UnloadHeadTexture();
        Resources.UnloadUnusedAssets();
        gameObject.SetActive(false);

        switch (type)
        {
            case PkgData.DungeonAwardType.DUNGEON_AWARD_BINGO:
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.rightLottery.PlayBoxRightBack();
                break;
            case PkgData.DungeonAwardType.DUNGEON_AWARD_NORMAL:
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.leftLottery.PlayBoxLeftBack();
                break;
        }
    }

    /// <summary>
    /// Passes a repeat draw to the lottery panel that matches the stored type; for any other type
    /// it does nothing.
    /// </summary>
    protected void OnceMoreHandle(GameObject go)
    {
        switch (type)
        {
            case PkgData.DungeonAwardType.DUNGEON_AWARD_BINGO:
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.rightLottery.OnceMoreHandle();
                break;
            case PkgData.DungeonAwardType.DUNGEON_AWARD_NORMAL:
                Singleton<UIHallManagerRegister>.GetInstance().payShopControl.leftLottery.OnceMoreHandle();
                break;
        }        
    }

    protected void ShowButton()
    {
        // Here confirmButton must be assigned, and onceMoreButton must be assigned for non-BINGO
        // types, since neither is null-checked as in Initialize.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        mStartPlaying = false;
        confirmButton.SetActive(true);

        if (type == PkgData.DungeonAwardType.DUNGEON_AWARD_BINGO)
        {
            if (null != onceMoreDiamondButton)
            {
                onceMoreDiamondButton.SetActive(true);
            }

            // Sharing is offered only for BINGO rewards, and only when UIShareManager allows it.
            if (UIShareManager.CanShowShareUI() && null != shareEvtListener)
            {
                shareEvtListener.gameObject.SetActive(true);
            }
        }
        else
        {
            onceMoreButton.SetActive(true);
        }
        if (CompleteEvent != null)
        {
            CompleteEvent();
        }
    }

    protected BaseGoods GetGoods(PkgCS.CommonRandomReward award)
    {
        BaseGoods baseGoods = null;
        BaseGoodsUtil.SpecialAwardDisplayType displayType = BaseGoodsUtil.SpecialAwardDisplayType.Normal;
 
        // TransformForEffect fills in both the goods object and its display type from the award.
        // The type is stored under the award so PlayItemFly and UpdateSpecialItem can look it up
        // later.
        BaseGoodsUtil.TransformForEffect(ref baseGoods, ref displayType, award);

        //storag display type.
        mSpecialAwardDisplayTypes.Add(award, displayType);

        return baseGoods;
    }

    public void StartFlyItem()
    {
        if (!mStartPlaying)
        {
            mStartPlaying = true;
            FlyItemsBegin();
        }
    }

    /// <summary>
    /// Needs at least three game objects, which the fly action uses as its targets; a null award or
    /// a shorter array returns without playing. An award that never went through GetGoods has no
    /// stored type and also plays nothing, so PlayItemEnd is not reached for it.
    /// </summary>
    protected void PlayItemFly(PkgCS.CommonRandomReward award, params GameObject[] gameObjects)
    {
        mCurAward = award;
        mGameObjects = gameObjects;

        if (mCurAward == null || (mGameObjects.Length < 3) )
        {
            return;
        }

        BaseGoodsUtil.SpecialAwardDisplayType displayType = BaseGoodsUtil.SpecialAwardDisplayType.Normal;

        if(mSpecialAwardDisplayTypes.TryGetValue(mCurAward, out displayType))
        {
            switch(displayType)
            {
                case BaseGoodsUtil.SpecialAwardDisplayType.NEW_CHARACTER:
                    // A new character first plays its reveal on petAward, and its item flies only
                    // when that action calls back UpdateItemFly.
                    MonoSingleton<CharacterManager>.GetInstance().PlayNewCharacterAction(mCurAward.stGoodsInfo.stPetData.wResID, petAward.transform, 300, UpdateItemFly);
                    break;
                case BaseGoodsUtil.SpecialAwardDisplayType.Decomposed:
                    UpdateItemFly();
                    break;
                case BaseGoodsUtil.SpecialAwardDisplayType.Normal:
                    UpdateItemFly();
                    break;
            }
        }
    }

    private void UpdateItemFly()
    {
        // StartCoroutine runs the body synchronously up to its first yield, so the fly action and
        // the decompose step read mCurAward and mGameObjects straight away.
        StartCoroutine(UpdateItemAction());
    }

    private IEnumerator UpdateItemAction() 
    {
        // Plays the normal fly action on the first three objects. If the action cannot start, the
        // coroutine stops and neither the decompose step nor PlayItemEnd happens.
        AGE.Action action = AGE.ActionManager.Instance.PlayAction(normalFly, true, false, mGameObjects[0], mGameObjects[1], mGameObjects[2]);

        if (action == null)
        {
            yield break;
        }
        // The decompose happens as the fly starts, while PlayItemEnd waits for the action's full
        // length.
        UpdateSpecialItem(mCurAward);

        yield return new WaitForSeconds(action.length);
        PlayItemEnd();
    }

    /// <summary>
    /// Only awards recorded as Decomposed call DecomposeCharacter with the pet resource id; other
    /// types and unknown awards do nothing.
    /// </summary>
    private void UpdateSpecialItem(PkgCS.CommonRandomReward award)
    {
        BaseGoodsUtil.SpecialAwardDisplayType displayType;

        if(mSpecialAwardDisplayTypes.TryGetValue(award, out displayType)) 
        {
            if (displayType == BaseGoodsUtil.SpecialAwardDisplayType.Decomposed)
            {
                MonoSingleton<CharacterManager>.GetInstance().DecomposeCharacter(award.stGoodsInfo.stPetData.wResID);            
            } 
        }        
    }

    /// <summary>
    /// Subclass hook called after each item's fly action has run for its full length.
    /// </summary>
    protected virtual void PlayItemEnd()
    {
    }

    /// <summary>
    /// Subclass hook called once per run by StartFlyItem to begin the per-item flies.
    /// </summary>
    protected virtual void FlyItemsBegin()
    {
    }
}
