/*
 * Upgrade dialog for one formation position. Initialize wires the buttons once, and Show(pos,
 * data) fills the currency cost, required items, owned items, levels and success rate from a
 * MatrixUpgrade record. Confirm raises ConfirmEvent with the stored position and the toggle value,
 * and the subscriber makes the actual upgrade request. The rule button hides the panel while a
 * shared rule popup is open and shows it again when that popup closes.
 */
using UnityEngine;

using Assets.Scripts.Common;
using PkgData;

using Deploy;

/// <summary>
/// 阵法升级界面
/// </summary>
public class UIDeployUpgradePanel : MonoBehaviour
{
    /// <summary>
    /// Receives the position index given to Show and the toggle state at the moment of confirming.
    /// </summary>
    public delegate void DeployUpgradePanelDelegate(int pos, bool value);

    public GameObject closeButton;

    public GameObject confirmButton;

    public GameObject roleButton;

    /// <summary>
    /// 货币数量
    /// </summary>
    public UILabel currencyLabel;

    /// <summary>
    ///他需要的物品
    /// </summary>
    public Transform itemList;

    /// <summary>
    /// 自己拥有的
    /// </summary>
    public Transform ownList;

    /// <summary>
    /// 货币类型为金币
    /// </summary>
    public GameObject moneyIcon;

    /// <summary>
    /// 货币类型为钻石
    /// </summary>
    public GameObject diamondIcon;

    public UIToggle toggle;

    /// <summary>
    /// 位置
    /// </summary>
    public UILabel positionLabel;

    /// <summary>
    /// 升级前的等级
    /// </summary>
    public UILabel lastLevel;

    /// <summary>
    /// 升级后的等级
    /// </summary>
    public UILabel nextLevel;

    /// <summary>
    /// 成功几率
    /// </summary>
    public UILabel probabilityLabel;

    /// <summary>
    /// 布阵名称
    /// </summary>
    public UILabel deployTypeNameLabel;

    /// <summary>
    /// 确认点击的位置 
    /// </summary>
    private int mPos;

    public event DeployUpgradePanelDelegate ConfirmEvent;

    public void Initialize()
    {
        UIEventListener.Get(closeButton).onClick = CloseClickHandler;
        UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
        UIEventListener.Get(roleButton).onClick = RuleClickHandler;
        // The toggle is cleared only here; Show does not reset it, so its value carries over
        // between shows.
        toggle.value = false;
    }

    public void Show(int pos, MatrixUpgrade data)
    {
        // Stored so ConfirmClickHandler reports the position the panel was opened for.
        mPos = pos;
        gameObject.SetActive(true);
        RefreshCurrency(data);
        RefreshCostContent(data);
        RefreshOwnContent(data);

        // pos is zero-based and shown plus one, so pos 0 reads as position 1. dwLevel is the level
        // after upgrading, so dwLevel 5 shows 4 before and 5 after.
        positionLabel.text = Localization.instance.Get("DeployUpgradePosition", pos + 1);
        lastLevel.text = Localization.instance.Get("DeployUpgradeLevel", data.dwLevel - 1);
        nextLevel.text = Localization.instance.Get("DeployUpgradeLevel", data.dwLevel);
        // The raw value is divided by 100 and rounded to two decimals, e.g. 7550 becomes 75.5.
        probabilityLabel.text = string.Format(Localization.instance.Get("DeployUpgradeProbability"), 
            System.Math.Round((float)data.dwSuccessProbability/100,2));
    }

