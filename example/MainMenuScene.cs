using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The "MainMenu" scene: the persistent services, the splash, the main menu and the chain of
/// selection panels (mode, duck, weapon, wave or state) that leads to a hunt, plus the shared
/// store panels.
/// </summary>
public static class MainMenuScene
{
    public static void Build()
    {
        // Persistent services, each on its own root object; a later copy destroys itself.
        GameObject adsObject = Kit.Obj("AdsIntegration");
        AdsIntegration ads = Kit.Add<AdsIntegration>(adsObject, a => { a.bannerID = "banner-placement"; a.interstitialID = "interstitial-placement"; });
        Kit.Add<Google>(adsObject, g => g.ads = ads);
        Kit.Add<VideoAdsIntegration>(Kit.Obj("VideoAdsIntegration"), v => { v.gameID = "1000001"; v.placementID = "rewardedVideo"; });
        Kit.Add<VungleAdsIntegration>(Kit.Obj("VungleAdsIntegration"), v => v.appID = "vungle-app-id");
        Kit.Add<InAppPurchase>(Kit.Obj("InAppPurchase"), p => p.key = "billing-public-key");
        Kit.Add<LeaderboardIntegration>(Kit.Obj("LeaderboardIntegration"), l =>
        {
            l.leaderboardID = "leaderboard_best_score"; l.scoreData = "TOTAL_SCORE_KEY"; l.authenticate = false;
        });
        Kit.Add<TwitterIntegration>(Kit.Obj("TwitterIntegration"), t =>
        {
            t.twitterKey = "twitter-key"; t.twitterSecret = "twitter-secret";
            t.title = "I'm hunting ducks on the lake!"; t.rateUs = "Join the hunt and rate us.";
            t.coinData = "TOTAL_COIN_KEY"; t.coinReward = 100; t.rewardPerPost = false;
        });
        Kit.Add<FacebookIntegration>(Kit.Obj("FacebookIntegration"), f => f.facebookPage = "https://www.facebook.com/duckhuntinggame");
        LiveTime liveTime = Kit.Add<LiveTime>(Kit.Obj("LiveTime"), l => l.refillTime = 300);
        Kit.Add<GoogleAnalyticsV3>(Kit.Obj("GoogleAnalyticsV3"));

        // Scene objects.
        Kit.Add<EventSystem>(Kit.Obj("EventSystem"));
        GameObject tmObject = Kit.Obj("TransitionManager");
        Kit.Add<AudioSource>(tmObject);
        TransitionManager tm = Kit.Add<TransitionManager>(tmObject);
        tm.BackGroundMusic = Kit.Add<AudioSource>(Kit.Obj("BackgroundMusic"), a => a.clip = Kit.Clip("menu music", 60));
        Kit.Add<Developer>(Kit.Obj("Developer"));
        GameObject duckMesh = Kit.Obj("DuckMesh", null, false);
        Kit.Add<Rotator>(duckMesh, r => r.rotation = new Vector3(0, 45, 0));

        GameObject canvas = Kit.Obj("Canvas");
        // The slide that starts a hunt from the selection panels (the bag and hunt buttons' Move).
        GameObject hunt = Slide(canvas, "HuntTransition");

        GameObject splash = Kit.Panel(canvas, "SplashPanel", !ScreenManager.SplashShown, false);
        Kit.Label(splash, "Title", "Welcome, hunter");
        Kit.Label(splash, "Subtitle", "Loading...");

        // Main menu: child 0 the header, child 1 the button bar (child 9 remove_ads), child 2 the
        // Move of key L.
        GameObject menu = Kit.Panel(canvas, "MainMenuPanel", true);
        GameObject header = Kit.Obj("Header", menu);
        Kit.Label(header, "Title", "Main menu");
        SharedPanels.Coins(header);
        Kit.Trans(header, tm, "CoinsPlusButton");
        Text score = Kit.Label(header, "ScoreText");
        Kit.Add<MonitorScore>(score.gameObject, m => { m.text = score; m.data = "TOTAL_SCORE_KEY"; });
        GameObject energy = Kit.Obj("Energy", header);
        Text energyText = Kit.Label(energy, "EnergyText");
        Kit.Trans(Kit.Obj("EnergyContainer", energy), tm, "EnergyPlusButton", null, "PlusButton");
        liveTime.text = Kit.Label(energy, "RefillTime", "05 : 00");
        // Back from a game, the kept LiveTime counts down on this menu's label.
        if (LiveTime.Instance) LiveTime.Instance.text = liveTime.text;
        Kit.Add<MonitorEnergy>(energy, m => { m.text = energyText; m.data = "Energy"; });
        Kit.Add<MonitorEnergyPlusButton>(energy);
        GameObject indicator = Kit.Obj("EnergyIndicator", energy);
        Kit.Add<Animator>(indicator, a => a.stateLength = 1.5f);
        Kit.Add<EnergyIndicator>(indicator);

        GameObject bar = Kit.Obj("Buttons", menu);
        GameObject[] menuButtons = new GameObject[10];
        string[] ids = { "StartButton", "StoreButton", "InAppPurchasesButton", "RateButton", "MoreButton", "FacebookButton", "LeaderboardButton", "SoundButton", "ExitButton", "remove_ads" };
        for (int i = 0; i < ids.Length; i++)
        {
            menuButtons[i] = Kit.Trans(bar, tm, ids[i]);
            ButtonTransition bt = menuButtons[i].GetComponent<ButtonTransition>();
            // Press feedback with a click sound; the sound button keeps its on/off sprite instead.
            bt.useTransition = ids[i] != "SoundButton";
            bt.useAudio = true;
            bt.clickAudio = bt.lockedClickedAudio = Kit.Clip("click", 0.2f);
        }
        GameObject menuSlide = Slide(menu, "MenuTransition");

        GameObject reward = Kit.Panel(canvas, "RewardPanel");
        Kit.Label(reward, "Message", "Welcome, hunter! Here are 3500 coins to start.");
        Kit.Trans(reward, tm, "ClaimsButton");

        GameObject exit = Kit.Panel(canvas, "ExitPanel");
        Kit.Label(exit, "Message", "Do you want to quit?");
        Kit.Trans(exit, tm, "YesButton");
        Kit.Trans(exit, tm, "NoButton");

        // Mode: the lake (waves) and the jungle (endless), each with two lock indicators.
        GameObject mode = Kit.Panel(canvas, "SelectModePanel");
        GameObject status = Kit.Obj("Status", mode);
        Text statusCoins = Kit.Label(status, "CoinsText");
        Kit.Trans(status, tm, "CoinsPlusButton");
        Text statusEnergy = Kit.Label(status, "EnergyText");
        GameObject statusPlus = Kit.Trans(status, tm, "EnergyPlusButton");
        Kit.Add<CoinReload>(status, c => { c.coinText = statusCoins; c.energyText = statusEnergy; c.energyPlusButton = statusPlus; });
        GameObject lake = MapButton(mode, tm, "LakeButton", "1500 coins");
        GameObject jungle = MapButton(mode, tm, "JungleButton", "2500 coins");
        Kit.Add<ModeUnlocking>(mode, m => { m.lake = lake; m.jungle = jungle; });
        Kit.Trans(mode, tm, "BackButton");
        mode.GetComponent<Escape>().goBackPanel = "MainMenuPanel";

        // Duck: pages of ducks, then on to the saved weapon.
        GameObject duck = Kit.Panel(canvas, "SelectDuckPanel");
        SharedPanels.Coins(duck);
        GameObject ducks = Kit.Obj("Ducks", duck);
        string[] duckNames = { "Mallard", "Teal", "Pintail", "Wigeon" };
        GameObject[] duckPages = new GameObject[duckNames.Length];
        for (int i = 0; i < duckNames.Length; i++)
            duckPages[i] = Kit.Label(ducks, duckNames[i], duckNames[i], i == 0).gameObject;
        Kit.Add<LevelInfo>(ducks, l => l.levels = duckPages);
        Kit.Trans(duck, tm, "PreviousDuckButton", new[] { ducks });
        Kit.Trans(duck, tm, "NextDuckButton", new[] { ducks });
        Kit.Trans(duck, tm, "DuckNextButton");
        Kit.Trans(duck, tm, "BackButton");
        duck.GetComponent<Escape>().goBackPanel = "SelectModePanel";

        // Weapons: buy, upgrade (500 coins a level) and choose; Next goes on to the waves or the hunt.
        GameObject weapon1Confirm = Kit.Panel(canvas, "SelectWeapon1ConfirmPanel");
        SharedPanels.Coins(weapon1Confirm);
        Kit.Label(weapon1Confirm, "Message", "Shotgun: 1500 coins");
        Kit.Trans(weapon1Confirm, tm, "Weapon1ConfirmButton");
        Kit.Trans(weapon1Confirm, tm, "Weapon1NextWeaponButton");
        Kit.Trans(weapon1Confirm, tm, "BackButton");

        GameObject weapon1 = Kit.Panel(canvas, "SelectWeapon1Panel");
        SharedPanels.Coins(weapon1);
        Kit.Label(weapon1, "Title", "Shotgun");
        UpgradeButton(weapon1, tm, "Weapon1", "Grip", 3);
        UpgradeButton(weapon1, tm, "Weapon1", "Range", 3);
        Kit.Trans(weapon1, tm, "Weapon1NextWeaponButton");
        Kit.Trans(weapon1, tm, "Weapon1NextButton", new[] { hunt });
        Kit.Trans(weapon1, tm, "BackButton");

        GameObject weapon2Confirm = Kit.Panel(canvas, "SelectWeapon2ConfirmPanel");
        SharedPanels.Coins(weapon2Confirm);
        Kit.Label(weapon2Confirm, "Message", "Rifle: 2200 coins");
        Kit.Trans(weapon2Confirm, tm, "Weapon2ConfirmButton");
        Kit.Trans(weapon2Confirm, tm, "Weapon2PreviousWeaponButton");
        Kit.Trans(weapon2Confirm, tm, "BackButton");

        GameObject weapon2 = Kit.Panel(canvas, "SelectWeapon2Panel");
        SharedPanels.Coins(weapon2);
        Kit.Label(weapon2, "Title", "Rifle");
        UpgradeButton(weapon2, tm, "Weapon2", "Magazine", 5);
        UpgradeButton(weapon2, tm, "Weapon2", "Grip", 5);
        UpgradeButton(weapon2, tm, "Weapon2", "Range", 5);
        UpgradeButton(weapon2, tm, "Weapon2", "Recoil", 4);
        Kit.Trans(weapon2, tm, "Weapon2PreviousWeaponButton");
        Kit.Trans(weapon2, tm, "Weapon2NextButton", new[] { hunt });
        Kit.Trans(weapon2, tm, "BackButton");

        GameObject weapon2Locked = Kit.Panel(canvas, "SelectWeapon2LockedPanel");
        Kit.Label(weapon2Locked, "Message", "The rifle unlocks at level 4.");
        Kit.Trans(weapon2Locked, tm, "Weapon2PreviousWeaponButton");
        Kit.Trans(weapon2Locked, tm, "BackButton");

        // Waves: "Wave 1".."Wave 12" coloured by WaveUnlocking; a locked one shows LockedWaveMessage.
        GameObject waves = Kit.Panel(canvas, "SelectWavePanel");
        SharedPanels.Coins(waves);
        GameObject waveGrid = Kit.Obj("Waves", waves);
        GameObject[] waveButtons = new GameObject[12];
        for (int i = 0; i < waveButtons.Length; i++)
        {
            waveButtons[i] = Kit.Trans(waveGrid, tm, "Wave " + (i + 1), new[] { waves });
            Kit.Add<Animator>(waveButtons[i], a => a.stateLength = 1f);
            Kit.Label(waveButtons[i], "Number", (i + 1).ToString());
        }
        Kit.Add<WaveUnlocking>(waves, w => w.buttons = waveButtons);
        Kit.Add<Deactivator>(Kit.Label(waves, "LockedWaveMessage", "Complete the previous waves first.", false).gameObject, d => d.lifeTime = 2);
        HuntButtons(waves, tm, hunt);
        waves.GetComponent<Escape>().goBackPanel = "SelectWeapon1Panel";

        // States: "State 1".."State 26" shown up to the last unlocked one.
        GameObject states = Kit.Panel(canvas, "SelectInfinityPanel");
        SharedPanels.Coins(states);
        GameObject stateGrid = Kit.Obj("States", states);
        GameObject[] stateButtons = new GameObject[26];
        for (int i = 0; i < stateButtons.Length; i++)
        {
            stateButtons[i] = Kit.Trans(stateGrid, tm, "State " + (i + 1), new[] { states });
            Kit.Add<Animator>(Kit.Label(stateButtons[i], "Name", "State " + (i + 1)).gameObject, a => a.stateLength = 1f);
        }
        Kit.Add<InfinityUnlocking>(states, u => u.buttons = stateButtons);
        // Opened by the jungle popup's Deactivator, which points its way back at itself: no Back here.
        HuntButtons(states, tm, hunt, false);

        // Popups of the selection panels.
        Kit.Trans(SharedPanels.Popup(canvas, tm, "LakeUnlockedPopup", "The lake is unlocked!"), tm, "LakeButton", null, "ContinueButton");
        // The bought jungle leads on to its states: the popup closes itself and opens the state panel.
        Kit.Add<Deactivator>(SharedPanels.Popup(canvas, tm, "JungleUnlockedPopup", "The jungle is unlocked!"), d => { d.lifeTime = 3; d.trigger = states; });
        SharedPanels.Popup(canvas, tm, "JungleLockedPopup", "The jungle unlocks at level 4.");
        SharedPanels.Popup(canvas, tm, "GunUpgradePopup", "Gun upgrades unlock at level 2.");

        SharedPanels.Build(canvas, tm, hunt);

        // At the first start the bag panel is open for the first frame, so BagManager seeds its
        // defaults before ScreenManager (started after it) shows the splash alone.
        if (!ScreenManager.SplashShown)
            canvas.transform.Find("BagConfirmPanel").gameObject.SetActive(true);
        Kit.Add<ScreenManager>(Kit.Obj("ScreenManager"), s =>
        {
            s.canvas = "Canvas"; s.splash = "SplashPanel"; s.trigger = "MainMenuPanel";
            s.triggerIsScene = false; s.isSplash = true; s.lifeTime = 4;
        });

        // Back buttons show or hide the duck mesh as Escape says; Lake and DuckNext show / hide it.
        SetDuckMesh(canvas.transform, duckMesh);

        tm.SoundButtonsImages = new[] { menuButtons[7].GetComponent<Image>() };
        Kit.Add<MainMenu>(Kit.Obj("MainMenu"), m => { m.soundButton = menuButtons[7]; m.adsButton = menuButtons[9]; });
    }

