/*
 * Guide step that targets the hall main control's WingBtn, setting it as the click region and
 * highlighting it before the base initialization runs.
 */
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// 点击翅膀
/// </summary>
public class NewbieGuideClickYuYi : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // When mainControl is null, Initialize returns at once: no Error is reported and
        // base.Initialize does not run.
        if (MonoSingleton<UIHallManager>.GetInstance().mainControl == null)
        {
            return;
        }
        GameObject startBattleGameObject = MonoSingleton<UIHallManager>.GetInstance().mainControl.WingBtn.gameObject;

        if (null != startBattleGameObject)
        {
            SetClickRegion(startBattleGameObject);
            AddHighLightGameObject(startBattleGameObject, true);
            
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDeployScript初始化失败，找不到布阵按钮");
        }
    }

    /// <summary>
    /// Together with IsDelegateModalControl, this answers true to the base class's delegation
    /// queries.
    /// </summary>
    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
