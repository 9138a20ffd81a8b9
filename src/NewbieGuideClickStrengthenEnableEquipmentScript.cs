/*
 * Asks the leader info tab control for an equipment entry that can be strengthened and makes it
 * the guide step's click region and highlight. If there is none, the step calls Error instead of
 * running base setup.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickStrengthenEnableEquipmentScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.GetNewbieGuideStrengthenEnableEquipment();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);

            base.Initialize();
        }

        else
        {
            Error("NewbieGuideClickStrengthenEnableEquipmentScript初始化失败，找不到可强化的装备");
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
