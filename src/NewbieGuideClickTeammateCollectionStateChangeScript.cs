using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// Highlights the teammate collection tab bar item chosen by Param[0], cast to uint, and makes it
/// the guide step's click region.
/// </summary>
public class NewbieGuideClickTeammateCollectionStateChangeScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().teammateCollectionControl.GetNewbieGuideTabbarItem((uint)currentConf.Param[0]);

        // A null item goes to Error and base setup is skipped.
        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);

            base.Initialize();
        }

        else
        {
            Error("NewbieGuideClickTeammateCollectionStateChangeScript初始化失败，找不到对象");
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
