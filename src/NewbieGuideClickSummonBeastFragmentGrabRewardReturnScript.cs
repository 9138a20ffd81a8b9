/*
 * Highlights the return button of the summon beast grab result control and makes it the guide
 * step's click region. If no button is found, Error is called.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSummonBeastFragmentGrabRewardReturnScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        var returnBtn = Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.GetNewbieGuideReturnGameObject();

        if (null != returnBtn)
        {
            SetClickRegion(returnBtn);
            AddHighLightGameObject(returnBtn, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickSummonBeastFragmentGrabRewardReturnScript初始化失败，找不到按钮");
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
