/*
 * Guides a press on the strengthen object of the leader equipment info. Unlike the click steps
 * here, it answers true to IsDelegatePressEvent instead of IsDelegateClickEvent, along with modal
 * control. A null object leads to Error.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickEquipmentStrengthenConfirmScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.equipmentInfo.GetNewbieGuideStrengthenGameObject();
        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickEquipmentStrengthenConfirmScript初始化失败，找不到确定按钮");
        }
    }

    protected override bool IsDelegatePressEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
