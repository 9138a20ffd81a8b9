/*
 * Confirmation popup that lists what decomposing an equipment yields. RefreshContent clears the
 * previous rows, adds a money row when base plus strengthen money is positive, then one row for
 * each item or equipment entry in the equipment's decompose table. Rows are pooled prefab
 * instances tracked in decomposeAwardIList and returned to the pool on the next refresh. The
 * decompose and cancel buttons raise events; the decompose event carries the stored bag item.
 * OnInitialize must run first, since it registers the prefab and creates the row list.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

public class UISmithyDecomposeConfirmPanel : UIBasePanel
{
	public delegate void SmithyDecomposCancelDelegate();

	public delegate void SmithyDecomposeConfirmDelegate(UISmithyDecomposeBagItem item);

	public UILabel nameLabel;

	public UIGridExtended awardItemGrid;

	public GameObject decomposeButton;

	public GameObject cancelButton;

	private UISmithyDecomposeBagItem decomposeItem;

	private ListView<UISmithyDecomposeAwardItem> decomposeAwardIList;

	/// <summary>
	/// Instances of this prefab are only tracked as rows when they carry a
	/// UISmithyDecomposeAwardItem.
	/// </summary>
	private string mItemPrefabPath = "UIPrefabs/ChooseRole/UIChooseRoleCustomListBigItem";

	/// <summary>
	/// Stays -1 until OnInitialize registers the prefab with the pool.
	/// </summary>
	private int mPrefabID = -1;

	public event SmithyDecomposCancelDelegate CancelEvent;

	public event SmithyDecomposeConfirmDelegate DecomposeEvent;

	protected override void OnInitialize()
	{
		mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath);
		decomposeAwardIList = new ListView<UISmithyDecomposeAwardItem>();
		UIEventListener.Get(decomposeButton).onClick = DecomposeClickHandler;
		UIEventListener.Get(cancelButton).onClick = CancelClickHandler;
	}

	public void RefreshContent(UISmithyDecomposeBagItem bagItem)
	{
		decomposeItem = bagItem;
		// Clearing first keeps repeated refreshes from stacking rows.
		ClearAwardItem();
		Equipment equipment = bagItem.equipment;
		if (equipment != null && equipment.data != null)
		{
			nameLabel.text = equipment.name;
			int decomposeCount = equipment.data.astDecompose.Length;
			// Same money formula as UISmithyDecomposeControl.Refresh: for example, base 100 plus a
			// strengthen total of 250 shows 350.
			int money = (int)(equipment.data.iDcomposeBaseMoney + Singleton<EquipmentStrengthenDataManager>.GetInstance().GetStrengthenTotalMoney(equipment.strengthenLv, equipment.quality));
			if (money > 0)
			{
				AddAwardItem(money);
			}
			for (int i = 0; i < decomposeCount; i++)
			{
				EquipDecomposeGet equipDecomposeGet = equipment.data.astDecompose[i];
				if (equipDecomposeGet == null)
				{
					continue;
				}
				BaseGoods baseGoods = null;
				// Only item and equipment entries make rows; other types are skipped.
				switch ((GoodsType)equipDecomposeGet.dwType)
				{
				case GoodsType.GOODS_TYPE_ITEM:
					baseGoods = new BaseItem(equipDecomposeGet.dwID, equipDecomposeGet.dwNum);
					break;
				case GoodsType.GOODS_TYPE_EQUIP:
					baseGoods = new Equipment(equipDecomposeGet.dwID, equipDecomposeGet.dwNum);
					break;
				}
				if (baseGoods != null)
				{
					AddAwardItem(baseGoods);
				}
			}
			// The grid is laid out once, after every row is added.
			awardItemGrid.Reposition();
		}
		else
		{
			// Without equipment data, only the name is blanked; the rows were already cleared
			// above.
			nameLabel.text = string.Empty;
		}
	}

	private void AddAwardItem(BaseGoods good)
	{
		UISmithyDecomposeAwardItem awardItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, awardItemGrid.transform).GetComponent<UISmithyDecomposeAwardItem>();
		if (awardItem != null)
		{
			awardItem.RefreshContent(good);
			decomposeAwardIList.Add(awardItem);
		}
	}

	private void AddAwardItem(int money)
	{
		UISmithyDecomposeAwardItem awardItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, awardItemGrid.transform).GetComponent<UISmithyDecomposeAwardItem>();
		if (awardItem != null)
		{
			awardItem.RefreshContent(money);
			decomposeAwardIList.Add(awardItem);
		}
	}

	private void ClearAwardItem()
	{
		for (int i = 0; i < decomposeAwardIList.Count; i++)
		{
			// Each row is handed back to the pool before the list is emptied.
			MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(decomposeAwardIList[i].gameObject);
		}
		decomposeAwardIList.Clear();
	}

	private void DecomposeClickHandler(GameObject go)
	{
		if (this.DecomposeEvent != null)
		{
			this.DecomposeEvent(decomposeItem);
		}
	}

	private void CancelClickHandler(GameObject go)
	{
		if (this.CancelEvent != null)
		{
			this.CancelEvent();
		}
	}
}
