/// <summary>
/// Initialize only calls base.Error with a message naming this class.
/// </summary>
public class NewbieGuideClickAchievementScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		base.Error("NewbieGuideClickAchievementScript已弃用");
	}
}
