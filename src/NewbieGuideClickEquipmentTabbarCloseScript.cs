/*
 * Initialize only calls Error, so no click region or highlight is set and base.Initialize is never
 * called.
 */
using UnityEngine;

public class NewbieGuideClickEquipmentTabbarCloseScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        Error("NewbieGuideClickEquipmentTabbarCloseScript已弃用");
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
