/*
 * Fills one row of the rest room level table from house upgrade data: the level, the population
 * added, the family level needed for that house level, and the maintenance money. The last two are
 * looked up in FamilyConstDataManager under the house build type.
 */
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

public class UIFamilyRestRoomInfoListItem : MonoBehaviour
{
    public UILabel levelLabel;
    public UILabel parameterLabel;
    public UILabel familyLevelLabel;
    public UILabel maintainMoneyLabel;

    public void RefreshContent(PkgData.FamilyHouseUpgradeData houseData)
    {
        if (null == houseData)
        {
            return;
        }
        uint needFamilyLevel = Singleton<FamilyConstDataManager>.GetInstance().GetUpNeedFamilyLevelByBuildLevel(houseData.dwLevel, (int)PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_HOUSE);
        PkgData.FamilyBuildUpgradeData maintainMoney = Singleton<FamilyConstDataManager>.GetInstance().GetBuildUpgradeData((int)PkgCS.FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_HOUSE, houseData.dwLevel);
        // If the data or its build upgrade entry is missing, the method returns before touching
        // any label, so the labels keep whatever text they had.
        if (null == maintainMoney)
        {
            return;
        }
        if (null != levelLabel)
        {
            levelLabel.text = houseData.dwLevel.ToString();
        }
        if (null != parameterLabel)
        {
            parameterLabel.text = houseData.dwAddPopulation.ToString();
        }
        if (null != familyLevelLabel)
        {
            familyLevelLabel.text = needFamilyLevel.ToString();
        }
        if (null != maintainMoneyLabel)
        {
            maintainMoneyLabel.text = maintainMoney.dwMaintainMoney.ToString();
        }
    }
}
