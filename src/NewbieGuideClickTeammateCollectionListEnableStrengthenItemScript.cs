using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// Guides a click on a strengthen-ready item in the teammate collection list. Initialize scrolls
/// the item into view, removes its UIDragScrollView, and sets the region and highlight.
/// ClickHandler adds the component back, if absent, before handing the click to the base handler.
/// </summary>
public class NewbieGuideClickTeammateCollectionListEnableStrengthenItemScript : NewbieGuideBaseScript
{
	protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().teammateCollectionControl.GetNewbieGuideListEnableStrengthenItemGameObject();

        if (null != go)
        {
            MonoSingleton<UIHallManager>.GetInstance().teammateCollectionControl.NewbieGuideScrollViewToShow(go);

            // With the drag forwarder gone, drags on the item no longer move the collection scroll
            // view while the step is active.
            UIDragScrollView uiDrag = go.GetComponent<UIDragScrollView>();

            if (null != uiDrag)
            {
                GameObject.Destroy(uiDrag);
            }

            SetClickRegion(go);
            AddHighLightGameObject(go, true);

            base.Initialize();
        }

        else
        {
            Error("NewbieGuideClickTeammateCollectionListEnableStrengthenItemScript初始化失败，找不到Item对象");
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        if (null != go)
        {
            UIDragScrollView uiDrag = go.GetComponent<UIDragScrollView>();

            // The component is added only when missing, so a repeated click does not add a
            // duplicate.
            if (null == uiDrag)
            {
                go.AddComponent<UIDragScrollView>();
            }
        }

        base.ClickHandler(go);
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
