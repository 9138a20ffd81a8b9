/*
 * Runs the panel that summons a beast the player does not own yet or strengthens one they do, and
 * that sets the shown beast as the one that follows the player. Refresh(source) stores the beast
 * in mSource and sets labels, skill rows, money cost and the unlock display by whether the beast
 * is owned. ConfirmClickHandler checks level, materials and money, then
 * RequestSummonBeastStrengthen sends a mix request to the server. A successful reply goes to
 * ShowEffect, and so does a diamond purchase made through DiamondClickHandler and OnConsumeSucc.
 * ShowEffect either raises ShowEffectEvent and waits for EffectComplete, or calls Complete at
 * once. Complete applies the new level to local data, charges items, refreshes and releases the
 * screen lock.
 */
using Assets.Scripts.Common;
using AGE;
using PkgCS;
using System;
using System.Linq;
using UnityEngine;

public class UISummonBeastStrengthenInfo : UISummonBeastBaseInfo
{

    public UILabel materialTitle;


    public UILabel costMoneyLabel;
    public GameObject moneyGameObject;
    public GameObject confirmBtn;
    /// <summary>
    /// Number of levels Complete applies, where 0 counts as one level; only when it is 0 does
    /// Complete charge the level's materials. OnConsumeSucc and the end of Complete set it back to
    /// 0.
    /// </summary>
    private uint mBuyLevel;
    /// <summary>
    /// Handle of the follow action started in ShowEquipEffect; StopEquipAction stops it only while
    /// ActionManager still reports it valid.
    /// </summary>
    private AGE.Action mEquipAction;
    public GameObject openCondition;
    public UILabel openDescribe;
    //materialList
    public GameObject materialListGo;
    //LevelUp Tip
    public GameObject tipLabel;//上阵妖灵该行会显示:升星要比当前出战妖灵的等级或阶级低
    public UIEventListener followBtn;

    /// <summary>
    /// Beast id taken when the follow button is pressed; the equip reply uses this id rather than
    /// mSource, so refreshing the panel to another beast while the request is pending does not
    /// change which beast is set as current.
    /// </summary>
    private uint curSummonBeastId;

    public UILabel followLabel; 

    public delegate void SummonBeastStrengthenInfoDelegate();
    /// <summary>
    /// Raised by ShowEffect for a first summon or a level that is a multiple of 5; the screen stays
    /// locked until Complete runs, so the handler has to call EffectComplete when its effect ends.
    /// </summary>
    public event SummonBeastStrengthenInfoDelegate ShowEffectEvent;
    /// <summary>
    /// Raised by Complete after local data and this panel are updated, before the screen is
    /// unlocked.
    /// </summary>
    public event SummonBeastStrengthenInfoDelegate CompleteEvent;
    public event SummonBeastStrengthenInfoDelegate CancelEvent;
    /// <summary>
    /// Raised after the server accepts a follow request and the beast is set as current locally.
    /// </summary>
    public event SummonBeastStrengthenInfoDelegate FollowEvent;
    /// <summary>
    /// Set by RequestSummonBeastStrengthen: false for a request to level 1, true for a level that
    /// is a multiple of 5, and left as it was for any other level; for example a request for 5 sets
    /// it true and a later request for 6 keeps it true.
    /// </summary>
    public bool m_isLevelUp = false;

    public void Clear()
    {
        StopEquipAction();
    }

    private void Awake()
    {
        // The follow button sends an equip request for the beast shown in the panel.
        followBtn.onClick = OnhHandleFollowSummon;
    }

