
/// <summary>
/// Runs only the base initialization and completes the step at once.
/// </summary>
public class NewbieGuideSetAnalyticsNewbieguideCompleteScript : NewbieGuideBaseScript 
{
    protected override void Initialize()
    {
        base.Initialize();

        CompleteHandler();
    }
}
