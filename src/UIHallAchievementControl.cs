/*
 * Builds the hall achievement list and handles reward claims. RefreshContent returns every pooled
 * row, then filters and sorts the AchievementManager tasks and creates one row per visible
 * achievement, wiring its GetReward event to HandleGetAchievementReward. A claim locks the screen
 * and sends a request. ResponseReward unlocks it and, on success, keeps the server rewards in
 * mTaskReward for GetAchievementComplete. That method grants configured and server rewards
 * locally, shows them, tells AchievementManager of the claim and rebuilds the list. Manager sync
 * events and repeated initialization also rebuild the list.
 */
using UnityEngine;

public class UIHallAchievementControl : UIBaseControl
{
	public Transform achievementList;
	private string achievementItemPrefabPath = "UIPrefabs/Achievement/UIHallAchievementInfoItem";
	/// <summary>
	/// Pool id returned when the row prefab is registered in OnInitialize; every GetPrefabInstance
	/// call needs it.
	/// </summary>
	private int mPrefabID;
    private UIGridExtended mAchievementGrid;
	private UIScrollView mAchievementScrollView;
	
	

	
	/// <summary>
	/// Server rewards from the last successful claim response. ResponseReward sets this field,
	/// GetAchievementComplete reads it once and then sets it back to null.
	/// </summary>
	private PkgCS.TaskReward[] mTaskReward;
	
	protected override void OnPreInitialize()
	{
	}
	
	protected override void OnInitialize()
	{
		// Registers the row prefab with the pool and caches the grid and scroll view from
		// achievementList. It then subscribes so a finished grid layout resets the scroll position
		// and a manager sync rebuilds the list.
		mPrefabID = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(achievementItemPrefabPath, 1);
		mAchievementGrid = achievementList.GetComponent<UIGridExtended>();
		mAchievementScrollView = achievementList.GetComponent<UIScrollView>();
		mAchievementGrid.CompleteEvent += AchievementGridRepositionHandler;
        Assets.Scripts.Common.MonoSingleton<AchievementManager>.GetInstance().SyncCompleteEvent += AchievementManagerSyncHandler;
		achievementList.GetComponent<UIPanel>().EnableScrollStrategy();
	}
	
	protected override void OnIntializeRepeat()
	{
		Refresh();
	}


    private void AchievementManagerSyncHandler()
    {
        ssLogger.Log("过期自动刷新面板");
       Refresh();
    }

	private void AchievementGridRepositionHandler()
	{
		// Returns the scroll view to its start position once the grid has laid out the rows.
		mAchievementScrollView.ResetPosition();
	}
	
	/// <summary>
	/// Public entry point used by the sync handler, repeated initialization and a completed claim;
	/// it only forwards to RefreshContent.
	/// </summary>
	public void Refresh()
	{
		RefreshContent();
	}
	
