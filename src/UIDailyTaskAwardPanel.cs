/*
 * Shows a popup listing the rewards of one daily task award and lets the player confirm claiming
 * it. Initialize must run first: it registers the row prefab with the pool and hooks the grid and
 * both buttons. Show rebuilds the rows from DailyTaskDataManager data, repositions the grid, and
 * opens the panel. When the grid finishes, the scroll view resets to the top. Confirm only raises
 * ConfirmEvent with the shown id; closing is left to Close or the close button.
 */
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

public class UIDailyTaskAwardPanel : MonoBehaviour
{
    public delegate void AwardPanelDelegate(ulong id);

    private readonly string mItemPrefabPath = "UIPrefabs/DailyTask/UIDailyTaskAwardListItem";

    private int mPrefabID;

    public UIScrollView scrollView;

    public GameObject confirmButton;

    public GameObject closeButton;

    public UIGridExtended grid;

    private ulong mId;

    public event AwardPanelDelegate ConfirmEvent;

    public void Initialize()
    {
        // The returned id is what Show uses to instance rows. Before this call it is still 0.
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath, 1u);
        // Reposition in Show completes asynchronously through this event, so the scroll reset
        // happens after rows are laid out.
        grid.CompleteEvent += GridRepositionHandler;
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        UIEventListener.Get(closeButton).onClick = CloseClickHandler;
    }

    private void GridRepositionHandler()
    {
        scrollView.ResetPosition();
    }

    public void Show(ulong id)
    {
        // The id is kept even when no award is found. In that case nothing else changes and the
        // panel is not opened.
        mId = id;
        var award = Singleton<DailyTaskDataManager>.GetInstance().GetAward(id);
        if (null != award)
        {
            // Returns every row from the previous Show to the pool. The loop ends only because
            // FreePrefab detaches each child from the scroll view.
            while (scrollView.transform.childCount != 0)
            {
                MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(scrollView.transform.GetChild(0).gameObject);
            }
            var awardItems = award.astAward;
            for (var i = 0; i < awardItems.Length; i++)
            {
                var livenesAwardItem = awardItems[i];
                BaseGoods baseGoods = null;
                // Null entries, type 0 and any type not listed in the switch produce no goods, and
                // therefore no row.
                if (null != livenesAwardItem && livenesAwardItem.dwType != 0)
                {
                    switch ((DungeonAwardType)livenesAwardItem.dwType)
                    {
                        case DungeonAwardType.DA_MONEY:
                            baseGoods = new MoneyGoods(livenesAwardItem.dwNum);
                            break;
                        case DungeonAwardType.DA_DIAMOND:
                            baseGoods = new DiamondGoods(livenesAwardItem.dwNum);
                            break;
                        case DungeonAwardType.DA_POWER:
                            baseGoods = new HeartGoods(livenesAwardItem.dwNum);
                            break;
                        case DungeonAwardType.DA_ITEM:
                            baseGoods = BaseGoodsUtil.CreateBaseItem(livenesAwardItem.dwID, livenesAwardItem.dwNum);
                            break;
                        case DungeonAwardType.DA_AVATAR:
                            baseGoods = BaseGoodsUtil.CreateAvatarItem(livenesAwardItem.dwID, (PkgCS.AvatarPartType)livenesAwardItem.dwParam);
                            break;
                        case DungeonAwardType.DA_EQUIP:
                            baseGoods = BaseGoodsUtil.CreateEquipment(livenesAwardItem.dwID);
                            break;
                        case DungeonAwardType.DA_HERO:
                            baseGoods = MonoSingleton<CharacterManager>.GetInstance().AddCharacter(livenesAwardItem.dwID, 1u, 0u, 1, true);
                            break;
                        case DungeonAwardType.DA_EXP:
                            baseGoods = new ExpGoods(livenesAwardItem.dwNum);
                            break;
                    }
                }
                if (null != baseGoods)
                {
                    var listItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, scrollView.transform)
                        .GetComponent<UIDailyTaskAwardListItem>();
                    if (null != listItem)
                    {
                        listItem.Refresh(baseGoods);
                    }
                }
            }
            grid.Reposition();
            gameObject.SetActive(true);
            // Confirm is enabled only when the manager's awardValue reaches the award's
            // dwLiveness. For example, 80 against 60 enables it, while 50 against 60 disables it.
            confirmButton.GetComponent<UIBaseButton>().SetEnable(MonoSingleton<DailyTaskManager>.GetInstance().awardValue >= award.dwLiveness);
        }
    }

    /// <summary>
    /// The panel stays open after confirming; the event listener decides what happens next.
    /// </summary>
    private void ConfirmClickHandler(GameObject go)
    {
        if (this.ConfirmEvent != null)
        {
            this.ConfirmEvent(mId);
        }
    }

    public void CloseClickHandler(GameObject go)
    {
        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
