/*
 * Help box for the processing factory that shows an intro text and a table built from the fusion
 * config. Awake registers the row prefab with the UI pool and then builds the rows. Each row shows
 * a building level, the base fusions per day, and the maintenance money from the upgrade entry at
 * the same index.
 */
using PkgData;
using PkgCS;
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 家族加工厂帮助面板
/// </summary>
public class UIProcessingFactoryHelpBox : MonoBehaviour
{
    public UILabel helpTxt;
    public UIEventListener closeBtn;

    public Transform helpListGrid;

    private int helpListItemPerfabID;
    private string helpListItemPerfabPath = "UIPrefabs/Family/ProcessingFactoryHelpListItem";

    void Awake()
    {
        closeBtn.onClick = CloseBtnClick;
        helpListItemPerfabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(helpListItemPerfabPath, 1);
        InitializeHelpInfo();
    }

    private void InitializeHelpInfo()
    {
        // Four leading spaces indent the first line of the help text.
        helpTxt.text = "    " + Localization.instance.Get("JuexingFusionHelp");

        JuexingFusion[] tArr = Singleton<JuexingDataManager>.GetInstance().GetFusionDataConfigs();

        ListView<FamilyBuildUpgradeData> upgradeDataList = Singleton<FamilyConstDataManager>.GetInstance().GetBuildUpgradeDataList((uint)FAMILY_BUILD_TYPE_INDEX.PROCESSING_FACTORY);

        // Old rows are returned to the pool first; the loop ends only once freeing takes each
        // child off the grid.
        while(helpListGrid.transform.childCount  > 0)
        {
            GameObject tObj = helpListGrid.transform.GetChild(0).gameObject;

            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(tObj);
        }

        for(int i=0; i< tArr.Length ; i++)
        {
            string needMoneyStr = string.Empty;
            if(upgradeDataList!=null)
            {
                for(int j=0; j<upgradeDataList.Count; j++)
                {
                   // Takes the upgrade entry at the same index as the fusion config, e.g. with 3
                   // configs and 2 upgrade entries the third row shows no money.
                   if(j == i)
                   {
                       needMoneyStr = upgradeDataList[j].dwMaintainMoney.ToString();
                   }
                }
            }
            GameObject go = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(helpListItemPerfabID, helpListGrid, true, true, true, true);

            UIProcessingFactoryHlepItem itemScript = go.GetComponent<UIProcessingFactoryHlepItem>();
            if(null!=itemScript)
            {          
                itemScript.RefreshContent(tArr[i].dwFamilyBuildingLevel.ToString(), tArr[i].dwBaseTimesPerDay.ToString(), needMoneyStr);          
            }

        }
    }

    private void CloseBtnClick(GameObject go)
    {
       // Closing only hides the box; its rows stay until the next Awake rebuilds them.
       gameObject.SetActive(false); 
    }
}
