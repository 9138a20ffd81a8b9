/*
 * Shows one family building's state on the family map and opens that building's management panel
 * when the item is clicked. Awake hides the manage button and the level, amount and status labels,
 * and wires the button. RefreshContent then uses the given building info to choose what to show:
 * the "not open" status, the upgrade panel for a building that has not been built, or the level
 * with the manage button. The house also shows member count against capacity. When the item is
 * active, RefreshContent also asks FamilyMapManager whether an upgrade tip is due and records the
 * building's local data. OnManage closes the building management control and opens the control for
 * this building type; the wings hall and the processing factory first require family money above
 * zero.
 */
using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

public class UIBuildingManageItem : MonoBehaviour
{
    public UIFamilyUpgradeCommonPanel upgradePanel;
    public UIEventListener buildingManage;
    public UILabel amount;
    public UILabel level;
    public UILabel status;
    public FAMILY_BUILD_TYPE_INDEX buildType;
    private int _retryTime = 1;
    /// <summary>
    /// Holds the info from the last RefreshContent call that passed the "not open" check.
    /// </summary>
    private FamilyBuildBaseInfo _buildingBaseInfo;
    private FamilyBuildUpgradeData _nextLevelData;

    /// <summary>
    /// Everything starts hidden, so nothing shows until RefreshContent decides. The null checks let
    /// a prefab leave any of these references unassigned.
    /// </summary>
    void Awake()
    {
        if (buildingManage != null)
        {
            buildingManage.onClick = OnManage;
            buildingManage.gameObject.SetActive(false);
        }
        if (level != null)
        {
            level.gameObject.SetActive(false);
        }
        if (amount != null)
        {
            amount.gameObject.SetActive(false);
        }
        if (status != null)
        {
            status.gameObject.SetActive(false);
        }
    }

    //刷新建筑显示状态
    public void RefreshContent(FamilyBuildBaseInfo info)
    {
        //判断家族是否未配建
        if (status != null && info.type == 0)
        {
            // A type of 0 returns early. Because of that, the cached info and next-level data keep
            // their previous values, and the upgrade tip and local data steps below are skipped.
            // If status is unassigned, a type of 0 is not caught here and continues below.
            status.gameObject.SetActive(true);
            status.text = Localization.instance.Get("FAMILY_BUILDING_STATUS_NOT_OPEN");
            return;
        }
        _buildingBaseInfo = info;
        // Looks up upgrade data one level above the current level; for a building at level 2 this
        // requests this type's level 3 data.
        _nextLevelData = FamilyConstDataManager.GetInstance().GetBuildUpgradeData((uint)buildType, (uint)(_buildingBaseInfo.level + 1));
        // Only info whose type matches this item's buildType changes the display. For other types
        // the display stays as it was, but the tip step below still runs.
        if (info.type == (int)buildType)//判断是否是建筑
        {
            // A building with both level and tmpLevel at 0 has not been built, so the upgrade
            // panel is shown in place of the manage button. Level 0 with tmpLevel above 0 leaves
            // the display unchanged.
            if (info.level == 0 && info.tmpLevel == 0)//判断建筑是否完成建造
            {
                upgradePanel.gameObject.SetActive(true);
                upgradePanel.RefreshContent(_buildingBaseInfo);
                buildingManage.gameObject.SetActive(false); 
            }
            else if(info.level == 0 && info.tmpLevel > 0)//建筑建造还处于禁用状态
            {

            }
            else
            {
                // The built case: the level label shows tmpLevel, not level.
                upgradePanel.gameObject.SetActive(false);
                buildingManage.gameObject.SetActive(true);
                if (level != null)
                {
                    level.gameObject.SetActive(true);
                    level.text = Localization.instance.Get("Level", info.tmpLevel);
                }

                if (buildType == FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_HOUSE && amount != null)
                {
                    amount.gameObject.SetActive(true);

                    // House capacity is looked up by the current level, not tmpLevel.
                    FamilyHouseUpgradeData houseData = FamilyConstDataManager.GetInstance().GetRestRoomInfo((uint)_buildingBaseInfo.level);

                    // The text becomes current members over capacity, such as "12/20". If the
                    // house data or brief info is missing, the label is shown but keeps its
                    // previous text.
                    if (amount != null && houseData != null && FamilyManager.GetInstance().myfamilyBriefInfo != null)
                    {
                        amount.text = string.Format("{0}/{1}", FamilyManager.GetInstance().myfamilyBriefInfo.familyCurMemberNum, houseData.dwAddPopulation);
                    }
                }
            }

        }
        // activeSelf checks only this object's own flag, not whether its parents are active.
        if (gameObject.activeSelf)
        {
            // Each listed type has its own localized success key, filled with info.level. A type
            // not listed gets no tip.
            if (MonoSingleton<FamilyMapManager>.GetInstance().IsShowBuidingUpgrade(buildType))
            {
                switch (buildType)
                {
                    case FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_HOUSE:
                        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_HOUSE_UPGRADE_SUCCESS", info.level));
                        break;

                    case FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_STORE:
                        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_SOTRAGE_UPGRADE_SUCCESS", info.level));
                        break;

                    case FAMILY_BUILD_TYPE_INDEX.FAMILY_LIBRARY:
                        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_LIBRARY_UPGRADE_SUCCESS", info.level));
                        break;

                    case FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL:
                        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_WINGHALL_UPGRADE_SUCCESS", info.level));
                        break;

                    case FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY:
                        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_FACTORY_UPGRADE_SUCCESS", info.level));
                        break;

                }
            }
            // Runs after the check, whether or not a tip was shown.
            MonoSingleton<FamilyMapManager>.GetInstance().SetBuidingLocalData(buildType);
        }
        
    }

