/*
 * Casts friendMgrControl to UIFriendMgrControl to reach its back button, then sets it as click
 * region and highlight. When the button is null it returns quietly, with no Error call.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickFriendCloseScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = (MonoSingleton<UIHallManager>.GetInstance().friendMgrControl as UIFriendMgrControl).backButton;
        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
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
