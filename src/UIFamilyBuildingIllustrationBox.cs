/*
 * Shows a closable list with one row per rest-room upgrade level from the family constant data.
 * Awake registers the row prefab with the shared pool and builds all rows under the grid once,
 * filling each from its upgrade data, then repositions the grid. OnDestroy clears the pooled
 * prefab, and the close button only hides the box.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyBuildingIllustrationBox : MonoBehaviour
{
    public UIEventListener closeBtn;
    public Transform illustrationListGrid;
    private string illustrationListItemPerfabPath = "UIPrefabs/Family/FamilyRestRoomInfoListItem";
    private int ItemPrefabPathID = 0;
    private UIResourcesPool mUIResourcesPool = null;

    void Awake()
    {
        closeBtn.onClick = CloseBtnClick;
        mUIResourcesPool = MonoSingleton<UIResourcesPool>.GetInstance();
        ItemPrefabPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(illustrationListItemPerfabPath, 1);
        InitItems();
    }

    void OnDestroy()
    {
        if (mUIResourcesPool != null)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
    }

    /// <summary>
    /// Builds nothing if the grid or the upgrade data is missing; a row without the list-item
    /// component is left unfilled.
    /// </summary>
    void InitItems()
    {
        if (illustrationListGrid == null)
        {
            return;
        }
        PkgData.FamilyHouseUpgradeData[] houseUpgradeDatas = Assets.Scripts.Common.Singleton<FamilyConstDataManager>.GetInstance().houseUpgradeDatas;
        if (houseUpgradeDatas == null)
        {
            return;
        }

        for (int i = 0; i < houseUpgradeDatas.Length; i++)
        {
            GameObject illustrationListGo = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, illustrationListGrid, true, true, true, true);
            if (illustrationListGo != null)
            {
                var itemScript = illustrationListGo.GetComponent<UIFamilyRestRoomInfoListItem>();
                if (itemScript != null)
                    itemScript.RefreshContent(houseUpgradeDatas[i]);
            }
        }

        illustrationListGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Hides the box rather than destroying it, so the rows built in Awake stay for the next time
    /// it is shown.
    /// </summary>
    void CloseBtnClick(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
