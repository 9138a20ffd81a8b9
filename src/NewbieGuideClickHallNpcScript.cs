/*
 * Guides a tap on a hall NPC picked by Param[0]. While the step runs, the UI camera's event mask
 * is 0, so it matches no layer; Clear sets it to 256. ClickHandler completes the step first, then
 * passes the tapped object to the hall scene as a normal click.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickHallNpcScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().hallScene.GetNewbieGuideNpcGameObject((int)currentConf.Param[0]);

        if (null != go)
        {
            MonoSingleton<UIHallManager>.GetInstance().uiCamera.GetComponent<UICamera>().eventReceiverMask = 0;
            SetClickRegion(go);
            // False here, as in the other scripts in this set that target scene objects rather
            // than UI buttons.
            AddHighLightGameObject(go, false);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickHallNpcScript初始化失败，找不到NPC对象");
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        this.CompleteHandler();
        MonoSingleton<UIHallManager>.GetInstance().hallScene.ProcessObjClick(go);
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }

    protected override bool IsDelegateShowBlackBackground()
    {
        return false;
    }

    protected override bool IsDelegateScreenLock()
    {
        return false;
    }

    protected override void Clear()
    {
        base.Clear();
        MonoSingleton<UIHallManager>.GetInstance().uiCamera.GetComponent<UICamera>().eventReceiverMask = 256;
    }
}
