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

    [Fact]
    public void HuntFromTheMenuSlidesLoadsWaveModeAndPlaysTheWave()
    {
        Start();
        Do("wait 6.5", "click ClaimsButton", "click StartButton", "wait 0.5", "click LakeButton", "wait 0.5",
           "click InactiveButton", "click LakeButton", "wait 0.5", "click DuckNextButton", "wait 0.5",
           "click Weapon1ConfirmButton", "wait 0.5", "click Weapon1NextButton", "wait 0.5", "click HuntButton", "wait 0.5");
        Assert.Equal(2000 - 1500, Int("TOTAL_COIN_KEY"));
        Assert.Contains("[input off]", Screen());
        Do("wait 15");
        string screen = Screen();
        Assert.StartsWith("== WaveMode", screen);
        Assert.Contains("[HudPanel]", screen);
        Assert.Contains("DuckText: 0 / 3", screen);
        Assert.Contains("duck Duck 1.", screen);
        string time = Find("HudPanel/TimeText").GetComponent<UnityEngine.UI.Text>().text;
        Do("wait 2");
        Assert.NotEqual(time, Find("HudPanel/TimeText").GetComponent<UnityEngine.UI.Text>().text);
    }
}
