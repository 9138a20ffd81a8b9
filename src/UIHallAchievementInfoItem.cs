/*
 * Displays one achievement row and forwards clicks on its award button. Refresh fills the labels,
 * progress bar and state objects from an AchievementItem. It also turns the configured awards into
 * goods and places them into the fixed child slots under awardList. The click handler bound in
 * Awake raises GetReward with the last refreshed item.
 */
using UnityEngine;

public class UIHallAchievementInfoItem : MonoBehaviour
{
	public delegate void AchievementGetReward(GameObject go, AchievementItem item);
	public event AchievementGetReward GetReward;
	
	public UILabel titleLabel;
	public UILabel detailLabel;
	public UILabel progressLabel;

	public UIProgressClipSprite progressBar;

	public GameObject completeState;
	public GameObject uncompleteState;
	public GameObject awardButton;
	
	public Transform awardList;

    /// <summary>
    /// Null until a Refresh with data succeeds. A click before that sends null, which the list
    /// answers with a selection tip.
    /// </summary>
    public AchievementItem _item { get; private set; }
	
	void Awake()
	{
		// Assignment replaces any earlier onClick on the button rather than adding to it.
		UIEventListener.Get(awardButton).onClick = GetButtonClickHandler;
	}
	
	private void GetButtonClickHandler(GameObject go)
	{
		if (null != GetReward)
		{
			GetReward(go, _item);
		}
	}
	
	public void Refresh(AchievementItem item)
	{
		// Returning here leaves the previous item's display and _item unchanged.
		if (null == item || null == item.data)
		{
			return;
		}

		_item = item;

		titleLabel.text = item.title;
		detailLabel.text = item.detail;
		
		progressLabel.text = item.currentValue.ToString() + "/" + item.totalValue.ToString();
		// Float division: 3 of 10 gives 0.3, while a total of 0 gives an infinite or NaN fill.
		progressBar.fillAmount = (float)item.currentValue / (float)(item.totalValue);
		// States other than Incomplete and Reward leave both state objects as the previous item
		// set them.
		switch (item.state)
		{
		case BaseTaskItem.State.Incomplete:
			uncompleteState.SetActive(true);
			completeState.SetActive(false);
			break;
		case BaseTaskItem.State.Reward:
			completeState.SetActive(true);
			uncompleteState.SetActive(false);
			break;
		default:
			break;
		}
		
		
		int length = item.data.astAward.Length;
		ListView<BaseGoods> goods = new ListView<BaseGoods>();
		for (int i = 0; i < length; ++i)
		{
			PkgData.AchievmentAwardItem awardItem = item.data.astAward[i];
			if (null == awardItem)
			{
				continue;
			}
			BaseGoods tempGoods = null;
			// Award types not listed leave tempGoods null and are skipped, so goods can be shorter
			// than astAward.
			switch ((PkgData.DungeonAwardType)awardItem.dwType)
			{
			case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_GOLD:
				tempGoods = new MoneyGoods((uint)awardItem.dwNum);
				break;
			case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_DIAMOND:
				tempGoods = new DiamondGoods((uint)awardItem.dwNum);
				break;
			case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_STREANGTH:
				tempGoods = new HeartGoods((uint)awardItem.dwNum);
				break;
			case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_ITEM:
				tempGoods = new BaseItem((uint)awardItem.dwID, (uint)awardItem.dwNum);
				break;
            case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_AVATAR:
				tempGoods = BaseGoodsUtil.CreateAvatarItem((uint)awardItem.dwID, (PkgCS.AvatarPartType)awardItem.dwParam);
				break;
			case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_EQUIPMENT:
				tempGoods = new Equipment((uint)awardItem.dwID);
				break;
			case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_PET:
				tempGoods = Assets.Scripts.Common.MonoSingleton<CharacterManager>.GetInstance().CreateCharacter((uint)awardItem.dwID);
				break;
            case PkgData.DungeonAwardType.ACHIEVMENT_AWARD_TYPE_EXP:
                tempGoods = new ExpGoods((uint)awardItem.dwNum);
                break;
			}
			if (null != tempGoods)
			{
				goods.Add(tempGoods);
			}
		}
		
		// Slots are filled in order. With 3 slots and 2 goods, the third slot is cleared and
		// hidden; goods beyond the slot count are not shown.
		length = awardList.childCount;
		for (int i = 0; i < length; ++i)
		{
			GameObject awardItemBox = awardList.GetChild(i).gameObject;
			if (null == awardItemBox)
			{
				continue;
			}
			if (i < goods.Count)
			{
				awardItemBox.GetComponent<UIHallAchievementAwardItem>().Refresh(goods[i]);
				awardItemBox.SetActive(true);
			}
			else
			{
				awardItemBox.GetComponent<UIHallAchievementAwardItem>().Refresh(null);
				awardItemBox.SetActive(false);
			}
		}
		// Repositions the grid because the loop above may have activated or hidden slots.
		awardList.GetComponent<UIGridExtended>().Reposition();
	}
}
