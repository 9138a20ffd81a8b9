/*
 * Step that asks NewbieGuideManager to remove the weak guide whose ID is Param[0], passing true as
 * the second argument, then completes.
 */
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 移除弱引导
/// 参数意义:
/// Param[0]: 移除弱引导ID
/// </summary>
public class NewbieGuideRemoveWeakGuideScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        MonoSingleton<NewbieGuideManager>.GetInstance().RemoveWeakGuide((uint)this.currentConf.Param[0], true);
        base.Initialize();
        CompleteHandler();
    }
}
