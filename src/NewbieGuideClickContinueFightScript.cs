/*
 * Waits for a click on the continue fight button from battleBoardControl. The button becomes the
 * click region and is highlighted, then base initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideClickContinueFightScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // DependScriptIds is cleared before the lookup, so it is cleared even when the button is
        // missing and the step errors.
        currentConf.DependScriptIds = null;
        GameObject continueFightObject = Singleton<UIBattleBoardRegister>.GetInstance().battleBoardControl.GetContinueFightObject();
        if (null != continueFightObject)
        {
            base.SetClickRegion(continueFightObject);
            base.AddHighLightGameObject(continueFightObject);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickContinueFightScript初始化失败，找不到继续战斗按钮");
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
