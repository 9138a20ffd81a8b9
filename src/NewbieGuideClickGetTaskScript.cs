/*
 * Guides a tap on the trunk task text button in the hall. Initialize registers the trunk task
 * control, shows the description of the task whose ID is Param[0], and highlights the button.
 * Clear hides that description and calls UnRegisterTrunkTaskControl, pairing with the
 * registration.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickGetTaskScript : NewbieGuideBaseScript
{	
	protected override void Initialize()
	{
        MonoSingleton<UIHallManager>.GetInstance().RegisterTrunkTaskControl();

        GameObject go = null;
        if (null != MonoSingleton<UIHallManager>.GetInstance().trunkTaskControl && null != MonoSingleton<UIHallManager>.GetInstance().trunkTaskControl.textBtn)
        {
            go = MonoSingleton<UIHallManager>.GetInstance().trunkTaskControl.textBtn.gameObject;
        }

        if (null != go && null != MonoSingleton<UIHallManager>.GetInstance().trunkTaskControl)
        {
            // The description is optional: with no config or an empty Param, the button is still
            // highlighted, just without text.
            if (null != currentConf && null != currentConf.Param && currentConf.Param.Length > 0)
            {
                uint taskID = currentConf.Param[0];
                string taskDesc = Singleton<NewbieGuideDataManager>.GetInstance().GetTaskDesc(taskID);
                MonoSingleton<UIHallManager>.GetInstance().trunkTaskControl.ShowNewbieGuide(taskDesc);
            }

            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickGetTaskScript初始化失败，找不到文本按钮");
        }
    }

    /// <summary>
    /// Does not call the base method; it only clears clickDelegate and ignores go.
    /// </summary>
    protected override void TransferClickEvent(GameObject go)
    {
        clickDelegate = null;
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }

    protected override void Clear()
    {
        base.Clear();

        // Null-checked so Clear also works after an Initialize that found no control.
        if (null != MonoSingleton<UIHallManager>.GetInstance().trunkTaskControl)
        {
            MonoSingleton<UIHallManager>.GetInstance().trunkTaskControl.HideNewbieGuide();
        }

        MonoSingleton<UIHallManager>.GetInstance().UnRegisterTrunkTaskControl(false);
    }
}
