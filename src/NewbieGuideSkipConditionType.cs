/// <summary>
/// An event that completes the running step when its row names it (NewbieGuideScriptConf
/// .wSkipCondition; 0 names none) and the step accepts the event's parameters.
/// </summary>
public enum NewbieGuideSkipConditionType
{
    MAINUI_OPENTYPE = 1,
    SUMMONBEAST_GRAB_SUCCESS,
    TASK_SMITHY_STRENGTHEN_EQUIPMENT,
    Event23,
    OnSorcererUpLevelComplete,
    OnGetNewSummonBeast,
    OnSorcererInLeaning,
    GrowthGetAward,
    FinishOneDailyTaskPackage
}
