/*
 * Guide step that takes child 0 of BuyButtonGrid, reads its UILotteryBuyButton's EventListener
 * object, and makes that object the click region and highlight. If lotteryControl is null,
 * Initialize returns without base initialization or an error.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickNewJinBiChou1Jiang : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        if (MonoSingleton<UIHallManager>.GetInstance().lotteryControl == null)
        {
            return;
        }

        // This needs the grid to have at least one child carrying UILotteryBuyButton, because
        // GetChild(0) throws on an empty grid.
        GameObject buyButton = MonoSingleton<UIHallManager>.GetInstance().lotteryControl.BuyButtonGrid.transform.GetChild(0).GetComponent<UILotteryBuyButton>().EventListener.gameObject;

        if (null != buyButton)
        {
            SetClickRegion(buyButton);
            AddHighLightGameObject(buyButton, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDeployScript初始化失败，找不到布阵按钮");
        }
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
