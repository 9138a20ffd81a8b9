/*
 * A panel listing the attribute bonuses the family wings give. OnInitialize wires the close
 * button, fixes five main property types, registers the row prefab and builds the detail type
 * list. RefreshContent shows the current accumulated buffs. RefreshAsWingQualityUpContent shows
 * the buffs of the next wing quality. In both, main types fill the fixed mMainProps slots by
 * index, and each detail type with a buff gets one pooled row. After filling, both lay out the
 * list, reset the scroll view and resize the background. Closing disables the control and raises
 * onPanelClose.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyWingTotalPropPanel : UIBaseControl
{
    public delegate void VoidAction();
    public event VoidAction onPanelClose;

    public GameObject mScrollView;
    public UIGridExtended mList;
    public UISprite mResizeBG;
    public GameObject mBtnClose;

    public UILabel roleAttrDesc;

    /// <summary>
    /// The slots line up by index with mListMainProp; both refresh methods index this array up to
    /// that list's count.
    /// </summary>
    public UIActorPropDetailItem[] mMainProps = new UIActorPropDetailItem[5];

    private string mItemPrefabPath = "UIPrefabs/Hall/ActorPropDetailItem";
    /// <summary>
    /// Holds -1 until OnInitialize registers the row prefab, so rows can be created only after
    /// initialization.
    /// </summary>
    private int mPrefabID = -1;

    /// <summary>
    /// Fixed set of five main types shown in mMainProps.
    /// </summary>
    private List<BattleEnum.FightProType> mListMainProp = new List<BattleEnum.FightProType>();
    /// <summary>
    /// Detail types shown as pooled rows, in the order of the array built in OnInitialize.
    /// </summary>
    private List<BattleEnum.FightProType> mListDetailProp = new List<BattleEnum.FightProType>();

    protected override void OnInitialize()
    {
        UIEventListener.Get(mBtnClose).onClick = OnCloseClickHandler;

        //add main props
        mListMainProp.Add(BattleEnum.FightProType.FP_MAXHP);
        mListMainProp.Add(BattleEnum.FightProType.FP_ATTACK);
        mListMainProp.Add(BattleEnum.FightProType.FP_TOUGH);
        mListMainProp.Add(BattleEnum.FightProType.FP_DEFENCE);
        mListMainProp.Add(BattleEnum.FightProType.FP_MAGDEFENCE);

        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath, 1u);

        //detail props
        BattleEnum.FightProType[] curr_props = new BattleEnum.FightProType[]{
                BattleEnum.FightProType.FP_HITRATE,
                BattleEnum.FightProType.FP_DODGERATE,
                BattleEnum.FightProType.FP_PENETRATERATE,
                BattleEnum.FightProType.FP_TOUGHRATE,
                BattleEnum.FightProType.FP_CRIRATE,
                BattleEnum.FightProType.FP_BLKRATERATE,
                BattleEnum.FightProType.FP_CRIATTACK,
                BattleEnum.FightProType.FP_CRIDEFENCE,
                BattleEnum.FightProType.FP_ADDCRI,
                BattleEnum.FightProType.FP_REDUCECRI,
                BattleEnum.FightProType.FP_ADDCRIMULTI,
                BattleEnum.FightProType.FP_ADDCRIDUCEMULTI,
                BattleEnum.FightProType.FP_ADDCRIMULTIRATE,
                BattleEnum.FightProType.FP_ELEATTACK,
                BattleEnum.FightProType.FP_ELEDEFENCE,
                BattleEnum.FightProType.FP_ADDELICRI,
                BattleEnum.FightProType.FP_REDUCEELICRI,
                BattleEnum.FightProType.FP_BLKRATE,
                BattleEnum.FightProType.FP_CRITTIMESADD
            };
        // Skipping main types keeps a type from showing both in a slot and in a row. Zero-valued
        // entries are dropped too.
        foreach (var v in curr_props)
        {
            if (mListMainProp.Contains(v))
            {
                continue;
            }
            if ((int)v == 0)
            {
                continue;
            }
            mListDetailProp.Add(v);
        }
    }

    public void RefreshContent()
    {
        // The leader character is cloned here, but only the wing buffs feed the display.
        Character hostCharactor = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        Character charactor = hostCharactor.Clone(false);

        //更新成最新的属性加成
        ListView<FamilyWingBuff> curr_buffs = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentAllAccumulatedBuffs();

        //更新角色5大属性
        for (int i = 0; i < mListMainProp.Count; ++i)
        {
            // Each slot first resets to "0", so a type with no matching buff still reads zero. The
            // first buff whose type matches replaces it, and later matches are ignored because of
            // the break.
            mMainProps[i].RefreshAsDefault(mListMainProp[i],"0");

            //current char info prop
            for (int j = 0; j < curr_buffs.Count; ++j)
            {
                if (curr_buffs[j].type == mListMainProp[i])
                {
                    string curVal = string.Empty;
                    if (curr_buffs[j].IsRateType())//百分比类型
                    {
                        // Rate values are stored at hundred times scale. For example, 1250 becomes
                        // 12.5 and shows "+12.5%", while a plain value of 300 shows "+300".
                        curVal = "+" + System.Math.Round(curr_buffs[j].value * 0.01f, 2) + "%";
                    }
                    else//数值类型
                    {
                        curVal = "+" + curr_buffs[j].value;
                    }
                    mMainProps[i].RefreshContentAsOtherProp(mListMainProp[i], curVal);
                    break;
                }
            }
        }

        //更新隐藏属性，清除掉所有item后遍历创建
        GameObject item = null;
        // This always frees child 0, so the loop ends only once each freed row leaves mList.
        while(mList.transform.childCount != 0)
        {
            item = mList.transform.GetChild(0).gameObject;
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(item);
        }

        // A detail type gets a row only if some current buff has that type, so the list length
        // changes with the buffs.
        for (int i = 0; i < mListDetailProp.Count; ++i)
        {
            BattleEnum.FightProType type = mListDetailProp[i];
            for (int j = 0; j < curr_buffs.Count; ++j)
            {
                if (curr_buffs[j].type == type)
                {
                    string curVal = string.Empty;
                    if (curr_buffs[j].IsRateType())//百分比类型
                    {
                        curVal = "+" + System.Math.Round(curr_buffs[j].value * 0.01f, 2) + "%";
                    }
                    else//数值类型
                    {
                        curVal = "+" + curr_buffs[j].value;
                    }

                    //add
                    GameObject obj = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, mList.transform, true, true, true, true);
                    // A failed instance skips only this buff match.
                    if( obj == null )
                    {
                        continue;
                    }
                    //重置属性item
                    UIActorPropDetailItem item_ctrl = obj.GetComponent<UIActorPropDetailItem>();
                    if (item_ctrl != null)
                    {
                        item_ctrl.RefreshAsDefault(type, string.Empty);
                        item_ctrl.RefreshContentAsOtherProp(type, curVal);
                    }
                    break;
                }
            }
        }

        //reposition & reset & resize bg
        mList.Reposition();
        mScrollView.GetComponent<UIScrollView>().ResetPosition();
        mScrollView.GetComponent<UIScrollView>().RestrictWithinBounds();
        if (mResizeBG != null)
        {
            // Background height comes from the row count. For example, 4 rows with gap 10, cell
            // height 40 and zero pivot offset give 4 × 50 = 200.
            mResizeBG.height = (int)(mList.transform.childCount * (mList.verticalGap + mList.cellHeight) - mList.pivotOffset.y * 0.5f);
        }
    }

    //翅膀品质升级预览
    public void RefreshAsWingQualityUpContent()
    {
        //基础
        CharacterFamilyWingInfo wingInfo = MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo();
        // The current quality buffs are fetched, but only the next-quality buffs are displayed.
        ListView<FamilyWingBuff> curr_buffs = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentAccumulatedBuffsOfQuality();

        // Preview of quality plus one. The list can be null, for example past the last quality,
        // and every use below checks for that.
        ListView<FamilyWingBuff> next_buffs = MonoSingleton<FamilyWingMgr>.GetInstance().GetWingBuffMgr().GetBuffListOfQuality(wingInfo.Quality + 1);

        //更新角色5大属性
        for (int i = 0; i < mListMainProp.Count; ++i)
        {
            // Slots reset to empty, and only the post label is written when the next quality has
            // that type. Types missing from the next list stay blank.
            mMainProps[i].RefreshAsDefault(mListMainProp[i], string.Empty);

            //next char info prop
            string nextVal = string.Empty;
            if (next_buffs != null)
            {
                for (int j = 0; j < next_buffs.Count; ++j)
                {
                    if (next_buffs[j].type == mListMainProp[i])
                    {
                        if (next_buffs[j].IsRateType())//百分比类型
                        {
                            nextVal = "+" + System.Math.Round(next_buffs[j].value * 0.01f, 2) + "%";
                        }
                        else//数值类型
                        {
                            nextVal = "+" + next_buffs[j].value;
                        }
                        // Only the post-value label changes; the current value is left as the
                        // default reset set it.
                        mMainProps[i].mLabelPostProp.text = nextVal;
                        break;
                    }
                }
            }
        }

        //更新隐藏属性，清除掉所有item后遍历创建
        GameObject item = null;
        while (mList.transform.childCount != 0)
        {
            item = mList.transform.GetChild(0).gameObject;
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(item);
        }
        
        List<BattleEnum.FightProType> hadShow = new List<BattleEnum.FightProType>();//已经显示的属性
        for (int i = 0; i < mListDetailProp.Count; ++i)
        {
            BattleEnum.FightProType type = mListDetailProp[i];
            string nextVal = string.Empty;
            if (next_buffs != null)
            {
                for (int j = 0; j < next_buffs.Count; ++j)
                {
                    if (next_buffs[j].type == type)
                    {
                        if (next_buffs[j].IsRateType())//百分比类型
                        {
                            nextVal = "+" + System.Math.Round(next_buffs[j].value * 0.01f, 2) + "%";
                        }
                        else//数值类型
                        {
                            nextVal = "+" + next_buffs[j].value;
                        }

                        //只有公式里有的属性才会重置，否则就是新加的
                        bool had_current = false;
                        for (int k = 0; k < hadShow.Count; k++)
                        {
                            if (type == hadShow[k])
                            {
                                had_current = true;
                                break;
                            }
                        }

                        if (!had_current)
                        {
                            //如果是x+x的时候用估算公式生成的新属性,是会没有下级属性显示的,需要add,不然就重复重置了
                            GameObject obj = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, mList.transform, true, true, true, true);
                            if( obj == null )
                            {
                                continue;
                            }
                            //重置属性item
                            UIActorPropDetailItem item_ctrl = obj.GetComponent<UIActorPropDetailItem>();
                            // The preview overload of RefreshContentAsOtherProp takes an empty
                            // current value with the next value, so the row shows only what the
                            // next quality adds.
                            if (item_ctrl != null)
                            {
                                item_ctrl.RefreshAsDefault(type, string.Empty);
                                //预览下一级专用
                                item_ctrl.RefreshContentAsOtherProp(type, string.Empty, true, nextVal);
                            }
                        }
                        
                        break;
                    }
                }
            }
        }

        //reposition & reset & resize bg
        mList.Reposition();
        mScrollView.GetComponent<UIScrollView>().ResetPosition();
        mScrollView.GetComponent<UIScrollView>().RestrictWithinBounds();
        if (mResizeBG != null)
        {
            mResizeBG.height = (int)(mList.transform.childCount * (mList.verticalGap + mList.cellHeight) - mList.pivotOffset.y * 0.5f);
        }
    }

    private void OnCloseClickHandler(GameObject go)
    {
        // The control is disabled before listeners run, so a handler of onPanelClose sees the
        // panel already closed.
        controlEnabled = false;
        if (onPanelClose != null)
        {
            onPanelClose();
        }
    }
}