    /// <summary>An inactive object with a Move that slides 20 units to the right in a second.</summary>
    static GameObject Slide(GameObject parent, string name)
    {
        GameObject slide = Kit.Obj(name, parent, false);
        Kit.Add<Image>(slide);
        Kit.Label(slide, "Text", "Off to the hunt...");
        GameObject from = Kit.Obj(name + "Start");
        GameObject to = Kit.Obj(name + "End");
        slide.transform.position = from.transform.position;
        to.transform.position = from.transform.position + new Vector3(20, 0, 0);
        Kit.Add<Move>(slide, m => { m.startPosition = from; m.lastPosition = to; m.speed = 20; });
        return slide;
    }

    /// <summary>A map button whose two dependencies are lock indicators (a "locked" mark, a price).</summary>
    static GameObject MapButton(GameObject panel, TransitionManager tm, string id, string price)
    {
        GameObject button = Kit.Trans(panel, tm, id);
        GameObject padlock = Kit.Label(button, "Lock", "locked").gameObject;
        button.GetComponent<ButtonTransition>().dependencies = new[] { padlock, Kit.Label(button, "Price", price).gameObject };
        return button;
    }

    /// <summary>An upgrade button for data (weapon + part): level marks, the price "Image", a TracePref.</summary>
    static void UpgradeButton(GameObject panel, TransitionManager tm, string weapon, string part, int maximum)
    {
        string data = weapon + part;
        GameObject button = Kit.Trans(panel, tm, data + "UpgradeButton");
        Kit.Label(button, "Image", "500 coins");
        GameObject[] levels = new GameObject[maximum];
        for (int i = 0; i < maximum; i++)
            levels[i] = Kit.Obj("Level " + (i + 1), button, false);
        Kit.Add<Upgrade>(button, u => { u.maximumLevel = maximum; u.data = data; u.levels = levels; });
        Kit.Add<TracePref>(Kit.Label(panel, part + "Level").gameObject, t => { t.data = data; t.maxLevel = maximum.ToString(); });
    }

    /// <summary>The cartridge and hunt buttons at the end of the selection.</summary>
    static void HuntButtons(GameObject panel, TransitionManager tm, GameObject hunt, bool back = true)
    {
        SharedPanels.Monitor(panel, "BagText", "Bag");
        Kit.Trans(panel, tm, "GetCartridgesButton");
        Kit.Trans(panel, tm, "BulletPlusButton");
        Kit.Trans(panel, tm, "HuntButton", new[] { hunt });
        Kit.Trans(panel, tm, "GamePlayHuntButton", new[] { hunt });
        if (back) Kit.Trans(panel, tm, "BackButton");
    }

    static void SetDuckMesh(Transform t, GameObject duckMesh)
    {
        ButtonTransition bt = t.GetComponent<ButtonTransition>();
        if (bt != null && (bt.id == "BackButton" || bt.id == "LakeButton" || bt.id == "DuckNextButton"))
            bt.DuckMesh = duckMesh;
        for (int i = 0; i < t.childCount; i++)
            SetDuckMesh(t.GetChild(i), duckMesh);
    }
}
