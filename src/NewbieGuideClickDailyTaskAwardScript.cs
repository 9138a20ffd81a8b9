/*
 * Points the newbie guide at the daily task award button, taken from the hall register's daily
 * task control. If the button exists it becomes the click region and highlight before the base
 * setup runs; otherwise only Error is called.
 */
using UnityEngine;

public class NewbieGuideClickDailyTaskAwardScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = Assets.Scripts.Common.Singleton<UIHallManagerRegister>.GetInstance().dailyTaskControl.GetNewbieGuideAwardButton();
        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            // base.Initialize is reached only on the found-button path.
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDailyTaskAwardScript初始化失败，找不到宝箱按钮");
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
