/*
 * Specialises the building panel for the rest-room (house) building. Awake fixes buildType after
 * the base Awake. RefreshContent adds member occupancy and the level cap on top of the base
 * labels.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

public class UIFamilyBuildingRestRoomInfo : UIFamilyBuildingBaseInfo
{
	public UILabel containNum;

	public UILabel levelLimit;

	protected override void Awake()
	{
		base.Awake();
		buildType = FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_HOUSE;
	}

	public override void RefreshContent(FamilyBuildBaseInfo buidingBaseInfo)
	{
		base.RefreshContent(buidingBaseInfo);
		// Capacity is looked up by the building's level rather than tmpLevel. The label reads
		// current members over that capacity, for example 12/30.
		FamilyHouseUpgradeData restRoomInfo = Singleton<FamilyConstDataManager>.GetInstance().GetRestRoomInfo((uint)buidingBaseInfo.level);
		if (containNum != null && restRoomInfo != null && Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo != null)
		{
			containNum.text = string.Format("{0}/{1}", Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyCurMemberNum, restRoomInfo.dwAddPopulation);
		}
		if (levelLimit != null && Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo != null)
		{
			uint familyLevel = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyLevel;
			int buildingMaxLevel = Singleton<FamilyConstDataManager>.GetInstance().GetBuildingMaxLevel(familyLevel, (uint)buildType);
			levelLimit.text = buildingMaxLevel.ToString();
		}
	}
}
