/*
 * Hosts the summon beast info view and routes a chosen beast to two controls: the shared info
 * control, which shows its model, and the strengthen control. A choice arrives as a direct call or
 * as a notification, and a nonzero static guide ID overrides it once. The back button restores the
 * model to the current summon beast and returns the hall to its default view.
 */
using Assets.Scripts.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISummonBeastInfoTabControl : UIBaseTabBarControl
{
	public enum ViewType
	{
		detail,
		strengthen
	}

	public GameObject backBtn;

	/// <summary>
	/// ChoseSummonBeast reads and resets this; it is separate from the common control's field of
	/// the same name.
	/// </summary>
	public static uint newbieGuideSelectedID;

	private UISummonBeastInfoTabControl.ViewType mLastViewType;

	public UISummonBeastInfoTabControl.ViewType currentViewType
	{
		get;
		private set;
	}

	protected override void OnPreInitialize()
	{
		base.RegisterNotification("infoTabControlChoseSummonBeast", new UINotificationHandler.NotificationDelgate(this.ChoseSummonBeast));
	}

	protected override void OnInitialize()
	{
		base.OnInitialize();
		if (this.backBtn)
		{
			UIEventListener.Get(this.backBtn).onClick = new UIEventListener.VoidDelegate(this.BackClickHandler);
		}
	}

	/// <summary>
	/// An owned current summon beast is shown again; otherwise the model slot is cleared. The
	/// strengthen control's DestoryEvent runs before the view changes.
	/// </summary>
	private void BackClickHandler(GameObject go)
	{
		if (MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeastId()))
		{
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.RefreshModel(MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeast());
		}
		else
		{
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.RefreshModel(null);
		}
		Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.DestoryEvent();
		MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Default);
	}

	private void ChoseSummonBeast(object[] param)
	{
		this.ChoseSummonBeast(param[0] as SummonBeast);
	}

	/// <summary>
	/// Enables both child controls, then refreshes them with the same beast.
	/// </summary>
	public void ChoseSummonBeast(SummonBeast summonBeast)
	{
		ssLogger.Log("ChoseSummonBeast run:" + summonBeast);
		Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.controlEnabled = true;
		Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.controlEnabled = true;
		if (UISummonBeastInfoTabControl.newbieGuideSelectedID != 0u)
		{
			summonBeast = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(UISummonBeastInfoTabControl.newbieGuideSelectedID);
			if (summonBeast == null)
			{
				summonBeast = new SummonBeast(UISummonBeastInfoTabControl.newbieGuideSelectedID, 1);
			}
		}
		// With no beast, the loop breaks after its first pass, so only the first type is used,
		// either as the owned instance or as a placeholder. An empty type list leaves it null,
		// which clears the model.
		if (summonBeast == null)
		{
			SummonBeast currentSummon = null;
			List<uint> typeList = Singleton<SummonBeastDataManager>.GetInstance().GetTypeList();
			if (typeList == null)
			{
				return;
			}
			for (int count = typeList.Count, i = 0; i < count; i++)
			{
				uint typeID = typeList[i];
				currentSummon = MonoSingleton<SummonBeastManager>.GetInstance().GetSummonBeast(typeID);
				if (currentSummon == null)
				{
					currentSummon = new SummonBeast(typeID, 1);
				}
				break;
			}
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.RefreshModel(currentSummon);
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.Refresh(currentSummon, true);
		}
		else
		{
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.RefreshModel(summonBeast);
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.Refresh(summonBeast, true);
		}
		UISummonBeastInfoTabControl.newbieGuideSelectedID = 0u;
	}

	/// <summary>
	/// Disables each child control only when the hall manager still holds it.
	/// </summary>
	protected override void OnControlDisable()
	{
		if (MonoSingleton<UIHallManager>.GetInstance().mSummonBeastInfoCommonControl)
		{
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastInfoCommonControl.controlEnabled = false;
		}
		if (MonoSingleton<UIHallManager>.GetInstance().mSummonBeastStrengthenControl)
		{
			Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.controlEnabled = false;
		}
	}

	protected override void OnDispose()
	{
	}

	public GameObject GetNewbieGuideCloseGameObject()
	{
		return this.backBtn;
	}
}
