/*
 * Drives the game's menu, store, social and ad flows through the statically imported Play helpers,
 * then checks the screen in view, PlayerPrefs values, engine flags and log lines. Each test begins
 * with Start, ToMenu or Hunt.Into, either directly or through ToEarnFreeCoins. The tests that
 * relaunch the game use quit followed by Start(false). The billing stub fails every purchase, so
 * GoogleIABManager.RaisePurchaseSucceeded is called by hand wherever a paid purchase is needed. Ad
 * supply is switched with Advertisement.available, Vungle.available and
 * AdNetwork.Interstitial.fill, and Log.Clear comes before checks that must see only the later
 * steps.
 */
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The menu: splash, first-time reward, sound, exit, back buttons, store panels.</summary>
public class MainMenuTests
{
    [Fact]
    public void SplashStaysForItsLifeTimeThenTheMenuOpensWithFirstRunDefaults()
    {
        Start();
        // The two waits bracket the splash's lifetime: it is still shown at 3.8 seconds and
        // replaced by MainMenuPanel by 4.2.
        Do("wait 3.8");
        Assert.Contains("[SplashPanel]", Screen());
        Do("wait 0.4");
        Assert.Contains("[MainMenuPanel]", Screen());
        Assert.DoesNotContain("[SplashPanel]", Screen());
        // These are the values a first run writes;
        // SavedSoundAndNoAdsAreRestoredAndNotOverwrittenByTheDefaults checks that a relaunch does
        // not put them back over saved values.
        Assert.Equal(-1, Int("SelectedBagIndex"));
        Assert.Equal(1, Int("StateIndex"));
        Assert.Equal(1, Int("LastStateUnlocked"));
        Assert.Equal("MainMenuPanel", ScreenManager.Instance.CurrentScreen);
        Assert.Equal(10, Int("Energy"));
        Assert.Equal(1, Int("Volume"));
        Assert.Equal(7, Int("BagCapacity"));
        Assert.Equal(0, Int("no_ads"));
        // With no_ads at 0, the banner is shown and an interstitial is loaded during startup.
        Assert.True(Logged("Banner shown"));
        Assert.True(Logged("Interstitial loaded"));
        Assert.True(Logged("Analytics screen: MainMenu"));
        Assert.False(Logged("Exception"));
    }

    [Fact]
    public void FirstTimeRewardBlocksClicksThenPays3500AndIsNotShownAgain()
    {
        Start();
        Do("wait 4.5", "click StoreButton", "wait 0.5");
        // At 4.5 seconds the menu is up but input is still off, so the StoreButton click is logged
        // as blocked and InAppPurchasePanel does not open.
        Assert.True(Logged("input is off"));
        Assert.DoesNotContain("[InAppPurchasePanel]", Screen());
        Do("wait 2");
        // The first-time RewardPanel is up about 7 seconds after start.
        Assert.Contains("[RewardPanel]", Screen());
        Do("click ClaimsButton", "wait 0.1");
        // Claimed 1 is stored along with the 3500 coins; after the relaunch below, the panel stays
        // away and the coins are kept.
        Assert.Equal(3500, Int("TOTAL_COIN_KEY"));
        Assert.Equal(1, Int("Claimed"));
        Assert.DoesNotContain("[RewardPanel]", Screen());
        Do("quit");
        // Start(false) relaunches with the prefs written before quitting, as the 3500 coins still
        // present afterwards show.
        Start(false);
        Do("wait 7");
        Assert.DoesNotContain("[RewardPanel]", Screen());
        Assert.Equal(3500, Int("TOTAL_COIN_KEY"));
    }

