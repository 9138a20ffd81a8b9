/*
 * Points the guide at the fusion button of the teammate item dungeon control. The button becomes
 * click region and highlight before the base setup runs. A null button leads to Error, and the
 * click-event and modal-control queries answer true.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickDungeonPanelEquipmentFusionScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().teammateItemDungeonControl.GetNewbieGuideFusionButton();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDungeonPanelEquipmentFusionScript初始化失败，找不到按钮");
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
