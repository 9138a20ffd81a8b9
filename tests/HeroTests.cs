using Assets.Scripts.Common;
using Xunit;

public class HeroTests
{
    /// <summary>The hall's deploy button shows the formation's five slots.</summary>
    [Fact]
    public void TheDeployButtonOpensTheFormationSlots()
    {
        GameHost.EnterHall();
        GameHost.Tap("/UIRoot/UIHallMainControl/deployButton");
        string screen = GameHost.Screen();
        Assert.Equal(UIHallManager.ViewType.Deploy, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
        Assert.Contains("/UIRoot/UIDeployControl/upgradeButton[4] [tap]", screen);
        Assert.DoesNotContain("/UIRoot/UIHallMainControl/deployButton", screen);
    }
}
