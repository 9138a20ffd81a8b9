/*
 * Guides a tap on the close button of the pay shop control held by the UIHallManagerRegister
 * singleton. The button becomes the highlighted click region, and a null button reports Error
 * without base initialization.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickLotteryCloseScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
        GameObject go = Singleton<UIHallManagerRegister>.GetInstance().payShopControl.GetNewbieGuideCloseButton();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickLotteryCloseScript初始化失败，找不到关闭按钮");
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
