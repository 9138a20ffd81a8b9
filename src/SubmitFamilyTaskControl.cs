/*
 * Lists family task items the player can put on and sends the chosen one to the family manager. On
 * each open, OnIntializeRepeat hides the confirm panel, clears the selection and rebuilds the
 * list; later rebuilds come from the refreshTaskPutOn event, and only while the control is
 * enabled. SetShowItem builds row data from the backpack's equipment and the current family list,
 * SyncSubmitTask turns that data into pooled list items, and clicks on those items drive the
 * shared confirm panel. The help-gong label follows the FamilyHelpGongChangeHandler event until
 * OnDispose removes both subscriptions.
 */
using Assets.Scripts.Common;
using System;
using UnityEngine;

public class SubmitFamilyTaskControl : UIBaseControl
{
	public GameObject closeButton;
	public Transform listTransform;
	public UILabel helpGongLabel;
	public GameObject content;
	private String mListItemPrefabPath = "UIPrefabs/Family/FamilyShopListItem";
	/// <summary>
	/// Pool id for the row prefab. It stays -1 until OnInitialize registers the prefab, so rows can
	/// only be built after that.
	/// </summary>
	private int mListItemPrefabID = -1;
	private ListView<FamilyShopItem> showItem = new ListView<FamilyShopItem>();
	/// <summary>
	/// Row whose confirm panel is open, or null when nothing is picked. ConfirmPutOnHandler reads
	/// its data, so it must be set while the panel is shown.
	/// </summary>
	private UIFamilyShopListItem mSelectedItem;
	private UIScrollView mScrollView;
	public UIFamilyShopConfirmPanel confirmPanel;
	protected override void OnPreInitialize()
	{
		content.SetActive(false);
	}
	protected override void OnInitialize()
	{
		UIEventListener.Get(closeButton).onClick = CloseClickHandler;
		mListItemPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mListItemPrefabPath, 1u);
		Singleton<FamilyShopManager>.GetInstance().FamilyHelpGongChangeHandler += HelpGongChangeHandler;
		Singleton<FamilyManager>.GetInstance().refreshTaskPutOn += Sync;
		this.confirmPanel.Initialize(FamilypanelType.PutOnTaskPanel);
		this.confirmPanel.ConfirmEvent += this.ConfirmPutOnHandler;
		this.confirmPanel.CancelEvent += this.CancelPutOnHandler;
		mScrollView = this.listTransform.GetComponent<UIScrollView>();
		this.listTransform.GetComponent<UIGridExtended>().CompleteEvent += GridRepositionComplete;
        // The label starts at the leader's contribute value and is left unchanged if the leader is
        // not found among the family members. OnIntializeRepeat later overwrites it with the
        // help-gong count.
        if (Singleton<FamilyManager>.GetInstance().GetFamilyMemberInfo(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code) != null)
        {
            this.helpGongLabel.text = Singleton<FamilyManager>.GetInstance().GetFamilyMemberInfo(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code).contribute.ToString();
        }
	}
	private void CloseClickHandler(GameObject go)
	{
		MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl.controlEnabled = true;
		// The flag chooses which reset the NPC task control runs, so it is cleared only after that
		// choice is made.
		if (Singleton<FamilyManager>.GetInstance().isSubmitTask)
		{
			((UIFamilyNPCTaskControl)MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl).ResetShow();
		}
		else
		{
			((UIFamilyNPCTaskControl)MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl).SubmitResetShow();
		}
		Singleton<FamilyManager>.GetInstance().isSubmitTask = false;
		MonoSingleton<UIResourcesPool>.GetInstance().ClearAllTexture(false);
		MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.SubmitTaskPanel);
	}
	protected override void OnIntializeRepeat()
	{
		confirmPanel.gameObject.SetActive(false);
		if (!content.activeSelf)
		{
			content.SetActive(true);
		}
		mSelectedItem = null;
		helpGongLabel.text = Singleton<FamilyShopManager>.GetInstance().GetHelpGongNum().ToString();
		this.SyncSubmitTask();
	}
	private void Sync()
	{
		if (controlEnabled)
		{
			SyncSubmitTask();
		}
	}
	private void SyncSubmitTask()
	{
		if (!content.activeSelf)
		{
			content.SetActive(true);
		}
		listTransform.GetComponent<UIGridExtended>().verticalGap = 150f;
		// Each pass frees the first child. The loop ends only because freeing a row takes it off
		// listTransform.
		while (listTransform.childCount != 0)
		{
			MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(listTransform.GetChild(0).gameObject);
		}
		showItem.Clear();
		SetShowItem();
		int count = showItem.Count;
		int index = 0;
		while (index < count)
		{
			UIFamilyShopListItem listItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mListItemPrefabID, listTransform, true, true, true, true).GetComponent<UIFamilyShopListItem>();
			UIEventListener.Get(listItem.gameObject).onClick = ItemClickHandler;
			listItem.GetComponent<UIDragScrollView>().scrollView = mScrollView;
			listItem.selected = false;
			listItem.RefreshContent(showItem[index]);
			index++;
		}
		listTransform.GetComponent<UIGridExtended>().Reposition();
	}
	/// <summary>
	/// Builds the rows in two passes. First, each backpack equipment whose id matches a family list
	/// entry with a dwExchangLowLimit of 0 or 1 gives a row carrying that equipment's code and
	/// count. Then each list entry that still has no row gets a row with code 0 and count 0.
	/// Example: the list holds ids A and B and the backpack holds two A equipments, giving rows A,
	/// A, then B with count 0.
	/// </summary>
	private void SetShowItem()
	{
		ListView<BaseGoods> equipments = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsByType(BaseGoods.GoodsType.EQUIPMENT);
		int i = 0;
		while (i < equipments.Count)
		{
			int j = 0;
			while (j < Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList().Count)
			{
				if (equipments[i].id == Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[j].dwItemID && (Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[j].dwExchangLowLimit == 1u || Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[j].dwExchangLowLimit == 0u))
				{
					BaseShopGoods baseShopGoods = BaseGoodsUtil.CreateBaseItem(equipments[i].id, equipments[i].num);
					if (baseShopGoods != null)
					{
						FamilyShopItem item = new FamilyShopItem(((Equipment)equipments[i]).code, baseShopGoods, Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[j].dwHelpGong, Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[j].dwFamilyMoney);
						this.showItem.Add(item);
					}
				}
				j++;
			}
			i++;
		}
		int k = 0;
		while (k < Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList().Count)
		{
			bool hasRow = false;
			int l = 0;
			while (l < this.showItem.Count)
			{
				if (this.showItem[l].baseShopGoods.id == Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[k].dwItemID)
				{
					hasRow = true;
					break;
				}
				l++;
			}
			if (!hasRow)
			{
				BaseShopGoods baseShopGoods = BaseGoodsUtil.CreateBaseItem(Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[k].dwItemID, 0u);
				if (baseShopGoods != null)
				{
					FamilyShopItem item = new FamilyShopItem(0uL, baseShopGoods, Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[k].dwHelpGong, Singleton<FamilyManager>.GetInstance().GetCurFamilyMaintenList()[k].dwFamilyMoney);
					this.showItem.Add(item);
				}
			}
			k++;
		}
	}
	/// <summary>
	/// Runs after the grid repositions, so the scroll view is reset against the new row layout.
	/// </summary>
	private void GridRepositionComplete()
	{
		mScrollView.ResetPosition(false);
	}
	/// <summary>
	/// Rows whose data is marked isSell ignore clicks. Clicking the selected row again closes the
	/// confirm panel if it is open, or reopens it if it is closed. Clicking any other row makes it
	/// the selection and opens the panel.
	/// </summary>
	private void ItemClickHandler(GameObject go)
	{
		UIFamilyShopListItem listItem = go.GetComponent<UIFamilyShopListItem>();
		if (!listItem.data.isSell)
		{
			if (listItem == mSelectedItem)
			{
				if (!confirmPanel.gameObject.activeSelf)
				{
					if (null != mSelectedItem)
					{
						mSelectedItem.selected = false;
					}
					mSelectedItem = listItem;
					listItem.selected = true;
					this.confirmPanel.RefreshContent(listItem.data);
					confirmPanel.gameObject.SetActive(true);
				}
				else
				{
					CancelPutOnHandler();
				}
			}
			else
			{
				if (null != mSelectedItem)
				{
					mSelectedItem.selected = false;
				}
				mSelectedItem = listItem;
				listItem.selected = true;
				this.confirmPanel.RefreshContent(listItem.data);
				confirmPanel.gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// The item id comes from the selected row and the count is read from the confirm panel. Both
	/// are stored on the family manager before the exchange request is sent.
	/// </summary>
	private void ConfirmPutOnHandler(uint buyNum)
	{
		uint id = mSelectedItem.data.baseShopGoods.id;
		uint curNum = confirmPanel.GetCurNum();
		Singleton<FamilyManager>.GetInstance().putOnItemID = id;
		Singleton<FamilyManager>.GetInstance().putOnItemNum = curNum;
		Singleton<FamilyManager>.GetInstance().RequestTaskObjExchange(id, curNum);
		confirmPanel.gameObject.SetActive(false);
	}
	private void CancelPutOnHandler()
	{
		if (null != mSelectedItem)
		{
			mSelectedItem.selected = false;
			mSelectedItem = null;
		}
		this.confirmPanel.gameObject.SetActive(false);
	}
	protected override void OnDispose()
	{
		Singleton<FamilyShopManager>.GetInstance().FamilyHelpGongChangeHandler -= HelpGongChangeHandler;
		Singleton<FamilyManager>.GetInstance().refreshTaskPutOn -= Sync;
	}
	/// <summary>
	/// Shows the help-gong count from FamilyShopManager, the same source OnIntializeRepeat uses.
	/// </summary>
	private void HelpGongChangeHandler()
	{
		if (this.helpGongLabel != null)
		{
			this.helpGongLabel.text = Singleton<FamilyShopManager>.GetInstance().GetHelpGongNum().ToString();
		}
	}
}
