using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// 空逻辑,仅用于触发条件.
/// 点击屏幕结束引导
/// 参数意义:
/// Param[0]: 方向,0：任意方向 10:上，11:下，12:左，13:右
/// Param[1]: 动画偏移,0:居中 1:窗口x轴负方向 2:窗口x轴正方向 3:窗口y轴负方向 4:窗口y轴正方向
/// 
/// Param[4]: 计时,
///         为0表示不开启计时功能，立即开始引导，点击阻挡层结束引导
///         为大于0表示延时开始引导，再延时时间未到之前点击阻挡层，则不触发下面的动画
/// Param[5]: 计时,为0表示不自动关闭，为N表示N秒后自动关闭
///                     倒计时会暂停，直到点击阻挡层之后
/// Param[6]: 引导窗口的左右翻转
/// Param[7]: 引导窗口的上下翻转
/// 不需要别的 ,这条orm 就知道应该显示什么,关闭条件也在update中有判断
/// </summary>
public class NewbieGuideEmptyScript : NewbieGuideBaseScript
{
    /// <summary>
    /// The step ends only when the blocking layer is clicked; any timing comes from the base
    /// Update.
    /// </summary>
    protected override void Initialize()
    {
        MonoSingleton<UINewbieGuideManager>.GetInstance().screenLockControl.ModalClickEvent += ModalClickHandler;
        base.Initialize();
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void ForceClear()
    {
        MonoSingleton<UINewbieGuideManager>.GetInstance().screenLockControl.ModalClickEvent -= ModalClickHandler;
    }

    /// <summary>
    /// Unsubscribes before completing, so a repeated modal click cannot complete the step twice.
    /// </summary>
    void ModalClickHandler()
    {
        ForceClear();
        CompleteHandler();
    }
}
