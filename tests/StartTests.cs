using UnityEngine;
using Xunit;
using static Play;

public class StartTests
{
    [Fact]
    public void SplashGivesWayToTheMainMenuWithFirstRunDefaults()
    {
        Start();
        Assert.Contains("[SplashPanel]", Screen());
        Do("wait 4.5");
        string screen = Screen();
        Assert.DoesNotContain("[SplashPanel]", screen);
        Assert.Contains("[MainMenuPanel]", screen);
        Assert.Equal(10, Int("Energy"));
        Assert.Equal(1, Int("Volume"));
        Assert.Equal(7, Int("BagCapacity"));
        Assert.Equal(0, Int("no_ads"));
        Assert.True(Logged("Banner shown"));
        Assert.True(Logged("Interstitial loaded"));
        Assert.True(Logged("Analytics screen: MainMenu"));
    }
}
