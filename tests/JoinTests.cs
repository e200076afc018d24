using UnityEngine;
using Xunit;
using static Play;

/// <summary>The four places of the first commit that did not meet, now joined.</summary>
public class JoinTests
{
    [Fact]
    public void ChosenStatePlacesThePlayerAtItsSpawnPointWithItsRoutes()
    {
        ToGame("InfinityMode");
        ScreenManager.SetActive("Canvas", "SelectInfinityPanel");
        Do("click GState 5", "wait 0.1");
        Player player = GameObject.FindWithTag("Player").GetComponent<Player>();
        DuckManager manager = GameObject.Find("DuckManager").GetComponent<DuckManager>();
        Route route = GameObject.Find("Routes (5)").GetComponent<Route>();
        Assert.Equal(5, Int("StateIndex"));
        Assert.Equal(player.playerPositions[4].transform.position, player.transform.position);
        Assert.Same(route.positions[0], manager.routes[0]);
        Assert.Same(route.positions[1], manager.routes[1]);
        Assert.Same(route.positions[2], manager.lake);
    }

    [Fact]
    public void ZoomNarrowsTheViewAndZoomingOutBelowTheFirstLeavesZoom()
    {
        ToGame("WaveMode");
        Do("click ZoomButton", "wait 3");
        float zoomed = Camera.main.fieldOfView;
        Assert.True(zoomed < 45, "zoomed field of view " + zoomed);
        Assert.DoesNotContain("crosshair:", Screen());
        Do("click ZoomInButton", "wait 3");
        Assert.True(Camera.main.fieldOfView < zoomed - 5);
        Do("click ZoomOutButton", "click ZoomOutButton", "click ZoomOutButton", "wait 4");
        Assert.True(Camera.main.fieldOfView > 55);
        Assert.Contains("crosshair:", Screen());
    }

    [Fact]
    public void FirstShotInTheEndlessModeOpensTheUpgradeMessageUntilItIsClosed()
    {
        ToGame("InfinityMode");
        GameObject message = GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>()._MessageUpgradeImage;
        Assert.False(message.activeSelf);
        Do("wait 1", "key F");
        Assert.True(message.activeSelf);
        Assert.DoesNotContain("crosshair:", Screen());
        Do("click OkButton", "wait 0.1");
        Assert.False(message.activeSelf);
        Assert.Contains("crosshair:", Screen());
    }

    [Fact]
    public void BuyingEnergyStoresTheCountedTotalAndCostsWhatWasAdded()
    {
        ToMenu(1000);
        PlayerPrefs.SetInt("Energy", 3);
        Do("wait 0.1", "click EnergyContainer/PlusButton", "wait 0.5", "click EnergyBuyButton", "wait 0.5", "click EnergyUpButton", "click EnergyConfirmButton", "wait 0.1");
        Assert.Equal(4, Int("Energy"));
        Assert.Equal(900, Int("TOTAL_COIN_KEY"));
        Do("click EnergyUpButton");
        Assert.Contains("5 / 7", Screen());
    }
}
