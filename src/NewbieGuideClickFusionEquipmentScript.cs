/*
 * Guides a click on a fusion list item chosen by Param[0]. The item is stored in the go field,
 * scrolled into view, and then set as click region and highlight. When clicked, its drag-scroll
 * press state is cleared before the base click handling.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickFusionEquipmentScript : NewbieGuideBaseScript
{
    private GameObject go;
    protected override void Initialize()
    {
        if (null != Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl)
        {
            go = Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl.GetNewbieGuideListItemGameObject((uint)currentConf.Param[0], true);
        }
        
        if (null != go)
        {
            // Scrolls the list so the item is visible before it becomes the click region and
            // highlight.
            Singleton<UIHallManagerRegister>.GetInstance().fusionCollectionCommonControl.NewbieGuideScrollViewToShow(go);
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickFusionEquipmentScript初始化失败，找不到装备");
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        // The parameter go hides the field of the same name, so the press state is cleared on the
        // object passed in.
        if (null != go)
        {
            UIDragScrollView dragView = go.GetComponent<UIDragScrollView>();
            if (null != dragView)
            {
                dragView.SetIsPress(false);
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
