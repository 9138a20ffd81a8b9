/*
 * Panel listing the store's level data. On Awake it registers the row prefab with the resource
 * pool and creates one pooled row under the grid for each entry in
 * FamilyStoreManager.StoreInfoDatas. It fills each row and then repositions the grid once. The
 * rows reflect the data at that moment, and the close button only deactivates the panel.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyStoreInfoPanel : MonoBehaviour {

    public UIFamilyStoreControl rootControl;

    public UIEventListener closeBtnListener;

    public string uiStoreInfoItemPrefabPath = "UIPrefabs/Family/Store/UIFamilyStoreInfoItem";

    public UIGridExtended infoItemsGrid;

    public UILabel desLabel;

    private int mPrefabID;

    // Use this for initialization
    void Awake ()
    {
        closeBtnListener.onClick = OnCloseBtnClicked;

        // The prefab ID returned here is kept so instances can be requested and later cleared from
        // the pool as one group.
        mPrefabID = UIResourcesPool.GetInstance().AddPrefab(uiStoreInfoItemPrefabPath);
        ListView<FamilyStoreInfoData> FamilyInfoDataArray = FamilyStoreManager.GetInstance().StoreInfoDatas;
        for (int i = 0, count = FamilyInfoDataArray.Count; i < count; i++)
        {
            GameObject go = UIResourcesPool.GetInstance().GetPrefabInstance(mPrefabID, infoItemsGrid.transform);
            // A missing instance or a row without the component is skipped, so one bad entry does
            // not stop the rest of the list.
            if (null != go)
            {
                UIFamilyStoreInfoItem item = go.GetComponent<UIFamilyStoreInfoItem>();
                if(null != item)
                {
                    item.InitWithInfoData(FamilyInfoDataArray[i]);
                }
                
            }
            
        }
        // A single layout pass after all rows are added.
        infoItemsGrid.Reposition();
    }

    #region UIEVENT
    private void OnCloseBtnClicked(GameObject obj)
    {
        gameObject.SetActive(false);
    }
    #endregion


    private void OnDestory()
    {
        UIResourcesPool.GetInstance().Clear(mPrefabID);
    }
}
