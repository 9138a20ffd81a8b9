using Assets.Scripts.Common;
using Xunit;

public class HallTests
{
    [Fact]
    public void TheHallOpensOnItsMainViewAfterTheRoleLogsIn()
    {
        GameHost.EnterHall();
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIHallMainControl/backpackButton [tap]", screen);
        Assert.Contains("/UIRoot/UIHallMainControl/friendButton [tap]", screen);
        Assert.Equal(UIHallManager.ViewType.Default, MonoSingleton<UIHallManager>.GetInstance().currentViewType);
    }
}
