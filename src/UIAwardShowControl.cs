/*
 * Shows rewards in a grid, one page at a time. CustomMethod or a StartShowAwards overload fills
 * the allReward queue. Rewards that need a character animation also go into baseGoods, with a
 * matching entry in displayTypes. When any animation is queued, the panel is hidden and PlayEffect
 * plays the animations one by one: each end callback raises currentIndex and starts PlayEffect
 * again, and past the last entry it unlocks the screen and calls ShowAwardList. Each click on
 * model then shows the next page until the queue is empty, and then the window hides.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 掉落奖励控制器
/// </summary>

public class UIAwardShowControl : UIBaseControl
{
    /// <summary>How CustomMethod is called (its args[0]): SHOW_GOODS passes two BaseGoods lists, the goods and the pets.</summary>
    public enum Method
    {
        SHOW_GOODS = 1
    }

    /// <summary>
    /// Largest number of reward cells one ShowAwardList call puts in the grid; a longer queue is
    /// shown over several clicks.
    /// </summary>
    private const int MAX_ITEM_SHOW_ONE_TIME = 6;

    public UIGridExtended grid;
    public UIEventListener model;
    public ParticleSystem openEffect;

    /// <summary>
    /// Pool id of the reward cell prefab, set in Awake; ShowAwardList passes it to
    /// GetPrefabInstance for every cell.
    /// </summary>
    private int mPrefabID = 0;
    private int currentIndex;

    /// <summary>
    /// Queue of rewards waiting to be shown; ShowAwardList takes entries from the front, so the
    /// order here is the display order.
    /// </summary>
    private ListView<BaseGoods> allReward = new ListLinqView<BaseGoods>();
    private string mItemPrefabPath = "UIPrefabs/Common/UIDropCommonItem2";

    // 展示宠物
    private ListView<BaseGoods> baseGoods = new ListView<BaseGoods>();
    /// <summary>
    /// Runs parallel to baseGoods: the entry at index i says which animation PlayEffect plays for
    /// baseGoods[i], so both lists are filled and cleared together.
    /// </summary>
    private ListView<BaseGoodsUtil.SpecialAwardDisplayType> displayTypes = new ListView<BaseGoodsUtil.SpecialAwardDisplayType>();

    #region init

    private void Awake()
    {
        model.onClick = this.OnModelClick;

        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath, 1);
    }

    /// <summary>
    /// Each click shows the next page of rewards; only when the queue was already empty does it
    /// hide the window and report the COMMON_AWARD guide trigger.
    /// </summary>
    private  void OnModelClick(GameObject go)
    {
        if (ShowAwardList()) return;

        gameObject.SetActive(false);
        MonoSingleton<NewbieGuideManager>.GetInstance().CheckTriggerTime(NewbieGuideTriggerTimeType.COMMON_AWARD);
    }

    /// <summary>
    /// Frees the shown cells, moves up to six rewards from the queue into new pooled cells and
    /// returns whether the queue held anything. Example: 8 queued rewards show 6 on the first call
    /// and 2 on the second, and both calls return true; the third call finds the queue empty and
    /// returns false, which makes OnModelClick hide the window.
    /// </summary>
    private bool ShowAwardList()
    {
        // The loop relies on FreePrefab taking the child out of the grid; otherwise childCount
        // would never drop.
        while (grid.gameObject.transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(grid.gameObject.transform.GetChild(0).gameObject);
        }

        int i = 0;
        // Read before the loop drains the queue, so the result means something was shown by this
        // call.
        bool ret = allReward.Count > 0;

        for (; i < MAX_ITEM_SHOW_ONE_TIME && allReward.Count > 0; ++i)
        {
            var info = allReward[0];
            allReward.RemoveAt(0);

            var newItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, grid.gameObject.transform).GetComponent<UIDropCommonItem>();
            newItem.RefreshContentByBaseGood(info);
        }

        if (ret)
        {
            grid.Reposition();

            // While animations play the panel is set to alpha 0; this brings it back.
            UIPanel panel = GetComponent<UIPanel>();

            if (panel != null)
            {
                panel.alpha = 1;
            }

            openEffect.gameObject.SetActive(true);
            // Stopping before Play restarts the effect from its beginning even if it is still
            // running.
            openEffect.Stop();
            openEffect.Play();
        }

        return ret;
    }

    #endregion

    //args[0] 调用方式
    //args[1] 不包含宠物类型的奖励
    //args[2] 宠物类型的奖励
    public override void CustomMethod(params object[] args)
    {
        if (args.Length < 3) return;
        int openWay = (int)args[0];
        // With args[0] equal to 0, args[1] is a raw reward array and args[2] an int count; any
        // other value takes the two-list path. Fewer than three arguments are ignored.
        if (openWay == 0)
        {
            PkgCS.CommonRandomReward[] AwardList = args[1] as PkgCS.CommonRandomReward[];
            // Unboxing throws if args[2] is not a boxed int.
            int AwardNum = (int)args[2];
            if (AwardList == null) return;
            StartShowAwards(AwardList, AwardNum);
        }
        else
        {
            ListView<BaseGoods> baseNoPet = args[1] as ListView<BaseGoods>;
            ListView<BaseGoods> BasePet = args[2] as ListView<BaseGoods>;
            if (baseNoPet == null || BasePet == null) return;
            StartShowAwards(baseNoPet, BasePet);
        }
    }

    /// <summary>
    /// Rebuilds all queues from scratch: non-pet rewards first, then pets, so pets land on the last
    /// pages. Every pet is also queued for the NEW_CHARACTER animation. Example: 4 items and 1 pet
    /// give an allReward of 5 with the pet last, and one animation runs before the first page.
    /// </summary>
    public void StartShowAwards(ListView<BaseGoods> baseGoodsNoPet, ListView<BaseGoods> baseGoodsPet)
    {
        allReward.Clear();
        baseGoods.Clear();
        displayTypes.Clear();

        for (int i = 0; i < baseGoodsNoPet.Count; ++i)
        {
            allReward.Add(baseGoodsNoPet[i]);
        }

        for (int i = 0; i < baseGoodsPet.Count; ++i)
        {
            allReward.Add(baseGoodsPet[i]);
            baseGoods.Add(baseGoodsPet[i]);
            BaseGoodsUtil.SpecialAwardDisplayType type = BaseGoodsUtil.SpecialAwardDisplayType.NEW_CHARACTER;
            displayTypes.Add(type);
        }

        // The grid still holds the previous cells here; ShowAwardList frees them when it fills the
        // first page.
        grid.Reposition();
        gameObject.SetActive(true);
        openEffect.gameObject.SetActive(false);
        openEffect.Stop();

        // With animations queued, the panel is hidden and the reward page waits until PlayEffect
        // runs past the last entry.
        if (displayTypes.Count > 0)
        {
            UIPanel panel = GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.alpha = 0;
            }

            openEffect.gameObject.SetActive(false);
            openEffect.Stop();
            currentIndex = 0;
            Boot.StartGlobalCoroutine(PlayEffect(0));
            return;
        }

        ShowAwardList();
    }

    /// <summary>
    /// Converts the first AwardNum entries of the array, so AwardNum must not exceed its length;
    /// AwardNum of zero or less does nothing. Results are appended to allReward without clearing
    /// it, so rewards still queued stay ahead of them.
    /// </summary>
    public void StartShowAwards(PkgCS.CommonRandomReward[] AwardList, int AwardNum)
    {
        if (AwardList == null)
        {
            ssLogger.LogError("AwardList is null");
            return;
        }

        if (AwardNum > 0)
        {
            baseGoods.Clear();
            displayTypes.Clear();
            // One instance is passed by ref to each conversion; what gets queued is whatever info
            // refers to after each call.
            BaseGoods info = new BaseGoods();
            BaseGoodsUtil.SpecialAwardDisplayType type = BaseGoodsUtil.SpecialAwardDisplayType.Normal;

            // Returning here leaves baseGoods and displayTypes already cleared.
            if (grid == null) return;

            grid.gameObject.SetActive(true);

            while (grid.gameObject.transform.childCount != 0)
            {
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(grid.gameObject.transform.GetChild(0).gameObject);
            }

            for (int i = 0; i < AwardNum; i++)
            {
                // Entries that fail to convert are skipped. Converted ones with a non-Normal
                // display type are also queued for an animation. Example: three rewards where only
                // the second converts as a special type give allReward 3 entries and one
                // animation.
                if (BaseGoodsUtil.TransformForEffect(ref info, ref type, AwardList[i]))
                {
                    if (type != BaseGoodsUtil.SpecialAwardDisplayType.Normal)
                    {
                        baseGoods.Add(info);
                        displayTypes.Add(type);
                    }
                    allReward.Add(info);
                }
            }

            grid.Reposition();
            gameObject.SetActive(true);
            openEffect.gameObject.SetActive(false);
            openEffect.Stop();

            if (displayTypes.Count > 0)
            {
                UIPanel panel = GetComponent<UIPanel>();
                if (panel != null)
                {
                    panel.alpha = 0;
                }

                openEffect.gameObject.SetActive(false);
                openEffect.Stop();
                currentIndex = 0;
                Boot.StartGlobalCoroutine(PlayEffect(0));
                return;
            }
            else
            {
                ShowAwardList();
            }
        }
    }

    /// <summary>
    /// Plays the animation for entry index, or ends the sequence once index is past either list. At
    /// the end it clears both lists, unlocks the screen and shows the first reward page. Progress
    /// comes only from the end callbacks, which raise currentIndex and start this again.
    /// </summary>
    private System.Collections.IEnumerator PlayEffect(int index)
    {
        if (baseGoods.Count <= index || displayTypes.Count <= index)
        {
            baseGoods.Clear();
            displayTypes.Clear();
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            gameObject.SetActive(true);
            ShowAwardList();
            yield break;
        }

        // Input stays locked through the half-second wait and the animation;
        // PlayDecomposeCharacterEnd or the end branch above unlocks it.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);
        yield return new WaitForSeconds(0.5f);

        switch (displayTypes[index])
        {
            case BaseGoodsUtil.SpecialAwardDisplayType.Decomposed:
                MonoSingleton<CharacterManager>.GetInstance().PlayNewCharacterAction((ushort)baseGoods[index].id, transform, 300, this.PlayDecomposeCharacterEnd);
                break;
            case BaseGoodsUtil.SpecialAwardDisplayType.NEW_CHARACTER:
                MonoSingleton<CharacterManager>.GetInstance().PlayNewCharacterAction((ushort)baseGoods[index].id, transform, 300, this.PlayNewCharacterEnd);
                break;
        }
    }

    //重复宠物分解动画结束后播放分解特效
    private void PlayDecomposeCharacterEnd()
    {
        //解锁管理器解锁
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();

        if (baseGoods != null)
        {
            if(currentIndex < baseGoods.Count)
            {
                // Decomposes before currentIndex is raised, so the index still points at the entry
                // just animated.
                MonoSingleton<CharacterManager>.GetInstance().DecomposeCharacter((ushort)baseGoods[currentIndex].id);
                //播放下一个
                currentIndex++;
                Boot.StartGlobalCoroutine(PlayEffect(currentIndex));
            }
        }
    }

    //新宠物获得动画结束后播放完粒子特效回调函数.
    private void PlayNewCharacterEnd()
    {
        // There is no unlock here; the next PlayEffect call locks again, or past the end unlocks
        // and shows the rewards.
        currentIndex++;
        Boot.StartGlobalCoroutine(PlayEffect(currentIndex));
    }
}
