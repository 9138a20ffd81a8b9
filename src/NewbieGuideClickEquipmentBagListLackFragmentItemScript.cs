/*
 * Guides a click on the bag list entry for equipment whose fragments are lacking. The character
 * and focused slot come from the leader info tab. GetLackEquipmentFragmentID picks the equipment
 * ID from these and Param[0], and that ID's list entry becomes click region and highlight.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickEquipmentBagListLackFragmentItemScript : NewbieGuideBaseScript
{
    private uint id;
    protected override void Initialize()
    {
        Character character = MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.character;
        int pos = (int)MonoSingleton<UIHallManager>.GetInstance().leaderInfoTabControl.mCurFocusPosition;
        uint eid = NewbieGuideCheckTriggerConditionUtil.GetLackEquipmentFragmentID(character, pos, (uint)currentConf.Param[0]);
        GameObject go = null;
        // An ID of 0 means none was found, so the list is not queried and the Error path runs.
        if (0 != eid)
        {
            go = MonoSingleton<UIHallManager>.GetInstance().leaderEquipmentControl.GetNewbieGuideListItemGameObject(eid, true);
        }
        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickEquipmentBagListItemScript初始化失败，找不到装备");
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
