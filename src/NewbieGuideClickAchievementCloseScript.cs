/// <summary>
/// Initialize only calls base.Error with a message naming this class.
/// </summary>
public class NewbieGuideClickAchievementCloseScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		base.Error("NewbieGuideClickAchievementCloseScript已弃用");
	}
}
