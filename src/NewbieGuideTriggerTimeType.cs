/// <summary>
/// When a guide may start (NewbieGuideConf.wTriggerTime); NewbieGuideManager.CheckTriggerTime is
/// called with it at that moment. Values start at 1.
/// </summary>
public enum NewbieGuideTriggerTimeType
{
    COMMON_AWARD = 1,
    DAILY_SIGN_IN,
    DUNGEON_SUCCESS
}
