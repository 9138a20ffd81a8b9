/*
 * Shows the leader's current wing next to the wing of the next quality and lets the player try the
 * quality upgrade. Each repeat initialization enables the upgrade button from
 * CanUpgradeQualityNow. Each enable subscribes to the FamilyWingMgr buy events, starts a coroutine
 * that builds two cloned leader meshes, and refreshes both labels. When an upgrade fails, the
 * reason text is matched against localized strings to choose a response. The diamond path locks
 * the screen and requests a purchase; the success handler unlocks and requests the upgrade, and
 * the error handler unlocks and shows a tip.
 */
using Assets.Scripts.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIDoUpgradeQualityPanel : UIBaseControl
{
	public UIEventListener doUpgradeQualityBtn;

	public GameObject wingShow;

	public UIEventListener backBtn;

	public UILabel leftLabel;

	public UILabel rightLabel;

	public GameObject leftWingObj;

	public GameObject rightWingObj;

	public GameObject leftMeshPosition;

	public GameObject rightMeshPosition;

	public UIEventListener qualityBuffDetailBtn;

	public UIFamilyWingTotalPropPanel propPanel;

	/// <summary>
	/// Invoked only from ConfirmUseDiamondBuyItem, after this panel has closed; it may be null.
	/// </summary>
	public UIEventListener.EmptyDelegate BuySingleItemHandler;

	/// <summary>
	/// Becomes true once any mesh is created, and is passed to RefreshAvatars on each display.
	/// </summary>
	private bool hasDispWings;

	/// <summary>
	/// Appended to every created mesh's name, so names run player0, player1, and so on; it is never
	/// reset.
	/// </summary>
	private int i;

	protected override void OnInitialize()
	{
		this.doUpgradeQualityBtn.onClick = new UIEventListener.VoidDelegate(this.DoUpgradeQualityEvent);
		this.backBtn.onClick = new UIEventListener.VoidDelegate(this.BackEvent);
		this.qualityBuffDetailBtn.onClick = new UIEventListener.VoidDelegate(this.ShowQualityBuff);
		// Added once here and removed in OnDispose, so it lasts across enable and disable, unlike
		// the buy-event subscriptions.
		this.propPanel.onPanelClose += new UIFamilyWingTotalPropPanel.VoidAction(this.PropPanelCloseEvent);
	}

	protected override void OnIntializeRepeat()
	{
		UIBaseButton upgradeButton = this.doUpgradeQualityBtn.GetComponent<UIBaseButton>();
		if (null != upgradeButton)
		{
			bool canUpgrade = true;
			string reason = string.Empty;
			// The button state is recomputed on each repeat initialization; the reason text is not
			// used here.
			canUpgrade = MonoSingleton<FamilyWingMgr>.GetInstance().CanUpgradeQualityNow(ref reason);
			upgradeButton.SetEnable(canUpgrade, true);
		}
	}

	protected override void OnDispose()
	{
		this.propPanel.onPanelClose -= new UIFamilyWingTotalPropPanel.VoidAction(this.PropPanelCloseEvent);
	}

	protected override void OnControlEnable()
	{
		// These handlers are attached only while the panel is enabled, and OnControlDisable
		// detaches the same handlers.
		MonoSingleton<FamilyWingMgr>.GetInstance().onBuyItemEvent += new FamilyWingMgr.OnBuyItem(this.BuyItemSuccessHandler);
		MonoSingleton<FamilyWingMgr>.GetInstance().onBuyItemErrorEvent += new FamilyWingMgr.OnBuyItemError(this.BuyItemErrorHandler);
		// The coroutine runs asynchronously, so the meshes can appear after the names are set
		// below.
		this.DispAvatar();
		this.propPanel.controlEnabled = false;
		this.RefreshNames();
	}

	protected override void OnControlDisable()
	{
		MonoSingleton<FamilyWingMgr>.GetInstance().onBuyItemEvent -= new FamilyWingMgr.OnBuyItem(this.BuyItemSuccessHandler);
		MonoSingleton<FamilyWingMgr>.GetInstance().onBuyItemErrorEvent -= new FamilyWingMgr.OnBuyItemError(this.BuyItemErrorHandler);
	}

	private void RefreshNames()
	{
		CharacterFamilyWingInfo leaderWingInfo = MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo();
		this.leftLabel.text = MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentWingName();
		// The right label names the next tier: a leader wing at quality 3 shows the name for
		// quality 4.
		this.rightLabel.text = MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().GetWingNameByQuality(leaderWingInfo.Quality + 1u);
	}

	private void ShowQualityBuff(GameObject go)
	{
		if (null != this.qualityBuffDetailBtn)
		{
			// The meshes stay hidden while the prop panel is open; PropPanelCloseEvent shows them
			// again.
			this.SetAvatarsVisiable(false);
			this.propPanel.controlEnabled = true;
			this.propPanel.RefreshAsWingQualityUpContent();
		}
	}

	private void PropPanelCloseEvent()
	{
		this.SetAvatarsVisiable(true);
	}

	private void DoUpgradeQualityEvent(GameObject go)
	{
		string reason = string.Empty;
		// On failure, UpgradeQuality fills in reason. Lack of gold opens the money purchase
		// message. Lack of items shows nothing here. Any other reason appears as a tip for 3
		// seconds.
		if (MonoSingleton<FamilyWingMgr>.GetInstance().UpgradeQuality(ref reason))
		{
			Singleton<FMODSoundManager>.GetInstance().PlayConfirmYuYiUp(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter);
		}
		else if (reason.Equals(Localization.instance.Get("FWING_UPGRADE_LACK_GOLD")))
		{
			UITools.ShowMoneyBuyMsg();
		}
		else if (!reason.Equals(Localization.instance.Get("FWING_UPGRADE_LACK_ITEM")))
		{
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(reason, null, 3f, false);
		}
	}

	private void ConfirmUseDiamondUpgradeQuality(UIMessageBox mb)
	{
		// delegateParam must hold a boxed uint cost. A cost within the remaining diamond balance
		// buys the item directly; a larger cost opens a second OKCancel confirmation.
		uint num = (uint)mb.delegateParam;
		if (num <= MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentDiamondLeftBalance())
		{
			if (UITools.CheckDiamond((int)num))
			{
				// The lock stays in place until BuyItemSuccessHandler or BuyItemErrorHandler
				// unlocks it.
				MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default, string.Empty, false);
				MonoSingleton<FamilyWingMgr>.GetInstance().RequestBuyItem(MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentUpgradeQualityNeedBuyItem(), PkgCS.BuyWingsItemMoneyType.WBIMT_DIAMOND);
			}
		}
		else
		{
			MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("FWING_UPGRADE_USE_DIAMOND2"), UIMessageBox.Type.OKCancel, new UIMessageBox.ConfirmDelegate(this.ConfirmUseDiamondBuyItem));
		}
	}

	private void ConfirmUseDiamondBuyItem(UIMessageBox mb)
	{
		// This panel closes before the external purchase handler runs.
		this.BackEvent(null);
		if (this.BuySingleItemHandler != null)
		{
			this.BuySingleItemHandler();
		}
	}

	private void BackEvent(GameObject go)
	{
		base.controlEnabled = false;
	}

	private void DispAvatar()
	{
		// The coroutine runs on the Boot singleton, not on this control, so deactivating this
		// panel does not stop it.
		MonoSingleton<Boot>.GetInstance().StartCoroutine(this.RefreshAvatars(this.hasDispWings));
	}

	public IEnumerator RefreshAvatars(bool reset)
	{
		// Two separate clones let each side take its own wing avatar info without touching the
		// leader.
		Character leaderLeft = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Clone(false);
		Character leaderRight = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.Clone(false);
		List<string> bundleList = new List<string>();
		yield return Boot.StartGlobalCoroutine(MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.Prefab, null, ELoadBundleType.SYNC, null, null));
		bundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.Prefab, null));
		this.wingShow.SetActive(true);
		if (leaderLeft != null && null != this.leftMeshPosition)
		{
			AvatarInfo wingAvatarInfo = leaderLeft.avtInfo.Clone();
			// The left clone takes the current wing id in config slot 8. The right clone takes the
			// id for the next quality in the same slot.
			wingAvatarInfo.Config[8].partID = (ushort)MonoSingleton<FamilyWingMgr>.GetInstance().GetCurrentWingIdOfQuality();
			leaderLeft.currentAvtInfo = wingAvatarInfo;
			uint nextQuality = MonoSingleton<FamilyWingMgr>.GetInstance().GetLeaderWingInfo().Quality + 1u;
			AvatarInfo wingAvatarInfoRight = leaderRight.avtInfo.Clone();
			wingAvatarInfoRight.Config[8].partID = (ushort)MonoSingleton<FamilyWingMgr>.GetInstance().GetDisplayMgr().GetWingIdOfQuality(nextQuality);
			leaderRight.currentAvtInfo = wingAvatarInfoRight;
			// The old mesh under each anchor is destroyed first, so reopening the panel does not
			// stack meshes.
			if (this.leftMeshPosition.transform.childCount > 0)
			{
				UnityEngine.Object.Destroy(this.leftMeshPosition.transform.GetChild(0).gameObject);
			}
			if (this.rightMeshPosition.transform.childCount > 0)
			{
				UnityEngine.Object.Destroy(this.rightMeshPosition.transform.GetChild(0).gameObject);
			}
			// Only a clone with wID above 0 loads its player bundle and its "_anim" bundle, both
			// named from szAssetBundle; it then builds a mesh that reports back through
			// MeshCreated.
			if (leaderLeft.data.wID > 0)
			{
				string leftBundleName = StringHelper.BytesToString(leaderLeft.data.szAssetBundle);
				yield return Boot.StartGlobalCoroutine(MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundlePlayer, leftBundleName, ELoadBundleType.SYNC, null, null));
				bundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundlePlayer, leftBundleName));
				yield return Boot.StartGlobalCoroutine(MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundlePlayerAnim, leftBundleName + "_anim", ELoadBundleType.SYNC, null, null));
				bundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundlePlayerAnim, leftBundleName + "_anim"));
				MonoSingleton<CharacterManager>.GetInstance().CreateCharacterMesh(leaderLeft, this.leftMeshPosition.transform, 1, "Idle", Vector3.zero, Vector3.zero, 1f, -1, true, false, true, new CharacterManager.CreateCharMeshDelegate(this.MeshCreated), true, true, null, true);
			}
			if (leaderRight.data.wID > 0)
			{
				string rightBundleName = StringHelper.BytesToString(leaderRight.data.szAssetBundle);
				yield return Boot.StartGlobalCoroutine(MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundlePlayer, rightBundleName, ELoadBundleType.SYNC, null, null));
				bundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundlePlayer, rightBundleName));
				yield return Boot.StartGlobalCoroutine(MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundlePlayerAnim, rightBundleName + "_anim", ELoadBundleType.SYNC, null, null));
				bundleList.Add(BundleMgr.GenerateBundleFullPath(EBundleType.EBundlePlayerAnim, rightBundleName + "_anim"));
				MonoSingleton<CharacterManager>.GetInstance().CreateCharacterMesh(leaderRight, this.rightMeshPosition.transform, 1, "Idle", Vector3.zero, Vector3.zero, 1f, -1, true, false, true, new CharacterManager.CreateCharMeshDelegate(this.MeshCreated), true, true, null, true);
			}
		}
		yield return null;
	}

	private void MeshCreated(Transform mesh, GameObject actor = null, List<string> bundleList = null, int charQuality = 0)
	{
		// The counter name replaces the earlier name straight away, e.g. the first mesh becomes
		// player0.
		mesh.name = "championMesh";
		mesh.name = "player" + this.i++;
		// The layer is set on the root and then on every child through NGUITools.
		mesh.gameObject.layer = 8;
		NGUITools.SetLayer(mesh.gameObject, 8);
		// Each mesh gets a uniform scale of 200 and a local y offset of -132.
		Vector3 localScale = mesh.transform.localScale;
		localScale.x = 200f;
		localScale.y = 200f;
		localScale.z = 200f;
		mesh.transform.localScale = localScale;
		localScale = mesh.transform.localPosition;
		localScale.y = -132f;
		mesh.transform.localPosition = localScale;
		Quaternion rotation = mesh.transform.rotation;
		rotation.y = 156f;
		mesh.transform.rotation = rotation;
		mesh.gameObject.SetActive(true);
		// Each particle system whose object name contains the marker gets a ParticleScaler at half
		// scale.
		ParticleSystem[] particleSystems = mesh.gameObject.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particleSystems.Length; i++)
		{
			if (particleSystems[i] != null && particleSystems[i].gameObject.name.Contains("N_chibang_"))
			{
				particleSystems[i].gameObject.AddComponent<ParticleScaler>();
				ParticleScaler scaler = particleSystems[i].gameObject.GetComponent<ParticleScaler>();
				if (null != scaler)
				{
					scaler.scriptGenerated = true;
					scaler.particleScale = 0.5f;
				}
			}
		}
		this.hasDispWings = true;
	}

	public void SetAvatarsVisiable(bool visible)
	{
		this.leftMeshPosition.SetActive(visible);
		this.rightMeshPosition.SetActive(visible);
	}

	private void BuyItemSuccessHandler()
	{
		// This matches the lock taken before RequestBuyItem; the upgrade request follows the
		// purchased item.
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
		Singleton<FamilyWingUpgradeMgr>.GetInstance().RequestUpgradeQuality();
	}

	private void BuyItemErrorHandler()
	{
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
		// Failed purchases unlock the screen and show a tip for 1.5 seconds.
		MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FWING_UPGRADE_USE_DIAMOND6"), null, 1.5f, false);
	}
}