    private void BuyClickHandler()
    {

        // An unowned beast has no SummonBeast entry, so the next level is 1, which stands for the
        // first summon.
        SummonBeast summonBeast = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(mSource.summonBeastId);
        uint nextLevel;
        if(summonBeast != null)
        {
            nextLevel = summonBeast.Level + 1;
        }
        else
        {
            nextLevel = 1;
        }
        if (nextLevel > Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastMaxLevel(mSource.summonBeastId))
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("HasLevelTop"));
            return;
        }
        if (!MonoSingleton<SummonBeastManager>.GetInstance().SummonBeastLevelCanStrengthen((uint)nextLevel))
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CanNotOverDoubleRoleLevel"));
            return;
        }
    }
    /// <summary>
    /// Callback passed to DiamondConsumeMgr.Consume by DiamondClickHandler; other consume types are
    /// ignored.
    /// </summary>
    private void OnConsumeSucc(DiamondConsumeType type, ulong[] param)
    {
        if (type == DiamondConsumeType.DCT_SUMMONBEAST)
        {
            mBuyLevel = 0;
            // Counts this purchase toward the per-VIP limit that DiamondClickHandler compares with
            // dwSummonDiamondUpgradeCount.
            mSource.diamondStrengthTime++;
            ShowEffect();
        }
    }
    public void Initialize(BaseItem[] selectedDataList)
    {
    }

    private void OnhHandleFollowSummon(GameObject go)
    {
        if (mSource != null)
        {
            // Only owned beasts can be sent to follow; for an unowned beast the click does
            // nothing.
            curSummonBeastId = mSource.summonBeastId;
            if (MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(curSummonBeastId))
            {
                RequestSummonBeastChange(curSummonBeastId);
            }
        }
    }

    //召唤妖灵出战请求
    private void RequestSummonBeastChange(uint id)
    {
        // The lock is released first thing in ResponseSummonBeastFollow, whatever the result, so
        // each request is paired with one unlock.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, "SummonbeastEquip");
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_SUMMON_BEAST_EQUIP_REQ);
        if (msg != null)
        {
            CSSummonBeastEquipReq tmp = msg.stBody.stCSSummonBeastEquipReq;
            if (tmp != null)
            {
                tmp.dwSummonBeastID = curSummonBeastId;
            }
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponseSummonBeastFollow, false, null);
        }
    }

    private void ResponseSummonBeastFollow(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        // The reply counts only when the send succeeded, a message came back and its command is
        // the equip response; anything else is logged as a network error.
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMD_SUMMON_BEAST_EQUIP_RES)
        {
            CSSummonBeastEquipRes tmp = msg.stBody.stCSSummonBeastEquipRes;
            if(tmp != null && tmp.iResult == (int)ErrorCode.ERR_SUCCESS)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SummonBeastFollowSucces"));
                followLabel.gameObject.SetActive(true);
                
                // Local state changes and FollowEvent fire only if the beast is known locally; the
                // follow label above is shown either way.
                if (MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(curSummonBeastId) != null)
                {
                    MonoSingleton<SummonBeastManager>.GetInstance().SetCurrentSummonBeast(curSummonBeastId);
                    ssLogger.Log("ResponseSummonBeastChange");
                    if (FollowEvent != null)
                        FollowEvent();
                }
            }
            // 副本中
            else if (tmp != null && tmp.iResult == (int)ErrorCode.ERR_DENY_CHANGE_IN_COPYMAP)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"));
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }
    }

    /// <summary>
    /// With a null source, mSource becomes null and nothing on screen changes. When stopEquipAction
    /// is true, a running follow action is stopped partway through.
    /// </summary>
    public void Refresh(SummonBeast source,bool stopEquipAction = false)
    {
        mSource = source;
        if (source == null)
        {
            return;
        }

        // An owned beast shows the follow button and marks the follow label when it is the current
        // one; an unowned beast hides both.
        if (MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(mSource.summonBeastId))
        {
            //已上阵
            if (mSource.summonBeastId == MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeastId())
            {
                followLabel.gameObject.SetActive(true);
            }
            else
            {
                followLabel.gameObject.SetActive(false);
            }

            if (materialTitle != null)
            {
              
                materialTitle.text = "强化材料";
            }
            followBtn.gameObject.SetActive(true);

        }
        else
        {
            followLabel.gameObject.SetActive(false);
            // Clearing mTargetSummonBeast sends the first skill row down the branch that shows
            // only the source skill.
            mTargetSummonBeast = null;

            if (materialTitle != null)
            {
                materialTitle.text = "召唤材料";
            }
            followBtn.gameObject.SetActive(false);

        }

        // Row 0 always shows the first skill. Every later row is shown, with the whole beast as
        // content, only if summonBeastData has at least one buff with a nonzero wFightProp;
        // otherwise it stays hidden.
        int max = 0;
        if (skillList != null)
        {
            max = skillList.transform.childCount;
            for (int i = 0; i < max; i++)
            {
                UISummonBeastStrengthenInfoSkillItem item = skillList.transform.GetChild(i).GetComponent<UISummonBeastStrengthenInfoSkillItem>();
                if (i == 0)
                {
                    item.gameObject.SetActive(true);
                    if (mTargetSummonBeast != null)
                    {
                        // Shows the source skill next to the target's skill at the same index, so
                        // both SkillLists need an element at index 0.
                        item.RefreshContent(source.SkillList[i], mTargetSummonBeast.SkillList[i], true, mSource);
                    }
                    else
                    {
                        item.RefreshContent(null, source.SkillList[i], true, mSource);
                    }
                }
                else
                {
                    item.gameObject.SetActive(false);
                    int count = 0;
                    if (source.summonBeastData != null)
                    {
                        count = source.summonBeastData.astBuf.Length;
                        for (int j = 0; j < count; j++)
                        {
                            if (source.summonBeastData.astBuf[j] != null && source.summonBeastData.astBuf[j].wFightProp != 0)
                            {
                                item.gameObject.SetActive(true);
                                item.RefreshContent(mSource);
                                break;
                            }
                        }
                    }
                }
            }

            // Lays the rows out again after their active states change, so hidden rows leave no
            // gap.
            skillList.Reposition();
        }

        // A cost is shown only for an owned beast with an upgrade row for Level + 1. For example,
        // at level 9 the row for level 10 is read; with a cost of 500 and 300 money, the label
        // gets the colour for not enough money. An unowned beast, or one with no next row, hides
        // the money display.
        uint costMoney = 0;
        uint currentMoney = (uint)MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
        PkgData.SummonBeastUpgrade upgrade = null;
        if (MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(mSource.summonBeastId))
        {
            upgrade = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastUpgrade(mSource.summonBeastId, mSource.Level + 1);
        }
        if (upgrade == null)
        {
            moneyGameObject.SetActive(false);
        }
        else
        {
            costMoney = upgrade.dwCostMoney;
            costMoneyLabel.text = costMoney.ToString();
            costMoneyLabel.color = UITools.GetMoneyColor(currentMoney >= costMoney);
            // The money display follows the confirm button: it is shown only while that button is
            // active.
            if (confirmBtn.activeSelf)
            {
                moneyGameObject.SetActive(true);    //只显示"强化"按钮onClickConfirm
            }
            else
            {
                moneyGameObject.SetActive(false);
            }
        }
        if (stopEquipAction)
        {
            StopEquipAction();
        }
        #region 增加解锁显示
        // If the beast's unlock condition is not met, the material list and the follow tip are
        // hidden and the unlock tip text is shown in their place. If the beast has no data row,
        // these objects keep their previous state.
        PkgData.SummonBeastData summonData = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastData(source.summonBeastId);
        if (summonData != null)
        {
            //false：需要去解锁 tipLabel
            if (!Singleton<UnlockDataManager>.GetInstance().CheckUnlock((PkgCS.UNLOCK_ID_MACRO)summonData.dwUnlockID))
            {
                materialListGo.SetActive(false); //材料
                tipLabel.SetActive(false);       //上阵提示
                openCondition.SetActive(true);
                string uckTip = Singleton<UnlockDataManager>.GetInstance().GetUnlockTip((PkgCS.UNLOCK_ID_MACRO)summonData.dwUnlockID);
                openDescribe.text = uckTip;
                openDescribe.gameObject.SetActive(true);
            }
            else
            {
                materialListGo.SetActive(true);
                tipLabel.SetActive(true);
                openCondition.SetActive(false);
                openDescribe.gameObject.SetActive(false);
            }
        }
        #endregion
        Refresh();
    }

    #region  ClickHandler
    /// <summary>
    /// Checks run in this order, and the first failure shows its tip and stops: level past the
    /// maximum, level not allowed against the role level, materials, money. The same cases are
    /// reported by the server reply in ResponseSummonBeastStrengthen. For an unowned beast
    /// nextLevel is 1, so the request is a summon.
    /// </summary>
    public void ConfirmClickHandler()
    {
        SummonBeast summonBeast = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(mSource.summonBeastId);
        uint nextLevel;
        if (summonBeast != null)
        {
            nextLevel = summonBeast.Level + 1;
        }
        else
        {
            nextLevel = 1;
        }
        if (nextLevel > Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastMaxLevel(mSource.summonBeastId))
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("HasLevelTop"));
            return;
        }
        if (!MonoSingleton<SummonBeastManager>.GetInstance().SummonBeastLevelCanStrengthen(nextLevel))
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CanNotOverDoubleRoleLevel"));
            return;
        }
        if (!Singleton<SummonBeastDataManager>.GetInstance().CheckSummonBeastMaterialEnough(mSource.summonBeastId, nextLevel))
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("MaterialShortage"));
            return;
        }

        // The cost is read for the target level, the same level used by the material check and by
        // CostItem in Complete.
        uint costMoney = Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastCostMoney(mSource.summonBeastId, nextLevel);

        if (MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney < costMoney)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("MoneyNotEnough"));
            return;
        }

        RequestSummonBeastStrengthen(nextLevel);
    }

    public void StopEquipAction()
    {
        if (ActionManager.Instance.IsActionValid(mEquipAction))
        {
            mEquipAction.Stop();
        }
    }
    #endregion
    /// <summary>
    /// Runs after a successful server reply but before local data changes, so mSource.Level is
    /// still the old level and Level + 1 is the new one. For example, old level 4 gives 5, and 5 %
    /// 5 == 0 plays the full effect; old level 5 gives 6, which shows a tip and completes at once.
    /// A first summon always takes the full effect.
    /// </summary>
    private void ShowEffect()
    {
        if (!MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(mSource.summonBeastId))
        {
            unownLabel.gameObject.SetActive(false);
        }
        if ((mSource.Level + 1) % 5 == 0 || !MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(mSource.summonBeastId))
        {
            // This lock is released by Complete, reached through EffectComplete from the
            // ShowEffectEvent handler.
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);
            if (ShowEffectEvent != null)
            {
                ShowEffectEvent();
            }
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("SUMMONBEAST_LEVELUP_SUCESS"));
            EffectComplete();
        }

    }

    public void EffectComplete()
    {
        Complete();
    }

    /// <summary>
    /// Applies the server-confirmed result to local data. An owned beast gets LevelUp realLevel
    /// times, and the upgrade count is reported to the task trigger; an unowned beast is added at
    /// level realLevel.
    /// </summary>
    private void Complete()
    {
        SummonBeast data = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(mSource.summonBeastId);
       
        uint realLevel = mBuyLevel < 1 ? 1u : mBuyLevel;

        if (data != null)
        {
            for (int i = 0; i < realLevel; i++)
            {
                data.LevelUp();
            }
            Singleton<TaskTrigger>.GetInstance().CheckComplete(TASK_CONDITION_MACRO.TCM_SUMMONBEAST_UPGRADE_TIMES, realLevel, new uint[] { });
            MonoSingleton<SummonBeastManager>.GetInstance().ResetAddProperty();
        }
        else
        {
            data = MonoSingleton<SummonBeastManager>.GetInstance().AddSummonBeast(mSource.summonBeastId, realLevel);
        }
        // Charges materials for the level just reached; for example going from 4 to 5 charges the
        // level 5 materials that ConfirmClickHandler checked for nextLevel 5.
        if (data != null && mBuyLevel == 0)
        {
            Singleton<SummonBeastDataManager>.GetInstance().CostItem(data.summonBeastId, data.Level);
        }
        Refresh(data);

        if (CompleteEvent != null)
        {
            CompleteEvent();
        }
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();

        // Refreshes the hall strengthen control with stopEquipAction true, which stops any follow
        // action still playing.
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.Refresh(data, true);

        Singleton<TipsManager>.GetInstance().TriggerConditionContainer(TipsConditionType.SummonBeastUpLevel);

        // Reset so the next upgrade again counts as one level with materials charged.
        mBuyLevel = 0;
    }

    /// <summary>
    /// Does no checks of its own; callers such as ConfirmClickHandler validate first. level is the
    /// target level, 1 for a first summon.
    /// </summary>
    public void RequestSummonBeastStrengthen(uint level)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT, "SummonBeastStrengthenTips");
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMD_SUMMON_BEAST_MIX_REQ);
        CSSummonBeastMixReq pkg;
        if (msg != null)
        {
            pkg = msg.stBody.stCSSummonBeastMixReq;
            if (pkg != null)
            {
                pkg.dwSummonBeastID = mSource.summonBeastId;
                pkg.dwSummonBeastLevel = level;
                if (level == 1)
                {
                    m_isLevelUp = false;
                }
                else if (level % 5 == 0)  //满足条件5级时：可进阶
                {
                    m_isLevelUp = true;
                }
            }
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponseSummonBeastStrengthen, false, null);
        }
    }

    private void ResponseSummonBeastStrengthen(CSMsgResult result, CSPKG msg)
    {
        // Unlocks before any check, pairing with the lock in RequestSummonBeastStrengthen even
        // when the reply has no body.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();

        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CSCMD_SUMMON_BEAST_MIX_RES)
        {
            CSSummonBeastMixRes tmp = msg.stBody.stCSSummonBeastMixRes;
            if (tmp == null)
            {
                return;
            }
            ssLogger.Log("cmd is " + msg.stHead.dwCmd + ", result is " + tmp.iResult);
            if (tmp.iResult == (int)ErrorCode.ERR_SUCCESS)
            {
                ssLogger.Log("ResponseSummonBeastStrengthen");
                // Ownership is still the state from before the request, because Complete adds the
                // beast only later; so an unowned beast here means a new summon.
                if (MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(mSource.summonBeastId))
                {
                    MonoSingleton<NewbieGuideManager>.GetInstance().CheckSkipCondition(NewbieGuideSkipConditionType.OnSorcererUpLevelComplete);
                }
                else
                { 
                     MonoSingleton<NewbieGuideManager>.GetInstance().CheckSkipCondition(NewbieGuideSkipConditionType.OnGetNewSummonBeast);  //强化之前，并未拥有该妖灵
                }
                // ShowEffect and the methods after it update local level data only after this
                // success reply.
                ShowEffect();
            }
             //妖灵养成未解锁
            else if (tmp.iResult == (int)ErrorCode.ERR_DENY_CHANGE_SUMMON_BEAST)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("BEAST_NOT_OPEN"));
            }
            else if (tmp.iResult == (int)ErrorCode.ERR_SUMMON_BEAST_LEVEL_MAX)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("HasLevelTop"));
            }
            // 返回未解锁
            else if (tmp.iResult == (int)ErrorCode.ERR_DENY_SUMMONBEAT_OPERATE)
            {
                Singleton<UnlockDataManager>.GetInstance().ShowLockMsg(UNLOCK_ID_MACRO.UID_JUMP_SUMMON_BEAST);
            }
            // 副本中
            else if (tmp.iResult == (int)ErrorCode.ERR_DENY_CHANGE_IN_COPYMAP)
            {
                 MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"));
            }
            // 强化超过人物2倍等级
            else if (tmp.iResult == (int)ErrorCode.ERR_SUMMON_BEAST_LEVEL_DOUBLE)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CanNotOverDoubleRoleLevel"));
            }
            else if (NetworkMsgHandler.CheckAccountBlocked(tmp.iResult))
            {
                
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }
    }

    /// <summary>
    /// Buys the missing materials with diamonds instead of requiring them in the backpack. It
    /// starts with the same level checks as ConfirmClickHandler.
    /// </summary>
    public void DiamondClickHandler()
    {

        SummonBeast summonBeast = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(mSource.summonBeastId);
        uint nextLevel;
        if (summonBeast != null)
        {
            nextLevel = summonBeast.Level + 1;
        }
        else
        {
            nextLevel = 1;
        }
        if (nextLevel > Singleton<SummonBeastDataManager>.GetInstance().GetSummonBeastMaxLevel(mSource.summonBeastId))
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("HasLevelTop"));
            return;
        }
        if (!MonoSingleton<SummonBeastManager>.GetInstance().SummonBeastLevelCanStrengthen(nextLevel))
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CanNotOverDoubleRoleLevel"));
            return;
        }

        //不足的物品,必须按置顶的顺序
        ulong[] lackItem = new ulong[8];
        // The materials selected in the hall strengthen control, kept in order with null entries
        // left out, so the first non-null item takes the first pair of slots in lackItem.
        BaseItem[] itemList = Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.mSelectedDataList;

        ListView<BaseItem> itemListView = new ListView<BaseItem>();
        for (int i = 0; itemList != null && itemListView != null && i < itemList.Length; ++i)
        {
            if (itemList[i] != null)
            {
                itemListView.Add(itemList[i]);
            }
        }
        // lackItem holds at most four (item id, shortfall) pairs, so more than four selected
        // materials cannot be encoded.
        if (itemListView != null && itemListView.Count > 4)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips("异常");
            return;
        }

        if (itemListView != null)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (i < itemListView.Count)
                {
                    BaseItem item = itemListView[i];

                    // A pair stays (0, 0) when the backpack holds enough. For example, item A
                    // needing 5 with 2 owned gives (A, 3) in its pair; unused slots up to four
                    // also stay (0, 0).
                    if (MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(item.id) >= item.num)
                    {
                        lackItem[2 * i] = 0u;
                        lackItem[2 * i + 1] = 0u;
                    }
                    else
                    {
                        lackItem[2 * i] = (uint)item.id;
                        lackItem[2 * i + 1] = (uint)(item.num - MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(item.id)); //差额
                    }
                }
                else
                {
                    lackItem[2 * i] = 0u;
                    lackItem[2 * i + 1] = 0u;
                }
            }
        }

        bool isEmpty = true;
        for (int i = 0; i < lackItem.Length; ++i)
        {
            if (lackItem[i] != 0u)
            {
                isEmpty = false;
                break;
            }
        }
        
        // All zeros means nothing is missing, so there is nothing to buy and no request is made.
        if (isEmpty)
        {
         
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("PIECE_FULL"));
            return;
        }
       
        PkgData.VipRight currentVipRight = MonoSingleton<VipMgr>.GetInstance().GetVipRight(MonoSingleton<VipMgr>.GetInstance().GetCurrentVipLevel());
        // The VIP limit is checked only for an owned beast and when a VIP right row exists. Once
        // diamondStrengthTime reaches the limit, a player at or above the top VIP level for this
        // right gets the top-reached tip; anyone else gets the VIP notice.
        if (summonBeast != null && currentVipRight != null)
        {
            if (MonoSingleton<VipMgr>.GetInstance().GetCurrentVipLevel() >= MonoSingleton<VipMgr>.GetInstance().GetVipRightTopVipLevel(VIP_RIGHT_TYPE.VRT_SUMMONBEAST_UPGRADE_COST_DIAMOND)
                && summonBeast.diamondStrengthTime >= currentVipRight.dwSummonDiamondUpgradeCount)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("ReachDiamondTop"));
                return;
            }
            else if (summonBeast.diamondStrengthTime >= currentVipRight.dwSummonDiamondUpgradeCount)
            {
                MonoSingleton<VipMgr>.GetInstance().TryShowVipNotice(0, VIP_RIGHT_TYPE.VRT_SUMMONBEAST_UPGRADE_COST_DIAMOND);
                return;
            }
        }

        // Layout: [0] the beast id, [1..8] the four (id, shortfall) pairs in order, and [9] left
        // at 0.
        ulong[] param = new ulong[10];
        param[0] = mSource.summonBeastId;
        for (int i = 0; i < lackItem.Length; i++)
        {
            param[i + 1] = lackItem[i];
        }
        Singleton<DiamondConsumeMgr>.GetInstance().Consume(DiamondConsumeType.DCT_SUMMONBEAST, OnConsumeSucc, param);
    }

    private void OnStrengthSuccess(DiamondConsumeType type, ulong[] param)
    {
        ssLogger.Log("购买成功");
    }
        
    public void EquipClickHandler()
    {
        // Only an owned beast can be equipped; otherwise a tip is shown and the method stops.
        if (!MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(mSource.summonBeastId))
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CallEudemons"));
            return;
        }

        uint summonBeastId = 0;
        if (MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeastId() == mSource.summonBeastId)
        {
            summonBeastId = 0;
        }
        else
        {
            summonBeastId = mSource.summonBeastId;
        }
    }

    /// <summary>
    /// Plays the follow action only when this beast is not the current one. It stops the common
    /// control's action and any earlier follow action first, so two actions do not drive the same
    /// mesh. For example, id 3 builds "Actions/hallscene/Summon/Summon_Monster3_Follow".
    /// </summary>
    private void ShowEquipEffect()
    {
        if (MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeastId() != mSource.summonBeastId)
        {
            Transform pos = MonoSingleton<UIHallManager>.GetInstance().hallScene.summonBeastPosition;

            if (pos != null)
            {
                Transform sourceObj = pos.FindChild("Mesh");

                if (sourceObj != null)
                {

                    sourceObj.animation.playAutomatically = false;
                    Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.StopAction();
                    string actionPath = "Actions/hallscene/Summon/Summon_Monster" + mSource.summonBeastId + "_Follow";
                    StopEquipAction();
                    // This object is passed as an action target, so the action file can call
                    // onPlayActionBegin and onPlayActionEnd on it.
                    mEquipAction = ActionManager.Instance.PlayAction(actionPath, true, false, new GameObject[] { sourceObj.gameObject, Camera.main.gameObject, this.gameObject });
                }
            }
            // Completion runs right after the action starts and does not wait for it to finish.
            EquipffectComplete();
        }
        else
        {
            EquipffectComplete();
        }
    }

    //在action文件中触发
    public void onPlayActionBegin()
    {
        ssLogger.Log("onPlayActionBegin run");
    }
    //在action文件中触发
    public void onPlayActionEnd()
    {
        ssLogger.Log("onPlayActionEnd run");
        // Runs when the follow action ends and redraws the hall model for the beast this panel
        // holds at that moment.
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.RefreshModel(mSource);
    }
    //onPlayActionXXX  系列是AGE.Action.cs的用户代码入口
    public void EquipffectComplete()
    {
        EquipComplete();
    }

    private void EquipComplete()
    {
        SummonBeast summonBeast = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(mSource.summonBeastId);
        // Passes false so the follow action just started in ShowEquipEffect keeps playing while
        // the hall control refreshes.
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.Refresh(summonBeast, false);

        //更换出战妖灵 触发新手引导
        MonoSingleton<NewbieGuideManager>.GetInstance().CheckSkipCondition(NewbieGuideSkipConditionType.OnSorcererInLeaning);
    }
}
