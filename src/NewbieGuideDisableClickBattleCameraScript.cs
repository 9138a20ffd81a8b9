/*
 * Step that disables the BoxCollider on the battle camera button and completes at once; if there
 * is no button it reports Error.
 */
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 禁用镜头点击
/// </summary>
public class NewbieGuideDisableClickBattleCameraScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject cameraButton = MonoSingleton<UIBattleManager>.GetInstance().mainControl.GetNewbieGuideCameraGameObject();

        if (null != cameraButton)
        {
            // A button without a BoxCollider is left unchanged, but the step still completes.
            BoxCollider bc = cameraButton.GetComponent<BoxCollider>();

            if (null != bc)
            {
                bc.enabled = false;
            }

            base.Initialize();

            CompleteHandler();
        }
        else
        {
            Error("NewbieGuideDisableClickBattleCameraScript初始化失败，找不到镜头按钮");
        }
    }
}
