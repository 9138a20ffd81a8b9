/*
 * Guides a tap on a hall lottery box chosen by Param[0], highlighted with the flag false as a
 * scene object. ClickHandler completes the step before passing the box to the hall scene's
 * ProcessObjClick, so it is handled as on a normal tap. Unlike the NPC script, this one leaves the
 * UI camera's event mask unchanged.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickLotteryBoxScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().hallScene.GetNewbieGuideLotteryBoxObject((int)currentConf.Param[0]);

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, false);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickLotteryBoxScript初始化失败，找不到宝箱对象");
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

    protected override bool IsDelegateCameraMove()
    {
        return true;
    }
}
