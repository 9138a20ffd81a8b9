/*
 * Fills a grid with one swatch per colour a part allows, keeps one swatch highlighted and reports
 * the chosen colour index through ListEvent. Items come from a shared pool registered by
 * PreInitialize, which must run before RefreshContent.
 */
using UnityEngine;
using PkgData;
using PkgCS;
using Assets.Scripts.Common;
using MainRoleSerialize;

public class UIChooseRoleCustomColorList : MonoBehaviour
{
    private const int CHOOSE_ROLE_CUSTOM_COLOR_LIST_ITEM_NUM = 4;
    public delegate void ListDelegate(int index);

    public event ListDelegate ListEvent;

    private int mPrefabID;

    private string mItemPrefabPath = "UIPrefabs/ChooseRole/UIChooseRoleCustomListColorlItem";

    private UIChooseRoleCustomColorListItem mLastSelected;

    /// <summary>
    /// 加载资源
    /// </summary>
    public void PreInitialize()
    {
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath, CHOOSE_ROLE_CUSTOM_COLOR_LIST_ITEM_NUM);
    }

    public void RefreshContent(AvatarPartDefData data, int selectedIndex)
    {
        // The loop ends only when FreePrefab takes child 0 out of this transform.
        while (transform.childCount != 0)
        {
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(transform.GetChild(0).gameObject);
        }
        // bMaxColorCnt sets the swatch count and also bounds the reads from aszAvtColor; for
        // example, a count of 3 builds swatches 0, 1 and 2.
        for (int i = 0; i < data.bMaxColorCnt; ++i)
        {
            UIChooseRoleCustomColorListItem item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, transform, true, true, true, true).GetComponent<UIChooseRoleCustomColorListItem>();
            if (item == null)
            {
                continue;
            }
            item.RefreshContent(i, StringHelper.BytesToString(data.aszAvtColor[i]));
            UIEventListener.Get(item.gameObject).onClick = ClickHandler;
            // mLastSelected is reassigned only when a swatch matches; if none matches, it keeps
            // what it held before.
            CheckSelected(selectedIndex, item);
        }
        GetComponent<UIGridExtended>().Reposition();
    }

    private void CheckSelected(int selectedIndex, UIChooseRoleCustomColorListItem item)
    {
        if (item == null)
        {
            return;
        }
        if (selectedIndex == item.index)
        {
            item.selected = true;
            mLastSelected = item;
        }
        else
        {
            item.selected = false;
        }
    }

    public void ClickHandler(GameObject go)
    {
        // With no subscriber the click is ignored entirely, highlight included. The event is
        // raised before the highlight moves to the clicked swatch.
        if (ListEvent != null)
        {
            UIChooseRoleCustomColorListItem item = go.GetComponent<UIChooseRoleCustomColorListItem>();
            if (item == null)
            {
                return;
            }
            ListEvent(item.index);

            if (mLastSelected != null)
            {
                mLastSelected.selected = false;
            }
            item.selected = true;
            mLastSelected = item;
        }
    }
}
