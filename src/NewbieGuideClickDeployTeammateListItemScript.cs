/*
 * Guides a click on a teammate list item chosen by Param[0]. Initialize is left empty; Update does
 * the lookup each frame instead, and once the item exists it sets the click region and highlight
 * and calls base.Initialize. ClickHandler clears the item's drag-scroll press state before the
 * base click handling.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickDeployTeammateListItemScript : NewbieGuideBaseScript
{
    private GameObject go;
    protected override void Initialize()
    {

    }

    protected override void Update()
    {
        // While isInitialize is false the lookup repeats on every Update. A missing item is not
        // reported as an error; it is just tried again next frame.
        if (!isInitialize)
        {
            go = Singleton<UIHallManagerRegister>.GetInstance().characterListControl.GetNewbieGuideTeammateListItem((uint)currentConf.Param[0]);
            if (null != go)
            {
                SetClickRegion(go);
                AddHighLightGameObject(go, true);
                base.Initialize();
            }
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        if (null != go)
        {
            UIDragScrollView dragView = go.GetComponent<UIDragScrollView>();
            if (null != dragView)
            {
                // Clears the scroll view's press state on the clicked item before the guide passes
                // the click on.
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
