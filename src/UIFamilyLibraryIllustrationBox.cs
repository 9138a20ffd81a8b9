/*
 * Popup listing the family library's illustration entries. Awake wires the close button, registers
 * the list-item prefab with the shared UI resource pool and fills the grid once from
 * FamilyLibraryManager; OnDestroy clears that pool entry. Closing only deactivates the object, so
 * the items built in Awake are still there the next time it is shown.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class UIFamilyLibraryIllustrationBox : MonoBehaviour
{
    public UIEventListener closeBtn;
    public Transform illustrationListGrid;
    int ItemPrefabPathID;
    string illustrationListItemPerfabPath = "UIPrefabs/Family/FamilyLibraryIllustrationListItem";
    UIResourcesPool mUIResourcesPool;

    private void Awake()
    {
        closeBtn.onClick = CloseBtnClick;
        mUIResourcesPool = MonoSingleton<UIResourcesPool>.GetInstance();
        ItemPrefabPathID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(illustrationListItemPerfabPath, 1);
        InitItems();
    }
    void OnDestroy()
    {
        if (null != mUIResourcesPool)
        {
            mUIResourcesPool.Clear(ItemPrefabPathID);
        }
    }
    private void InitItems()
    {
        if(null == illustrationListGrid)
        {
            return;
        }
        var list = Singleton<FamilyLibraryManager>.GetInstance().GetIllustrationData();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(ItemPrefabPathID, illustrationListGrid);
            if (null != item)
            {
                UIFamilyLibraryInfoListItem infoListItem = item.GetComponent<UIFamilyLibraryInfoListItem>();
                if (null != infoListItem)
                {
                    infoListItem.RefreshContent(list[i]);
                }
            }
        }
        // Layout is redone once, after all items are added; the whole fill is skipped when no grid
        // is assigned.
        illustrationListGrid.GetComponent<UIGrid>().Reposition();
    }
    void CloseBtnClick(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
