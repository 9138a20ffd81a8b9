/*
 * Step that calls NewbieGuideHideUI on the world boss main control and then completes at once.
 */
using Assets.Scripts.Common;

/// <summary>
/// 隐藏世界boss帮助按钮等非指定ui
/// </summary>
public class NewbieGuideHideWorldBossUIScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        MonoSingleton<UIWorldBossManager>.GetInstance().mainControl.NewbieGuideHideUI();

        base.Initialize();

        CompleteHandler();
    }
}
