/*
 * Fills a family building's info panel from static upgrade data for the building's type and level:
 * maintenance, level, next-level cost and time. It then hands the same info to the upgrade panel.
 * Subclasses set buildType in Awake before RefreshContent runs, since every lookup is keyed by it.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

public class UIFamilyBuildingBaseInfo : MonoBehaviour
{
	public UITexture buidingTexture;

	public UILabel levelLabel;

	public UILabel maintainLabel;

	public UILabel construction;

	public UILabel money;

	public UILabel timeConsuming;

	public UIEventListener illustrationBtn;

	public GameObject illustrationBox;

	public UIFamilyUpgradeCommonPanel upgradePanel;

	private FamilyBuildBaseInfo _buildingBaseInfo;

	protected FAMILY_BUILD_TYPE_INDEX buildType;

	protected virtual void Awake()
	{
		if (illustrationBtn != null)
		{
			illustrationBtn.onClick = IllustrationBtnClick;
		}
		if (illustrationBox != null)
		{
			illustrationBox.SetActive(value: false);
		}
	}

	private void OnDestory()
	{
		buidingTexture = null;
		levelLabel = null;
		maintainLabel = null;
		construction = null;
		money = null;
		timeConsuming = null;
		illustrationBtn = null;
		illustrationBox = null;
		upgradePanel = null;
	}

	public virtual void RefreshContent(FamilyBuildBaseInfo buildingBaseInfo)
	{
		_buildingBaseInfo = buildingBaseInfo;
		uint tmpLevel = buildingBaseInfo.tmpLevel;
		FamilyBuildUpgradeData currentLevelData = Singleton<FamilyConstDataManager>.GetInstance().GetBuildUpgradeData((uint)buildType, tmpLevel);
		// No data for the next level means the building is at its top level, and the cost labels
		// switch to the max-level text.
		FamilyBuildUpgradeData nextLevelData = Singleton<FamilyConstDataManager>.GetInstance().GetBuildUpgradeData((uint)buildType, tmpLevel + 1);
		if (currentLevelData != null)
		{
			maintainLabel.text = currentLevelData.dwMaintainMoney.ToString();
		}
		if (levelLabel != null)
		{
			levelLabel.text = buildingBaseInfo.tmpLevel.ToString();
		}
		if (nextLevelData == null)
		{
			construction.text = Localization.instance.Get("FAMILY_MAX_LEVEL");
			money.text = Localization.instance.Get("FAMILY_MAX_LEVEL");
			timeConsuming.text = "——";
		}
		else
		{
			construction.text = nextLevelData.dwUpNeedBP.ToString();
			money.text = nextLevelData.dwUpNeedMoney.ToString();
			if (nextLevelData.dwUpNeedTime == 0)
			{
				timeConsuming.text = "——";
			}
			else
			{
				// The time is in seconds and is shown as whole hours by integer division: 7200
				// gives 2 and 5400 gives 1.
				timeConsuming.text = Localization.instance.Get("FAMILY_COST_TIME", nextLevelData.dwUpNeedTime / 3600);
			}
		}
		// The illustration button is hidden while an upgrade has a nonzero start time.
		if (_buildingBaseInfo.startUpgradeTime != 0)
		{
			illustrationBtn.gameObject.SetActive(value: false);
		}
		else
		{
			illustrationBtn.gameObject.SetActive(value: true);
		}
		upgradePanel.RefreshContent(buildingBaseInfo);
	}

	private void IllustrationBtnClick(GameObject go)
	{
		illustrationBox.SetActive(value: true);
	}
}
