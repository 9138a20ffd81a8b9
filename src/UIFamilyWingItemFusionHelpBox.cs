/*
 * A help box that lists one row per wings hall data entry, showing the hall level, two daily
 * fusion counts and the matching building upkeep. Awake registers the row prefab with the resource
 * pool and then builds the list once. The close button only hides the box.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

public class UIFamilyWingItemFusionHelpBox : MonoBehaviour {

    public UILabel helpTxt;

    public UIEventListener closeBtn;

    public Transform helpListGrid;

    private string helpListItemPerfabPath = "UIPrefabs/Family/wing/FWingItemFusionHelpListItem";

    private int helpListItemPerfabID;

	void Awake () 
    {
        closeBtn.onClick = CloseBtnClick;

        // The id returned here is what GetPrefabInstance takes later, so registration must come
        // before InitializeHelpInfo.
        helpListItemPerfabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(helpListItemPerfabPath, 1u);

        InitializeHelpInfo();
	}

    void InitializeHelpInfo()
    {
        helpTxt.text = Localization.instance.Get("FWING_ITEM_FUSION_RULE");

        WingsHallData[] wingItemFusionBaseArray = MonoSingleton<FamilyWingItemFusionMgr>.GetInstance().GetWingItemFusionBaseArr();

        ListView<FamilyBuildUpgradeData> listAllBaseBuild = Singleton<FamilyConstDataManager>.GetInstance().GetBuildUpgradeDataList((UInt32)FAMILY_BUILD_TYPE_INDEX.FAMILY_BUILD_INDEX_WINGS_HALL);

        //移除旧的列表
        while (helpListGrid.transform.childCount > 0)
        {
            // This always frees child 0, so the loop ends only if FreePrefab takes the freed row
            // out of the grid.
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(helpListGrid.transform.GetChild(0).gameObject);
        }

        //重新构建列表
        for (int i = 0; i < wingItemFusionBaseArray.Length; i++)
        {
            string buildingMaintenanceCost = string.Empty;
            // With no upgrade list, every row keeps empty upkeep.
            if (listAllBaseBuild != null)
            {
                // Each hall level takes the upkeep of the upgrade entry at the same position;
                // hall levels beyond the end of the upgrade list keep empty upkeep.
                for (int j = 0; j < listAllBaseBuild.Count; j++)
                {
                    if (j == i)
                    {
                        buildingMaintenanceCost = listAllBaseBuild[j].dwMaintainMoney.ToString();
                    }
                }
            }
            

            // Each row is a pooled instance parented under the grid, and is freed again on the
            // next rebuild.
            GameObject helpListItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(helpListItemPerfabID, helpListGrid, true, true, true, true);
            UIFWingItemFusionHelpListItem tmpItem = helpListItem.GetComponent<UIFWingItemFusionHelpListItem>();
            if (null != tmpItem)
            {
                // All values are passed as strings, with the upkeep left empty when no upgrade
                // entry exists at this index.
                tmpItem.RefreshContent(wingItemFusionBaseArray[i].dwHallLvl.ToString(), wingItemFusionBaseArray[i].dwAFusionDailyTimes.ToString(), wingItemFusionBaseArray[i].dwBFusionDailyTimes.ToString(), buildingMaintenanceCost);
            }
            
        }
    }

    void CloseBtnClick(GameObject go)
    {
        this.gameObject.SetActive(false);
    }
}
