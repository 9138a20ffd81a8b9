/*
 * Guide step for the battle camera, driven by Param[0]. When it is 0, the step switches the camera
 * and completes without any click. Otherwise it highlights the camera button and waits for the
 * player to click it.
 */
using UnityEngine;

public class NewbieGuideClickBattleCameraScript : NewbieGuideBaseScript
{
    public NewbieGuideClickBattleCameraScript()
    {
    }

    protected override void Initialize()
    {
        // With Param[0] at 0 the order is: switch to camera index Param[1], reset the main
        // camera's FixedCamera rotation, initialize, then complete.
        if (base.currentConf.Param[0] == 0)
        {
            Assets.Scripts.Common.MonoSingleton<UIBattleManager>.GetInstance().mainControl.SwitchCamera((int) base.currentConf.Param[1]);
            Camera.main.GetComponent<FixedCamera>().ResetCameraRotation();
            base.Initialize();
            base.CompleteHandler();
        }
        else
        {
            GameObject newbieGuideCameraGameObject = Assets.Scripts.Common.MonoSingleton<UIBattleManager>.GetInstance().mainControl.GetNewbieGuideCameraGameObject();
            if (null != newbieGuideCameraGameObject)
            {
                base.SetClickRegion(newbieGuideCameraGameObject);
                base.AddHighLightGameObject(newbieGuideCameraGameObject, true);
                base.Initialize();
            }
            else
            {
                base.Error("NewbieGuideClickBattleCameraScript初始化失败，找不到相机按钮");
            }
        }
    }

    protected override bool IsDelegateClickEvent()
    {
        // Must agree with Initialize: only the Param[0] value of 0, which completes without a
        // click, turns click delegation off.
        if (base.currentConf.Param[0] == 0)
        {
            return false;
        }
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