	public void RefreshContent()
	{
		// Always takes child 0, so the loop ends only if FreePrefab takes that child out of
		// achievementList. Unsubscribing first stops a pooled row from calling the handler twice
		// when it is subscribed again below.
		while (achievementList.childCount != 0)
		{
			UIHallAchievementInfoItem hallAchievementInfoItem = achievementList.GetChild(0).GetComponent<UIHallAchievementInfoItem>();
			if (null != hallAchievementInfoItem)
			{
				hallAchievementInfoItem.GetReward -= HandleGetAchievementReward;
			}
			Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(achievementList.GetChild(0).gameObject);
		}

        // On a null list the old rows are already gone, so the panel stays empty and the grid is
        // not repositioned.
        ListView<BaseTaskItem> list = Assets.Scripts.Common.MonoSingleton<AchievementManager>.GetInstance().GetBaseTaskList();
        if (list == null)
        {
            return;
        }

        int count = list.Count;   
		// Sorting in place neither adds nor removes entries, so count stays valid.
		Sort(list);

		for (int i = 0; i< count; ++i)
		{
			// Entries that are not an AchievementItem, or that are in the Completed state, are
			// left out.
			AchievementItem achievement = list[i] as AchievementItem;

            if (achievement == null)
            {
                continue;
            }

            if (BaseTaskItem.State.Completed == achievement.state)
            {
                continue;
            }

            // With a prerequisite id, the row is hidden while that prerequisite exists and is not
            // Completed. An id the manager cannot resolve does not hide the row.
            if (achievement.preID != 0)
            {
                BaseTaskItem preAchievement = Assets.Scripts.Common.MonoSingleton<AchievementManager>.GetInstance().GetBaseTaskItem(achievement.preID);
                if (preAchievement != null)
                {
                    if (preAchievement.state != BaseTaskItem.State.Completed)
                    {
                        continue;
                    }
                }
            }
            

			// Level and phase triggers hide the row when data is missing or the leader is below
			// ACParam[0]; for example, ACParam[0] 10 with level 9 skips it. The continue inside
			// the switch moves on to the next loop iteration. Other trigger types add no gate.
			switch (achievement.triggerCondition)
			{
			case  PkgCS.UNLOCK_TYPE_MACRO.UE_UNLOCK_LEVEL:
                if (achievement.data == null || Assets.Scripts.Common.MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Level < achievement.data.ACParam[0])
                {
                    continue;
                }
				break;
			case  PkgCS.UNLOCK_TYPE_MACRO.UE_UNLOCK_PHASE:
                if (achievement.data == null || Assets.Scripts.Common.MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Phase < achievement.data.ACParam[0])
                {
                    continue;
                }
				break;

			}
			
			// Takes a row instance from the pool and places it under achievementList.
			UIHallAchievementInfoItem hallAchievementInfoItem = Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, achievementList
		                                                                        , true).GetComponent<UIHallAchievementInfoItem>();
			if (null != hallAchievementInfoItem)
			{
				hallAchievementInfoItem.Refresh(achievement);
				hallAchievementInfoItem.GetReward += HandleGetAchievementReward;
			}
		}
		// Lays out the rebuilt rows; resetting the scroll view is left to the grid's CompleteEvent
		// handler.
		mAchievementGrid.Reposition();
	}

	/// <summary>
	/// Rows in the Reward state come first. Two Reward rows are ordered by completeTime, later
	/// first; every other pair is ordered by ascending id. Example: a Reward row with time 200
	/// precedes one with time 100, and Incomplete rows with ids 3 and 5 keep 3 first. Two Reward
	/// rows with equal times fall through to the id order.
	/// </summary>
	private void Sort(ListView<BaseTaskItem> list)
	{
		list.Sort(
			delegate(BaseTaskItem a, BaseTaskItem b) {
				if (BaseTaskItem.State.Reward == a.state && BaseTaskItem.State.Reward != b.state)
                {
					return -1;
				}
				
				if (BaseTaskItem.State.Reward == b.state && BaseTaskItem.State.Reward != a.state)
                {
					return 1;
				}
				
				if ((BaseTaskItem.State.Reward == b.state) && a.state == BaseTaskItem.State.Reward)
                {
                    // Both entries are cast to AchievementItem here, so Reward entries are
                    // expected to be of that type.
                    if ((a as AchievementItem).completeTime > (b as AchievementItem).completeTime)
                    {
                        return -1;
                    }
                    else if ((a as AchievementItem).completeTime < (b as AchievementItem).completeTime)
                    {
				     return 1;
                    }
				}

                 if (a.id < b.id)
                 {
                      return -1;
                 }
                 else if (a.id > b.id)
                 {
                      return 1;
                 }
                 return 0;
			});
	}
	
	/// <summary>
	/// A null item, from a row clicked before it was refreshed, only shows the AchievementNoSelect
	/// tip and sends nothing.
	/// </summary>
	private void HandleGetAchievementReward(GameObject go, AchievementItem item)
	{
		ssLogger.Log("HandleGetAchievementReward run , GameObject:" + go.name);
		if (null == item)
		{
			Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementNoSelect"));
			return;
		}		
		// The transparent lock blocks further input until ResponseReward unlocks it.
		Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);
		
		PkgCS.CSPKG msg = ssProtocolUtility.BuildCSPKG((PkgCS.CSCMDID)PkgCS.CSCMDID.CMD_CS_GET_ACHIEVEMENT_AWARD_REQ);
		
		if (null != msg)
		{
			PkgCS.CSGetAchievementAwardReq req = msg.stBody.stCSGetAchievementAwardReq;
			if (null != req)
			{
                // The id is narrowed to ushort, so ids must fit in 0..65535 to reach the server
                // unchanged.
                req.wAchievementID = (ushort)item.id;
				Assets.Scripts.Common.MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, this.ResponseReward, false);
			}
		}
	}

	private void ResponseReward(CSMsgResult result, PkgCS.CSPKG msg)
	{
		// Unlocks before any check so that every response, success or failure, frees the screen.
		Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
		// Only a successful send whose reply carries command 981 is parsed; anything else is
		// logged as a network error.
		if (CSMsgResult.Success == result && msg != null && msg.stHead.dwCmd == 981u)
		{
			PkgCS.CSGetAchievementAwardRes rev = msg.stBody.stCSGetAchievementAwardRes;
			if (null != rev)
			{

				ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, rev.iResult));
				
				// The rewards are stored before GetAchievementComplete, which reads them. The id
				// used is the one from the reply, not the one sent.
				if (rev.iResult == ssResultCode.RESULT_SUCCESS)
				{
					mTaskReward = rev.astReward;
					GetAchievementComplete(rev.wAchievementID);
				}
                else if (rev.iResult == 10900)
                {
                    // Result code 10900 shows the DungeonDeny tip, and every other failure code
                    // shows AchievementGetFail.
                    Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"));
                }
                else
				{
					Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetFail"));
				}
			}
			else
			{
				Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetFail"));
			}
		}
		else
		{
			ssLogger.LogError(string.Format("Network error, code:{0}", result));
			Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetFail"));
		}
	}
	
	/// <summary>
	/// Grants and shows the rewards of a confirmed claim. Configured awards come from
	/// AchievementDataManager by id. If none are found, it logs and returns without showing
	/// anything or refreshing.
	/// </summary>
	private void GetAchievementComplete(ulong achievementID)
	{
        PkgData.AchievmentAwardItem[] awardItems = Assets.Scripts.Common.Singleton<AchievementDataManager>.GetInstance().GetAward(achievementID);
		if (null == awardItems)
		{
			ssLogger.LogError("没有找到ID为" + achievementID + "的成就");
			return;
		}
		
		int count = awardItems.Length;
		ListView<BaseGoods> goodList = new ListView<BaseGoods>();
		ListView<BaseGoods> Petlist = new ListView<BaseGoods>();
		
		for (int i = 0; i < count; ++i)
		{
			PkgData.AchievmentAwardItem awardItem = awardItems[i];
			// Gold, diamond and strength awards are only listed for display here. Item, avatar and
			// experience awards are also applied to the local managers. Abrasion and skill-score
			// awards are ignored.
			if (awardItem.dwType != (int)PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_INVALID)
			{
				switch ((PkgData.DungeonAwardType)awardItem.dwType)
				{
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_GOLD:
					goodList.Add(new MoneyGoods((uint)awardItem.dwNum));
					break;
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_DIAMOND:
					goodList.Add(new DiamondGoods((uint)awardItem.dwNum));
					break;
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_STREANGTH:
					goodList.Add(new HeartGoods((uint)awardItem.dwNum));
					break;
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_ABRASION:
					break;
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_SKILLSCORE:
					break;
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_ITEM:
					{
						BaseItem item = new BaseItem((uint)awardItem.dwID, (uint)awardItem.dwNum);
						Assets.Scripts.Common.MonoSingleton<BackpackManager>.GetInstance().AddGoods(item);
						goodList.Add(item);
					}
					break;
                case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_AVATAR:
                    {
                        AvatarItem herosolt = BaseGoodsUtil.CreateAvatarItem((uint) awardItem.dwID, (PkgCS.AvatarPartType) awardItem.dwParam);
				        if (null != herosolt)
				        {
                            // An avatar is granted and shown only when its data exists and it is
                            // not already owned, so a duplicate avatar award yields nothing.
                            if (herosolt.data != null && herosolt.data.own == false)
                            {
				                 Assets.Scripts.Common.MonoSingleton<BackpackManager>.GetInstance().AddGoods(herosolt);
				                 goodList.Add(herosolt);
                            }
				        }
                    }
					break;
                case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_EXP:
                    Assets.Scripts.Common.MonoSingleton<CharacterManager>.GetInstance().AddExp(Assets.Scripts.Common.MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter, awardItem.dwNum);
                    goodList.Add(new ExpGoods((uint)awardItem.dwNum));
                    break;
				}
			}
		}
		
		// Server pet rewards are added to the character list and shown through Petlist. Equipment
		// rewards are added to the backpack and shown through goodList. Other goods types are
		// ignored.
		if (null != mTaskReward)
		{
			count = mTaskReward.Length;
			for (int i = 0; i < count; ++i)
			{
				PkgCS.TaskReward taskReward = mTaskReward[i];
				
				if (null != taskReward && taskReward.wType != (uint)PkgCS.GoodsType.INVALID)
				{
					switch ((PkgCS.GoodsType)taskReward.wType)
					{
					case PkgCS.GoodsType.GOODS_TYPE_PET:
						{
							Assets.Scripts.Common.MonoSingleton<CharacterManager>.GetInstance().AddCharacter(taskReward.stInfo.stPetData);
							// The pet is looked up again by wResID after being added and is shown
							// only if that lookup finds it.
							Character pet = Assets.Scripts.Common.MonoSingleton<CharacterManager>.GetInstance().GetCharacterByID(taskReward.stInfo.stPetData.wResID);
							if (null != pet)
							{
								Petlist.Add(pet);
							}
						}
						break;
					case PkgCS.GoodsType.GOODS_TYPE_EQUIP:
						{
							Equipment eq = Assets.Scripts.Common.MonoSingleton<BackpackManager>.GetInstance().AddEquipment(taskReward.stInfo.stEquip);
							if (null != eq)
							{
								goodList.Add(eq);
							}
						}
						break;
					}
				}
			}
			
			// Cleared so a later claim cannot show these rewards again.
			mTaskReward = null;
		}
		
		UIBaseControl control = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().awardShowControl;
		// goodList and Petlist are handed to the award show panel as two separate lists.
		control.CustomMethod((int)UIAwardShowControl.Method.SHOW_GOODS, goodList, Petlist);

        //领取成功后执行
        Assets.Scripts.Common.MonoSingleton<AchievementManager>.GetInstance().Reward(achievementID);
        // The rebuild runs after AchievementManager has been told of the claim, so the list
        // reflects the manager's updated state.
        Refresh();

		// Checks whether the newbie guide's GrowthGetAward skip condition now holds.
		Assets.Scripts.Common.MonoSingleton<NewbieGuideManager>.GetInstance().CheckSkipCondition(NewbieGuideSkipConditionType.GrowthGetAward);
	}
	
	/// <summary>
	/// Shows one bubble tip per configured award: a localized prefix plus the amount, or the name
	/// of the created item, avatar, equipment or pet. A type of 0 or an unlisted type shows
	/// nothing.
	/// </summary>
	private void AddAwardTip(PkgData.AchievmentAwardItem[] awardItems)
	{
		if (null == awardItems)
		{
			return;
		}
		
		int length = awardItems.Length;
		for (int i = 0; i < length; ++i)
		{
			PkgData.AchievmentAwardItem awardItem = awardItems[i];
			if (awardItem.dwType != 0)
			{
				switch ((PkgData.DungeonAwardType)awardItem.dwType)
				{
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_GOLD:
					Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetGold") + awardItem.dwNum);
					break;
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_DIAMOND:
					Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetDiamond") + awardItem.dwNum);
					break;
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_STREANGTH:
					Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetStrength") + awardItem.dwNum);
					break;
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_ITEM:
					{
						BaseItem item = new BaseItem((uint)awardItem.dwID);
						if (null == item)
						{
							break;
						}
						Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetProps") + item.name + "x" + awardItem.dwNum);
					}
					break;
                case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_AVATAR:
					{
                        AvatarItem herosolt = BaseGoodsUtil.CreateAvatarItem((uint)awardItem.dwID, (PkgCS.AvatarPartType)awardItem.dwParam);
						if (null == herosolt)
						{
							break;
						}
						Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetHyun") + herosolt.name);
					}
					break;
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_EQUIPMENT:
					{
						Equipment quipment = new Equipment((uint)awardItem.dwID);
						if (null == quipment)
						{
							break;
						}
						Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetEquipment") + quipment.name);
					}
					break;
				case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_PET:
					{
						Character pet = new Character((uint)awardItem.dwID);
						if (null == pet)
						{
							break;
						}
						Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetCompanion") + pet.name);
					}
					break;
                case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_EXP:
                    Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("AchievementGetExperience") + awardItem.dwNum);
                    break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the award button of the first row in display order whose button is active, or null
	/// when no row has one.
	/// </summary>
	public GameObject GetNewbieGuideRewardutton()
	{
		int count = achievementList.childCount;
		for (int i = 0; i < count; ++i)
		{
			UIHallAchievementInfoItem item = achievementList.GetChild(i).GetComponent<UIHallAchievementInfoItem>();
			if (null != item && null != item.awardButton && item.awardButton.activeSelf)
			{
				return item.awardButton;
			}
		}
		
		return null;
	}
}