    /// <summary>
    /// 刷新花费内容
    /// </summary>
    /// <param name="data"></param>
    private void RefreshCostContent(MatrixUpgrade data)
    {
        // There is one slot per DeployCostItems entry, and itemList needs at least that many
        // children or GetChild throws. Slots past the end of astMatrixUpgradeItem take the special
        // item: with 4 slots and 3 upgrade items, slot 3 shows dwSpecialItemID with
        // dwSpecialItemNum, and with 5 slots both 3 and 4 do.
        int length = DeployStateManager.GetInstance().DeployCostItems.Count;
        for (int j = 0; j < length; j++)
        {
            uint id = 0;
            uint needCount = 0;
            if (j < data.astMatrixUpgradeItem.Length)
            {
                id = data.astMatrixUpgradeItem[j].dwID;
                needCount = data.astMatrixUpgradeItem[j].dwNum;
            }
            else
            {
                id = data.dwSpecialItemID;
                needCount = data.dwSpecialItemNum;
            }
 
            // A zero id or zero count hides the slot rather than showing an empty cost.
            if (id == 0 || needCount ==0)
            {
                itemList.GetChild(j).gameObject.SetActive(false);
                continue;
            }

            UIDeployUpgradeItem needItem = itemList.GetChild(j).GetComponent<UIDeployUpgradeItem>();

            var baseItem = BaseGoodsUtil.CreateBaseItem(id, needCount);
            if (baseItem != null && needItem != null)
            {
                needItem.RefreshContent(baseItem);
                needItem.gameObject.SetActive(true);
            }
            else
            {
                itemList.GetChild(j).gameObject.SetActive(false);
            }
        }
        // The cost grid is flagged through repositionNow, while the owned grid below calls
        // Reposition directly.
        itemList.GetComponent<UIGridExtended>().repositionNow = true;

        if (null != deployTypeNameLabel)
        {
            // The name comes from the current deploy, not from data, and the label keeps its old
            // text if no deploy or matrix type is found.
            var deploy = DeployManager.GetInstance().GetCurrentDeploy(false);
            if (deploy != null)
            {
                var matrixType = DeployStateManager.GetInstance().GetMatrixType(deploy.GetDeployType());

                if (matrixType != null)
                    deployTypeNameLabel.text = StringHelper.BytesToString(matrixType.szName);
            }
                
        }
        
    } 

    /// <summary>
    /// 刷新拥有的内容
    /// </summary>
    /// <param name="data"></param>
    private void RefreshOwnContent(MatrixUpgrade data)
    {
        UIDeployUpgradeItem ownItem = null;
        BaseGoods baseItem = null;
        int length = DeployStateManager.GetInstance().DeployCostItems.Count;
        for (int i = 0; i < length; i++)
        {
            // Owned slots use the same DeployCostItems ids, index for index, with counts from the
            // backpack. Unlike the cost list, a zero owned count is not filtered here; only a zero
            // id hides the slot.
            uint id = DeployStateManager.GetInstance().DeployCostItems[i];

            uint ownedCount = BackpackManager.GetInstance().GetBaseItemNum(id);

            if (id == 0)
            {
                ownList.GetChild(i).gameObject.SetActive(false);
                continue;
            }

            ownItem = ownList.GetChild(i).GetComponent<UIDeployUpgradeItem>();

            baseItem = BaseGoodsUtil.CreateBaseItem(id, ownedCount);
            if (baseItem != null && ownItem != null)
            {
                ownItem.RefreshContent(baseItem);
                ownItem.gameObject.SetActive(true);
            }
            else
            {
                ownList.GetChild(i).gameObject.SetActive(false);
            }
        }

        ownList.GetComponent<UIGridExtended>().Reposition();
    }

    /// <summary>
    /// 刷新货币，货币类型有金币，钻石
    /// </summary>
    /// <param name="data"></param>
    private void RefreshCurrency(MatrixUpgrade data)
    {
        // A zero cost hides both icons and clears the label whatever the currency type.
        if (data.dwCurrencyCostNum == 0)
        {
            moneyIcon.SetActive(false);
            diamondIcon.SetActive(false);
            currencyLabel.text = null;
            return;
        }

        // Only gold and diamond get an icon and a number. Any other type looks the same as the
        // zero-cost case.
        DungeonAwardType currencyType = (DungeonAwardType)data.bCurrencyCostType;

        switch (currencyType)
        {
            case DungeonAwardType.DUNGEON_AWARD_TYPE_GOLD:
                moneyIcon.SetActive(true);
                diamondIcon.SetActive(false);
                currencyLabel.text = data.dwCurrencyCostNum.ToString();
                break;
            case DungeonAwardType.DUNGEON_AWARD_TYPE_DIAMOND:
                moneyIcon.SetActive(false);
                diamondIcon.SetActive(true);
                currencyLabel.text = data.dwCurrencyCostNum.ToString();
                break;
            default:
                moneyIcon.SetActive(false);
                diamondIcon.SetActive(false);
                currencyLabel.text = null;
                break;
        }
    }

    private void CloseClickHandler(GameObject go)
    {
        Close();
    }

    private void ConfirmClickHandler(GameObject go)
    {
        // With no subscribers the click does nothing, and the panel stays open either way.
        if (ConfirmEvent != null)
            ConfirmEvent(mPos, toggle.value);
    }

    private void RuleClickHandler(GameObject go)
    {
        // RuleCloseHandler is passed so the panel reappears when the popup closes.
        Assets.Scripts.Common.MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(Localization.instance.Get("DeployUpgradeRule"), 30, RuleCloseHandler);
        gameObject.SetActive(false);
    }

    private void RuleCloseHandler()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// This only deactivates the panel; subscribers and the stored position remain.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
