using UnityEngine;
using Kopio.JsonFx;
using ProtoTable;
using Scripts.UI;
using GameClient;
using Assets.Scripts.Model;
using Assets.Scripts.Common;
using Assets.Scripts.Net;

/// <summary>
/// Guide step for the battle evaluation screen's go-to-next button; evaluationControl must already
/// exist.
/// </summary>
public class NewbieGuideClickBattleEvaluationGoToNextScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIBattleManager>.GetInstance().evaluationControl.GetNewbieGuideGoToNextButton();

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickBattleEvaluationReturnHallScript初始化失败，找不到返回按钮");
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
