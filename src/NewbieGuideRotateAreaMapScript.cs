/*
 * Step that stores Param[0] in UICommonManager.lastAreaMapRotateAngle and completes at once.
 */
using Assets.Scripts.Common;

/// <summary>
/// 参数0 -180~180 旋转角度
/// </summary>
public class NewbieGuideRotateAreaMapScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        MonoSingleton<UICommonManager>.GetInstance().lastAreaMapRotateAngle = this.currentConf.Param[0];

        base.Initialize();

        CompleteHandler();
    }
}