    //点击管理建筑
    void OnManage(GameObject go)
    {
        // Building management is closed first. For the wings hall and the factory,
        // CheckFamilyMapMoney is not what reopens it; CheckFamilyMoney reopens it when the money
        // check fails, so the user stays on the same screen.
        MonoSingleton<UIFamilyManager>.GetInstance().buildingManangeControl.controlEnabled = false;
        switch (buildType)
        {
            case FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_HOUSE:
                MonoSingleton<UIFamilyManager>.GetInstance().familyRestRoomControl.controlEnabled = true;
                break;
            case FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_STORE:
                MonoSingleton<UIFamilyManager>.GetInstance().familyStoreControl.controlEnabled = true;
                break;
            case FAMILY_BUILD_TYPE_INDEX.FAMILY_LIBRARY:
                MonoSingleton<UIFamilyManager>.GetInstance().familyLibraryControl.controlEnabled = true;
                break;
            case FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL:
                // Opening this control needs family money above zero.
                if (CheckFamilyMoney())
                {
                    MonoSingleton<UIFamilyManager>.GetInstance().familyWingItemFusionControl.controlEnabled = true;
                }
                break;
            case FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY:
                if (CheckFamilyMoney())
                {
                    MonoSingleton<UIFamilyManager>.GetInstance().familyProcessingFactoryControl.controlEnabled = true;
                }
                break;
        }
    }

    /// <summary>
    /// Returns true only when the family owner's role ID equals the local leader character's code.
    /// </summary>
    private bool IsFamilyOwner()
    {
        //判断是否为族长
        ulong curID = FamilyManager.GetInstance().belongInfo.ownerRoleID;
        ulong roleID = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code;
        if (curID != roleID)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true only when brief info exists and familyMoney is above 0. Missing info or money
    /// of 0 returns false, and has side effects: it re-enables the building management control that
    /// OnManage disabled, then shows a tip.
    /// </summary>
    private bool CheckFamilyMoney()
    {
        //加工厂、牵引电台不允许资金为0
        if ((FamilyManager.GetInstance().myfamilyBriefInfo != null) && (FamilyManager.GetInstance().myfamilyBriefInfo.familyMoney > 0))
        {
            return true;
        }

        MonoSingleton<UIFamilyManager>.GetInstance().buildingManangeControl.controlEnabled = true;
        string txt = Localization.instance.Get("FAMILY_MONEY_MINURS");
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(txt);
        
        return false;
    }
}
