/*
 * A recipe slot that shows a good with its used and limit exchange counts, and forwards both
 * clicks and held presses on the exchange button to the RequestFusionRecipe delegate. Both paths
 * first check that the good's quality is below a configured constant, and show a not-open tip
 * otherwise. During a held press, the delegate's boolean result decides whether later repeats are
 * sent, and releasing the button re-arms them.
 */
using Assets.Scripts.Common;
using UnityEngine;
using PkgData;



public class UIFusionRecipeItem : UIDropCommonItem
{
    public UIEventListener exchangeBtn;
    public UILabel times;

    public UIFusionRecipeItem.UIFusionRecipeItemEvent RequestFusionRecipe;

    /// <summary>
    /// Cleared when the delegate returns false during a held press, so further repeats of that
    /// press are ignored; reset to true on release.
    /// </summary>
    private bool mIsCanLongPress = true;

    protected override void Awake()
    {
        base.Awake();
        this.exchangeBtn.onClick = new UIEventListener.VoidDelegate(this.ExchangeClickHandler);
        // Long-press settings for the exchange button; ExchangeLongClickHandler treats state true
        // as a press tick and false as the release.
        this.exchangeBtn.longPressLoop = true;
        this.exchangeBtn.longPressStopClick = true;
        this.exchangeBtn.longPressDuration = 0.3f;
        this.exchangeBtn.onLongPress = new UIEventListener.BoolDelegate(this.ExchangeLongClickHandler);
    }

    public override void RefreshContentByBaseGood(BaseGoods award, bool showVipFlag = false)
    {
        base.RefreshContentByBaseGood(award, showVipFlag);
        uint exchangeTimes = 0u;
        uint exchangeTimeLimit = 0u;
        uint qua = award.GetQuality();
        // Both counts start at zero and are filled through ref by quality; the localized format
        // receives the used count first, then the limit.
        MonoSingleton<LeaderCharacterManager>.GetInstance().GetRecipeExchangeTime(qua, ref exchangeTimes);
        Singleton<FusionRecipeDataManager>.GetInstance().GetRecipeExchangeTimeLimit(qua, ref exchangeTimeLimit, true);
        if (this.times != null)
        {
            this.times.text = Localization.instance.Get("FusionRecipeTimes", new object[]
            {
                exchangeTimes,
                exchangeTimeLimit
            });
        }
    }

    private void ExchangeLongClickHandler(GameObject go, bool state)
    {
        if (state)
        {
            if (!this.mIsCanLongPress)
            {
                return;
            }
            if (!this.CheckFusionEnable(this.baseGoods))
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NotOpen"), null, 1.5f, false);
                return;
            }
            // A null RequestFusionRecipe throws here, so the owning panel must assign it before
            // the slot is pressed.
            this.mIsCanLongPress = this.RequestFusionRecipe.Invoke(this.baseGoods);
        }
        else
        {
            this.mIsCanLongPress = true;
        }
    }

    private void ExchangeClickHandler(GameObject go)
    {
        if (!this.CheckFusionEnable(this.baseGoods))
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NotOpen"), null, 1.5f, false);
            return;
        }
        this.RequestFusionRecipe.Invoke(this.baseGoods);
    }

    private bool CheckFusionEnable(BaseGoods award)
    {
        // Passes only for a non-null good whose quality is strictly below the constant; with a
        // constant of 5, quality 4 passes and quality 5 does not.
        return award != null && award.GetQuality() < Singleton<GlobalConstantDataManager>.GetInstance().GetConstantValue(PkgCS.CONF_CONSTANT_VALUE_ID_MACRO.CONSTANT_COMPOSE_RECIPE_OPEN_QUALITY_NUM);
    }

    public delegate bool UIFusionRecipeItemEvent(BaseGoods good);
}
