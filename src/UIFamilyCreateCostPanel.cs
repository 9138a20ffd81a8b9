/*
 * Shows what creating a family costs in diamonds and money next to the leader's current amounts,
 * and lets the player go back to the description step or move on. Awake reads the cost from
 * FamilyConstDataManager and the balances from LeaderCharacterManager once, fills the labels and
 * icons, and binds both buttons. The Next click reads the cost again and raises onNextClick only
 * when both balances cover it. OnDestroy unloads whatever icon textures are still attached.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UIFamilyCreateCostPanel : MonoBehaviour
{
    public delegate void NextDelegate();

    public UILabel confirmLabel;
    public UILabel diamondCost;
    public UILabel moneyCost;
    public UILabel currentDiamond;
    public UILabel currentMoney;
    public UITexture diamondIcon;
    public UITexture moneyIcon;

    public UIEventListener NextBtn;
    public UIEventListener PrevBtn;
    public NextDelegate onNextClick;

    public delegate void PrevBtnDelegate(FamilyCreatePanelType type);

    public PrevBtnDelegate onPrevBtnClick;
    private void Awake()
    {
        ushort diamondCost = FamilyConstDataManager.GetInstance().createData.wDiamondCost;
        uint moneyCost = FamilyConstDataManager.GetInstance().createData.dwMoneyCost;
        // Balances are read once here, so the labels and colours keep these values until the panel
        // is built again.
        int currentDiamond = LeaderCharacterManager.GetInstance().mDiamond;
        int currentMoney = LeaderCharacterManager.GetInstance().mMoney;

        confirmLabel.text = Localization.instance.Get("FamilyCreateCostLabel", diamondCost, moneyCost);
        this.diamondCost.text = diamondCost.ToString();
        this.moneyCost.text = moneyCost.ToString();

        this.currentDiamond.text = currentDiamond.ToString();
        this.currentMoney.text = currentMoney.ToString();

        // A balance turns white only when it covers the cost; otherwise the label keeps the colour
        // it already has. For example, 80 diamonds against a cost of 100 stays uncoloured.
        if (currentDiamond >= diamondCost)
        {
            this.currentDiamond.color = Color.white;
        }
        if (currentMoney >= moneyCost)
        {
            this.currentMoney.color = Color.white;
        }

        // An icon is loaded from the pool only when none is set, so a texture already assigned on
        // the object is kept.
        if (diamondIcon != null && diamondIcon.mainTexture == null)
        {
            diamondIcon.mainTexture = UIResourcesPool.GetInstance().GetCommonIconTexture(UIResourcesPool.CommonIconType.Diamond);
        }

        if (moneyIcon != null && moneyIcon.mainTexture == null)
        {
            moneyIcon.mainTexture = UIResourcesPool.GetInstance().GetCommonIconTexture(UIResourcesPool.CommonIconType.Money);
        }

        NextBtn.onClick = OnNextHandler;
        PrevBtn.onClick = OnPrevHandler;
    }

    private void OnDestroy()
    {
        // Any texture still on an icon is unloaded here, whether Awake loaded it from the pool or
        // it was already assigned.
        if (diamondIcon != null && diamondIcon.mainTexture != null)
        {
            Resources.UnloadAsset(diamondIcon.mainTexture);
            diamondIcon.mainTexture = null;
        }

        if (moneyIcon != null && moneyIcon.mainTexture != null)
        {
            Resources.UnloadAsset(moneyIcon.mainTexture);
            moneyIcon.mainTexture = null;
        }
    }


    private void OnPrevHandler(GameObject go)
    {
        if (onPrevBtnClick != null)
        {
            // Back from the cost step leads to the description step.
            onPrevBtnClick(FamilyCreatePanelType.Des);
        }
    }

    private void OnNextHandler(GameObject go)
    {
        uint searchCostMoney = FamilyConstDataManager.GetInstance().createData.dwMoneyCost;
        int searchCostDiamond = FamilyConstDataManager.GetInstance().createData.wDiamondCost;

        // The diamond check runs first and the && stops at the first failure, so at most one
        // shortage tip shows per click. Money is cast to int before it is compared with the int
        // balance.
        if (CheckDiamond(searchCostDiamond) && CheckMoney((int)searchCostMoney) && onNextClick != null)
        {
            onNextClick();
        }
    }


    /// <summary>
    /// Returns false and shows the money-shortage tip when the leader's money is below value; a
    /// balance equal to the cost passes.
    /// </summary>
    bool CheckMoney(int value)
    {
        if (LeaderCharacterManager.GetInstance().mMoney < value)
        {
            string str = Localization.instance.Get("MoneyShortage");
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(str, null);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same rule as CheckMoney, applied to diamonds.
    /// </summary>
    bool CheckDiamond(int value)
    {
        if (LeaderCharacterManager.GetInstance().mDiamond < value)
        {
            string str = Localization.instance.Get("DiamondShortage");
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(str, null);
            return false;
        }
        return true;
    }
}