    [Fact]
    public void SoundButtonTogglesVolumeAndItsSprite()
    {
        ToMenu();
        Image sound = Find("MainMenuPanel/Buttons/SoundButton").GetComponent<Image>();
        // The pressed sprite goes with sound on (Volume 1, AudioListener.volume 1); each click
        // flips the pref, the listener volume and the sprite together.
        Assert.Equal("SoundButton pressed", sound.sprite.name);
        Do("click SoundButton", "wait 0.1");
        Assert.Equal(0, Int("Volume"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("SoundButton unpressed", sound.sprite.name);
        Do("click SoundButton", "wait 0.1");
        Assert.Equal(1, Int("Volume"));
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("SoundButton pressed", sound.sprite.name);
    }

    [Fact]
    public void SavedSoundAndNoAdsAreRestoredAndNotOverwrittenByTheDefaults()
    {
        ToMenu();
        // The test writes these prefs directly and then relaunches. Energy 4 and StateIndex 5
        // differ from the first-run 10 and 1, so any reset to the defaults would show.
        PlayerPrefs.SetInt("Volume", 0);
        PlayerPrefs.SetInt("no_ads", 1);
        PlayerPrefs.SetInt("Energy", 4);
        PlayerPrefs.SetInt("StateIndex", 5);
        Do("quit");
        Start(false);
        Do("wait 4.5");
        Assert.Equal(0, Int("Volume"));
        Assert.Equal(1, Int("no_ads"));
        Assert.Equal(4, Int("Energy"));
        Assert.Equal(5, Int("StateIndex"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("SoundButton unpressed", Find("SoundButton").GetComponent<Image>().sprite.name);
        // With no_ads at 1, the remove_ads button is gone and the banner is never shown.
        Assert.Null(Find("MainMenuPanel/Buttons/remove_ads"));
        Assert.False(Logged("Banner shown"));
    }

    [Fact]
    public void ExitAsksFirstThenQuitsSavingTheRefillTime()
    {
        ToMenu();
        Do("click ExitButton", "wait 0.5");
        Assert.Contains("[ExitPanel]", Screen());
        // NoButton only closes the dialog; QuitRequested stays false until YesButton is clicked.
        Do("click NoButton", "wait 0.1");
        Assert.Contains("[MainMenuPanel]", Screen());
        Assert.False(Engine.QuitRequested);
        Do("click ExitButton", "wait 0.5", "click YesButton");
        Assert.True(Engine.QuitRequested);
        // Quitting stores Time both in PlayerPrefs and in the prefs file on disk, so the value
        // outlasts the process.
        Assert.NotEqual("", PlayerPrefs.GetString("Time"));
        Assert.Contains("\"Time\"", File.ReadAllText(PrefsFile));
    }

    [Fact]
    public void BackButtonsReturnToTheirPanelShowingOrHidingTheDuckMesh()
    {
        ToMenu();
        // Without this flag, LakeButton opens NotEnoughCoinsPopup instead, which is what the store
        // panel test expects with 100 coins.
        PlayerPrefs.SetInt("Map1Unlocked", 1);
        Do("click StartButton", "wait 0.5", "click LakeButton", "wait 0.1");
        Assert.Contains("[SelectDuckPanel]", Screen());
        // DuckMesh exists only while SelectDuckPanel is in view, whether that panel is reached
        // going forward or by going back.
        Assert.NotNull(Find("DuckMesh"));
        Do("click SelectDuckPanel/BackButton", "wait 0.1");
        Assert.Contains("[SelectModePanel]", Screen());
        Assert.Null(Find("DuckMesh"));
        Do("click LakeButton", "click DuckNextButton", "wait 0.1");
        Assert.Contains("[SelectWeapon1ConfirmPanel]", Screen());
        Assert.Null(Find("DuckMesh"));
        Do("click SelectWeapon1ConfirmPanel/BackButton", "wait 0.1");
        Assert.Contains("[SelectDuckPanel]", Screen());
        Assert.NotNull(Find("DuckMesh"));
        Do("click SelectDuckPanel/BackButton", "click SelectModePanel/BackButton", "wait 0.1");
        Assert.Contains("[MainMenuPanel]", Screen());
    }

    [Fact]
    public void StorePanelsOpenAndLeadBackWhereTheyWereOpened()
    {
        ToMenu(100);
        PlayerPrefs.SetInt("Energy", 5);
        // Each pair is a button to click and the panel it must open. Order matters because a back
        // button leads to where the panel was opened from: InAppPurchasePanel/BackButton goes to
        // MainMenuPanel the first time and to CoinsPanel the second, and EnergyPanel/BackButton
        // goes to MainMenuPanel, then to SelectModePanel.
        string[][] steps =
        {
            new[] { "StoreButton", "InAppPurchasePanel" }, new[] { "InAppPurchasePanel/BackButton", "MainMenuPanel" },
            new[] { "MainMenuPanel/Header/CoinsPlusButton", "CoinsPanel" }, new[] { "EarnFreeCoinsButton", "EarnFreeCoinsPanel" },
            new[] { "EarnFreeCoinsPanel/BackButton", "CoinsPanel" }, new[] { "CoinsPanel/InAppPurchasesButton", "InAppPurchasePanel" },
            new[] { "InAppPurchasePanel/BackButton", "CoinsPanel" }, new[] { "CoinsPanel/BackButton", "MainMenuPanel" },
            new[] { "EnergyContainer/PlusButton", "EnergyPanel" }, new[] { "EnergyPanel/BackButton", "MainMenuPanel" },
            new[] { "StartButton", "SelectModePanel" }, new[] { "SelectModePanel/Status/EnergyPlusButton", "EnergyPanel" },
            new[] { "EnergyPanel/BackButton", "SelectModePanel" }, new[] { "LakeButton", "NotEnoughCoinsPopup" },
            new[] { "GetCoinsButton", "CoinsPanel" }, new[] { "CoinsPanel/BackButton", "SelectModePanel" },
        };
        foreach (string[] step in steps)
        {
            Do("click " + step[0], "wait 0.5");
            Assert.Contains("[" + step[1] + "]", Screen());
        }
    }
}

/// <summary>Purchases, Rate and More, Facebook, Twitter, the leaderboard.</summary>
public class StoreAndLinksTests
{
    [Fact]
    public void CoinPacksAreUnpaidUntilTheBillingSaysPaid()
    {
        ToMenu(100);
        // Both packs first fail as unpaid, leaving the coins at 100.
        Do("click StoreButton", "wait 0.5", "click coins_3000", "click coins_75000", "wait 0.1");
        Assert.True(Logged("purchase of coins_3000 not paid"));
        Assert.True(Logged("purchase of coins_75000 not paid"));
        Assert.Equal(100, Int("TOTAL_COIN_KEY"));
        GoogleIABManager.RaisePurchaseSucceeded("coins_3000");
        GoogleIABManager.RaisePurchaseSucceeded("coins_75000");
        // Once billing reports both paid, the total is 100 + 3000 + 75000 = 78100, and coins_75000
        // is then consumed.
        Assert.Equal(78100, Int("TOTAL_COIN_KEY"));
        Assert.True(Logged("coins_75000 consumed"));
        // A coin pack does not set no_ads.
        Assert.Equal(0, Int("no_ads"));
    }

    [Fact]
    public void PaidRemoveAdsHidesTheBannerAndTheButton()
    {
        ToMenu();
        Do("click MainMenuPanel/Buttons/remove_ads", "wait 0.5");
        Assert.True(Logged("purchase of remove_ads not paid"));
        Assert.Equal(0, Int("no_ads"));
        Assert.NotNull(Find("MainMenuPanel/Buttons/remove_ads"));
        // A paid remove_ads sets no_ads to 1, hides the banner and removes the button at once,
        // with no wait needed.
        GoogleIABManager.RaisePurchaseSucceeded("remove_ads");
        Assert.Equal(1, Int("no_ads"));
        Assert.True(Logged("Banner hidden"));
        Assert.Null(Find("MainMenuPanel/Buttons/remove_ads"));
        Assert.Equal(3500, Int("TOTAL_COIN_KEY"));
    }

    [Fact]
    public void RateAndMoreOpenTheirMarketLinks()
    {
        ToMenu();
        Do("click RateButton", "wait 0.5", "click MoreButton", "wait 0.5");
        // Logged matches part of a line, so only the start of each market link is checked, not the
        // app id or the search term.
        Assert.True(Logged("OpenURL: market://details?id="));
        Assert.True(Logged("OpenURL: market://search?q="));
    }

    [Fact]
    public void FacebookButtonOpensTheGamePage()
    {
        ToMenu();
        Do("click FacebookButton", "wait 0.5");
        Assert.True(Logged("OpenURL: " + FacebookIntegration.Instance.facebookPage));
    }

    [Fact]
    public void TwitterPostPaysItsRewardOnlyOnce()
    {
        ToMenu(100);
        Do("click CoinsPlusButton", "wait 0.5", "click EarnFreeCoinsButton", "click TwitterButton");
        Assert.True(Logged("Twitter: posted"));
        // The first post pays 100 coins (100 + 100 = 200); the second, checked after Log.Clear, is
        // still posted but pays nothing.
        Assert.Equal(200, Int("TOTAL_COIN_KEY"));
        Log.Clear();
        Do("click TwitterButton");
        Assert.True(Logged("Twitter: posted"));
        Assert.Equal(200, Int("TOTAL_COIN_KEY"));
    }

    [Fact]
    public void WithRewardPerPostEveryTwitterPostPays()
    {
        ToMenu(100);
        TwitterIntegration.Instance.rewardPerPost = true;
        Do("click CoinsPlusButton", "wait 0.5", "click EarnFreeCoinsButton", "click TwitterButton", "click TwitterButton");
        // With rewardPerPost on, both posts pay: 100 + 100 + 100 = 300.
        Assert.Equal(300, Int("TOTAL_COIN_KEY"));
    }

    [Fact]
    public void LeaderboardSignsInAndSubmitsOnlyAScoreAboveTheStoredOne()
    {
        ToMenu();
        // TOTAL_SCORE_KEY is the score offered and leaderboard_best_score the stored best; 250
        // beats the empty store, so it is sent.
        PlayerPrefs.SetInt("TOTAL_SCORE_KEY", 250);
        Do("click LeaderboardButton", "wait 0.5");
        Assert.True(Logged("Play Games: signed in"));
        Assert.True(Logged("Play Games: score 250 submitted"));
        Assert.True(Logged("Leaderboard leaderboard_best_score: 250"));
        Assert.Equal(250, Int("leaderboard_best_score"));
        Log.Clear();
        Do("click LeaderboardButton", "wait 0.5");
        // The same 250 is not above the stored best, so nothing is submitted this time.
        Assert.False(Logged("submitted"));
        PlayerPrefs.SetInt("TOTAL_SCORE_KEY", 400);
        // 400 beats 250, so it is submitted and the board shows 400.
        Do("click LeaderboardButton", "wait 0.5");
        Assert.True(Logged("Play Games: score 400 submitted"));
        Assert.True(Logged("Leaderboard leaderboard_best_score: 400"));
    }
}

/// <summary>Rewarded videos and interstitials.</summary>
public class AdsTests
{
    /// <summary>
    /// Opens EarnFreeCoinsPanel from the main menu with the given coin total.
    /// </summary>
    static void ToEarnFreeCoins(int coins)
    {
        ToMenu(coins);
        Do("click CoinsPlusButton", "wait 0.5", "click EarnFreeCoinsButton", "wait 0.1");
    }

    [Fact]
    public void RewardedVideoPays50CoinsAndShowsTheMessage()
    {
        ToEarnFreeCoins(100);
        Do("click VideoButton", "wait 0.1");
        Assert.True(Logged("Unity Ads: video rewardedVideo watched"));
        // 100 + 50 = 150. The message is gone 2.5 seconds later, and a second video pays again,
        // bringing the total to 200.
        Assert.Equal(150, Int("TOTAL_COIN_KEY"));
        Assert.Contains("RewardMessage: +50 coins!", Screen());
        Do("wait 2.5");
        Assert.DoesNotContain("RewardMessage", Screen());
        Do("click VideoButton", "wait 0.1");
        Assert.Equal(200, Int("TOTAL_COIN_KEY"));
    }

    [Fact]
    public void VungleTakesOverWithoutUnityAdsAndTheButtonGreysWithNoVideo()
    {
        ToEarnFreeCoins(100);
        // With Unity Ads unavailable, the video button falls back to Vungle, which pays the same
        // 50, for 150.
        Advertisement.available = false;
        Do("click VideoButton");
        Assert.True(Logged("Vungle: video watched"));
        Assert.False(Logged("Unity Ads: video"));
        Assert.Equal(150, Int("TOTAL_COIN_KEY"));
        Button button = Find("EarnFreeCoinsPanel/VideoButton").GetComponent<Button>();
        Assert.False(button.interactable); // InteractViaButton: Unity Ads has none
        Do("wait 0.1");
        Assert.True(button.interactable); // VideoButtonUpdate: Vungle has one
        // Once Vungle has no video either, the button turns black and is not interactable, the
        // click is refused and the coins stay at 150.
        Vungle.available = false;
        Do("wait 0.1", "click VideoButton", "wait 0.1");
        Assert.Equal(Color.black, button.GetComponent<Image>().color);
        Assert.True(Logged("VideoButton is not interactable"));
        Assert.Equal(150, Int("TOTAL_COIN_KEY"));
    }

    [Fact]
    public void VideoAfterACompletedWaveDoublesItsCoins()
    {
        Hunt.Into("WaveMode", ("TOTAL_COIN_KEY", 100));
        // Killing three ducks completes the wave, whose payout is 30 coins, for a total of 130.
        foreach (Duck duck in GameObject.FindGameObjectsWithTag("Duck").Take(3).Select(d => d.GetComponent<Duck>()))
            duck.Die();
        Do("wait 5.5");
        Assert.Contains("Amount: 30", Screen());
        Assert.Equal(130, Int("TOTAL_COIN_KEY"));
        // The video doubles the wave's coins: another 30 gives 160, and Amount shows 60.
        Do("click SeasonCompletedMessage/VideoButton", "wait 0.1");
        Assert.True(Logged("Unity Ads: video rewardedVideo watched"));
        Assert.Equal(160, Int("TOTAL_COIN_KEY"));
        Assert.Contains("Amount: 60", Screen());
        Assert.NotNull(Find("SeasonCompletedMessage/DoubledCoinsMessage"));
    }

    [Fact]
    public void InterstitialBeforeTheHuntThenGoogleLoadsTheScene()
    {
        ToMenu();
        PlayerPrefs.SetString("SceneName", "WaveMode");
        // With SceneName set to WaveMode, the interstitial comes first, then LoadingPanel, and
        // WaveMode is the active scene 12 seconds later.
        Do("key L", "wait 4");
        Assert.True(Logged("Interstitial shown"));
        // ReturnCode is 0 on this scene-load path and 1 on the popup path below; the 5 preset in
        // the next test survives because no interstitial is shown.
        Assert.Equal(0, Int("ReturnCode"));
        Assert.Contains("[LoadingPanel]", Screen());
        Do("wait 12");
        Assert.Equal("WaveMode", Engine.ActiveScene);
    }

    [Fact]
    public void WithoutALoadedInterstitialTheHuntLoadsDirectly()
    {
        ToMenu();
        // Turning fill off and reloading leaves no interstitial loaded, so ToScene goes straight
        // to WaveMode.
        AdNetwork.Interstitial.fill = false;
        AdsIntegration.Instance.LoadInterstitial();
        PlayerPrefs.SetInt("ReturnCode", 5);
        ToScene("WaveMode");
        Assert.False(Logged("Interstitial shown"));
        Assert.Equal(5, Int("ReturnCode"));
    }

    [Fact]
    public void InterstitialAfterAPopupThenGoogleOpensThePopup()
    {
        Hunt.Into("WaveMode");
        Advertisement.available = false;
        Log.Clear();
        // By 48.5 seconds into the hunt GameOverPopup is due; with an interstitial loaded, the
        // interstitial is shown first and Trigger records which popup opens after it.
        Do("wait 48.5");
        Assert.True(Logged("Interstitial shown"));
        Assert.Equal(1, Int("ReturnCode"));
        Assert.Equal("GameOverPopup", PlayerPrefs.GetString("Trigger"));
        Assert.Contains("[GameOverPopup]", Screen());
        // The popup's Escape points back to the popup itself.
        Assert.Equal("GameOverPopup", ScreenManager.GetChild("Canvas", "GameOverPopup").GetComponent<Escape>().goBackPanel);
    }

    [Fact]
    public void PopupOpensWithoutAnInterstitialWhenNoneIsLoadedOrAdsAreOff()
    {
        Hunt.Into("WaveMode");
        AdNetwork.Interstitial.fill = false;
        Advertisement.available = false;
        AdsIntegration.Instance.LoadInterstitial();
        Log.Clear();
        Do("wait 48.5");
        Assert.False(Logged("Interstitial shown"));
        Assert.Contains("[GameOverPopup]", Screen());

        // The second case starts a fresh hunt with no_ads set to 1, so neither an interstitial nor
        // a video comes before the popup.
        Hunt.Into("WaveMode");
        PlayerPrefs.SetInt("no_ads", 1);
        Advertisement.available = false;
        Log.Clear();
        Do("wait 48.5");
        Assert.False(Logged("Interstitial shown"));
        Assert.False(Logged("video shown"));
        Assert.Contains("[GameOverPopup]", Screen());
    }
}
