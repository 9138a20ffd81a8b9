/*
 * Highlights the return button of the summon beast grab panel and makes it the guide step's click
 * region. If the panel returns no button, Error is called.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSummonBeastFragmentGrabPlayerReturnScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        var returnBtn = Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.GetNewbieGuideReturnGameObject();

        if (null != returnBtn)
        {
            SetClickRegion(returnBtn);
            AddHighLightGameObject(returnBtn, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickSummonBeastFragmentGrabPlayerReturnScript初始化失败，找不到按钮");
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
