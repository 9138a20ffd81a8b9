/// <summary>The awards of one day of a sign-in calendar.</summary>
public class DailySignInAwardList
{
    public ListView<CommAwardInfo> listAward = new ListView<CommAwardInfo>();
}
