using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// Guides a click on a teammate collection list item chosen by two config parameters. While the
/// step waits, it removes the item's UIDragScrollView, then restores it in ClickHandler before
/// calling the base click handling.
/// </summary>
public class NewbieGuideClickTeammateCollectionListItemScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // Param[0] and Param[1] are both cast to uint. Unlike the enable-item steps, this one does
        // not scroll the list to the item.
        GameObject go =
            MonoSingleton<UIHallManager>.GetInstance().teammateCollectionControl.GetNewbieGuideListItemGameObject((uint)currentConf.Param[0], (uint)currentConf.Param[1]);

        if (null != go)
        {
            // Dropping the drag forwarder stops drags on this item from moving the list.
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
            Error("NewbieGuideClickTeammateCollectionListItemScript初始化失败，找不到Item对象");
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        if (null != go)
        {
            UIDragScrollView uiDrag = go.GetComponent<UIDragScrollView>();

            // The component is re-added only when it is absent, so clicking again does not stack
            // copies.
            if (null == uiDrag)
            {
                go.AddComponent<UIDragScrollView>();
                Debug.LogWarning("newbie allow drag!");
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
