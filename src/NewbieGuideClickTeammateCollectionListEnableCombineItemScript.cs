/*
 * Guides a click on a combine-ready item in the teammate collection list. Initialize scrolls the
 * list so the item is shown, strips the item's UIDragScrollView so the list cannot be dragged from
 * it during the step, then sets the region and highlight. ClickHandler puts the component back
 * before passing the click to the base handler.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickTeammateCollectionListEnableCombineItemScript : NewbieGuideBaseScript
{
	protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().teammateCollectionControl.GetNewbieGuideListEnableCombineItemGameObject();

        if (null != go)
        {
            // Scrolling happens before the region and highlight are set, so they are placed on the
            // item where it ends up.
            MonoSingleton<UIHallManager>.GetInstance().teammateCollectionControl.NewbieGuideScrollViewToShow(go);

            // NGUI's UIDragScrollView forwards drags on the item to its scroll view. Removing it
            // stops the list from moving while the step waits.
            UIDragScrollView uiDrag = go.GetComponent<UIDragScrollView>();

            if (null != uiDrag)
            {
                GameObject.Destroy(uiDrag);
                Debug.LogWarning("newbie not allow drag!");
            }

            SetClickRegion(go);
            AddHighLightGameObject(go, true);

            base.Initialize();
        }

        else
        {
            Error("NewbieGuideClickTeammateCollectionListEnableCombineItemScript初始化失败，找不到Item对象");
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        if (null != go)
        {
            UIDragScrollView uiDrag = go.GetComponent<UIDragScrollView>();

            // The component is added only when none is present, so repeated clicks do not stack
            // copies.
            if (null == uiDrag)
            {
                go.AddComponent<UIDragScrollView>();
                Debug.LogWarning("newbie allow drag!");
            }
        }
        
        // The drag component is restored before the base handler processes the click.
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
