/*
 * Drives the main menu's shop through scripted input steps and checks the results both in
 * PlayerPrefs and in the text that Screen() returns. Tests seed keys such as TOTAL_COIN_KEY,
 * Energy, the unlock flags and LastLevelUnlocked before or between steps, so the assertions read
 * the same store the menu writes. ToWaves and ToBag build on ToMenu to reach the wave panel and
 * the bag panel in a known state. The first tests follow purchases that succeed. The later groups
 * pin down prices, caps, level gates and refusals, where stored values must stay unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// The shop: energy, maps, ducks, weapons and their upgrades, cartridges, bags, wave and
/// state selection, and starting a hunt; then the prices, caps, gates and refusals they rest on.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// The square brackets stop a short name from matching inside a longer panel name;
    /// Shows("WavePanel") does not match "[SelectWavePanel]".
    /// </summary>
    static bool Shows(string panel) { return Screen().Contains("[" + panel + "]"); }
    /// <summary>
    /// Returns the UI Text on the object at the path; the energy test uses it to read the refill
    /// countdown.
    /// </summary>
    static string Label(string path) { return Find(path).GetComponent<Text>().text; }
    /// <summary>
    /// Coins are read from the same key that tests write directly whenever they need a new balance
    /// partway through.
    /// </summary>
    static int Coins() { return Int("TOTAL_COIN_KEY"); }

    /// <summary>On the menu's wave panel at the level given, with the lake and weapon 1 bought.</summary>
    static void ToWaves(int coins = 3500, int level = 0)
    {
        ToMenu(coins);
        // The wave test passes 2 here, and the wave at this zero-based index is highlighted.
        PlayerPrefs.SetInt("LastLevelUnlocked", level);
        // With the lake and weapon 1 already owned, the clicks below pass through without buying
        // anything, so the coins given stay intact.
        PlayerPrefs.SetInt("Map1Unlocked", 1);
        PlayerPrefs.SetInt("Weapon1Unlocked", 1);
        Do("click StartButton", "wait 0.5", "click LakeButton", "click DuckNextButton", "click Weapon1NextButton", "wait 0.1");
        Assert.True(Shows("SelectWavePanel"));
    }

    /// <summary>On the menu's bag panel, through the empty-bag popup of the wave panel.</summary>
    static void ToBag(int coins, int stock)
    {
        ToWaves(coins);
        // An empty bag makes the hunt button raise its popup, and InactiveButton1 on that popup
        // leads to the bag panel; capacity 7 is the untiered size.
        PlayerPrefs.SetInt("Bag", 0);
        PlayerPrefs.SetInt("BagCapacity", 7);
        PlayerPrefs.SetInt("BulletStock", stock);
        Do("click GamePlayHuntButton", "click InactiveButton1", "wait 0.1");
        Assert.True(Shows("BagConfirmPanel"));
    }

    [Fact]
    public void EnergyIsBoughtOnItsPanelAndRefilledOnePerRefillTime()
    {
        ToMenu(1000);
        // The plus button is missing at first and appears once Energy is 0 and a second has
        // passed.
        Assert.Null(Find("EnergyContainer/PlusButton"));
        PlayerPrefs.SetInt("Energy", 0);
        // The order starts at the stored energy of 0: three ups and one down leave 2.
        Do("wait 1", "click EnergyContainer/PlusButton", "wait 0.5", "click EnergyBuyButton", "wait 0.5",
           "click EnergyUpButton", "click EnergyUpButton", "click EnergyUpButton", "click EnergyDownButton");
        Assert.Contains("EnergyText: 2 / 7", Screen());
        // Two units cost 200, so energy is 100 coins each, as the drop from 1000 to 800 confirms.
        Assert.Contains("PriceText: 200", Screen());
        Do("click EnergyConfirmButton", "wait 0.1");
        Assert.Equal(2, Int("Energy"));
        Assert.Equal(800, Coins());
        Do("click BackButton", "click BackButton", "wait 0.1");
        // The menu counts energy out of 10, while the order panel caps it at 7.
        Assert.Contains("EnergyText: 2 / 10", Screen());
        Assert.NotNull(Find("EnergyContainer/PlusButton"));
        // A fresh refill shows just under five minutes, such as "04 : 59".
        Assert.Matches(@"^04 : 5\d$", Label("Energy/RefillTime"));
        // One energy is added after 300 seconds, which makes that the refill period.
        Do("wait 300");
        Assert.Equal(3, Int("Energy"));
        Do("click StartButton", "wait 0.5");
        // The mode panel also shows energy out of 7 and offers its own plus button.
        Assert.Contains("EnergyText: 3 / 7", Screen());
        Assert.NotNull(Find("SelectModePanel/Status/EnergyPlusButton"));
    }

    [Fact]
    public void LakeIsBoughtThenOpensTheDucksAndTheJungleOpensAtLevelFour()
    {
        // With 5000 coins, the lake costs 1500 (leaving 3500) and the jungle costs 2500 (leaving
        // 1000).
        ToMenu(5000);
        Do("click StartButton", "wait 0.5");
        Assert.True(Find("LakeButton").GetComponent<ButtonTransition>().locked);
        Assert.NotNull(Find("LakeButton/Lock"));
        // The jungle shows no price below level 4 and shows one once LastLevelUnlocked is 4.
        Assert.Null(Find("JungleButton/Price"));
        Do("click LakeButton", "wait 0.1");
        Assert.True(Shows("LakeUnlockedPopup"));
        Assert.Equal(3500, Coins());
        Assert.False(Find("LakeButton").GetComponent<ButtonTransition>().locked);
        Assert.Null(Find("LakeButton/Lock"));
        Do("click LakeUnlockedPopup/ContinueButton");
        Assert.True(Shows("SelectDuckPanel"));
        // Buying the lake sets the scene to load to WaveMode; the jungle sets InfinityMode
        // instead.
        Assert.Equal("WaveMode", PlayerPrefs.GetString("SceneName"));

        PlayerPrefs.SetInt("LastLevelUnlocked", 4);
        Do("click BackButton", "wait 0.1");
        Assert.NotNull(Find("JungleButton/Price"));
        Do("click JungleButton", "wait 0.1");
        Assert.True(Shows("JungleUnlockedPopup"));
        Assert.Equal(1000, Coins());
        Assert.Equal(1, Int("Map2Unlocked"));
        // 3.5 seconds after the jungle popup, the menu moves to the state panel with no click.
        Do("wait 3.5");
        Assert.True(Shows("SelectInfinityPanel"));
        Assert.Equal("InfinityMode", PlayerPrefs.GetString("SceneName"));
        ScreenManager.SetActive("Canvas", "SelectModePanel");
        // Once the jungle is owned, clicking it again goes on toward weapon 1, which is not owned
        // here.
        Do("click JungleButton", "wait 0.1");
        Assert.True(Shows("SelectWeapon1ConfirmPanel"));
    }

    [Fact]
    public void DuckPagesTurnOneAtATimeAndLeadToTheSavedWeapon()
    {
        ToMenu();
        PlayerPrefs.SetInt("Map1Unlocked", 1);
        Do("click StartButton", "wait 0.5", "click LakeButton");
        // The duck pages run from Mallard to Wigeon in four steps, and only the current page is on
        // screen.
        Assert.Contains("Mallard: Mallard", Screen());
        Do("click NextDuckButton", "click NextDuckButton", "click NextDuckButton", "click NextDuckButton");
        string last = Screen();
        Assert.Contains("Wigeon: Wigeon", last);
        Assert.DoesNotContain("Mallard", last);
        Do("click PreviousDuckButton");
        Assert.Contains("Pintail: Pintail", Screen());
        // Which weapon panel comes next depends on WeaponIndex: with 0 and weapon 1 not owned it
        // is weapon 1's confirm panel, and with 1 it is weapon 2's panel.
        Do("click DuckNextButton");
        Assert.True(Shows("SelectWeapon1ConfirmPanel"));
        Do("click BackButton");
        PlayerPrefs.SetInt("WeaponIndex", 1);
        Do("click DuckNextButton");
        Assert.True(Shows("SelectWeapon2Panel"));
    }

    [Fact]
    public void BothWeaponsAreBoughtAndEitherIsChosen()
    {
        ToMenu(5000);
        PlayerPrefs.SetInt("Map1Unlocked", 1);
        PlayerPrefs.SetInt("LastLevelUnlocked", 4);
        // Weapon 1 costs 1500, from 5000 down to 3500, and weapon 2 costs 2200, from 3500 down to
        // 1300.
        Do("click StartButton", "wait 0.5", "click LakeButton", "click DuckNextButton", "click Weapon1ConfirmButton");
        Assert.True(Shows("SelectWeapon1Panel"));
        Assert.Equal(3500, Coins());
        Do("click Weapon1NextWeaponButton");
        Assert.True(Shows("SelectWeapon2ConfirmPanel"));
        Do("click Weapon2ConfirmButton");
        Assert.True(Shows("SelectWeapon2Panel"));
        Assert.Equal(1300, Coins());
        Assert.Equal(1, Int("Weapon1Unlocked"));
        Assert.Equal(1, Int("Weapon2Unlocked"));
        Do("click Weapon2PreviousWeaponButton");
        Assert.True(Shows("SelectWeapon1Panel"));
        // WeaponIndex is set by which weapon's Next button leads to the waves: 0 for weapon 1 and
        // 1 for weapon 2.
        Do("click Weapon1NextButton");
        Assert.True(Shows("SelectWavePanel"));
        Assert.Equal(0, Int("WeaponIndex"));
        Do("click BackButton", "click Weapon1NextWeaponButton", "click Weapon2NextButton");
        Assert.True(Shows("SelectWavePanel"));
        Assert.Equal(1, Int("WeaponIndex"));
    }

    [Fact]
    public void UpgradesRiseToTheirMaximum()
    {
        // Exactly 3000 coins pay for six upgrades at 500 each: five magazine levels and one recoil
        // level.
        ToMenu(3000);
        PlayerPrefs.SetInt("Map1Unlocked", 1);
        PlayerPrefs.SetInt("Weapon2Unlocked", 1);
        PlayerPrefs.SetInt("WeaponIndex", 1);
        Do("click StartButton", "wait 0.5", "click LakeButton", "click DuckNextButton");
        // The sixth magazine click comes at the maximum of 5 and is refused without a charge; the
        // coins are then spent by the recoil upgrade.
        for (int i = 0; i < 6; i++) Do("click Weapon2MagazineUpgradeButton");
        Do("click Weapon2RecoilUpgradeButton", "wait 0.1");
        string screen = Screen();
        Assert.Contains("MagazineLevel: 5 / 5", screen);
        Assert.Contains("Weapon2MagazineUpgradeButton (off)", screen);
        Assert.Contains("RecoilLevel: 1 / 4", screen);
        Assert.Equal(0, Coins());
    }

    [Fact]
    public void CartridgesAreOrderedByClickAndHoldThenBought()
    {
        ToWaves(1000);
        // Two ups and one down leave an order of 1.
        Do("click BulletPlusButton", "click BulletPurchasedUpButton", "click BulletPurchasedUpButton", "click BulletPurchasedDownButton");
        Assert.Contains("CartridgeText: 1", Screen());
        // Holding up for a second adds five, taking the order to 6; 6 cartridges cost 30, which is
        // 5 each.
        Do("down BulletPurchasedUpButton", "wait 1", "up BulletPurchasedUpButton", "wait 0.5");
        Assert.Contains("CartridgeText: 6", Screen());
        Assert.Contains("PriceText: 30", Screen());
        // Holding down for 0.4 seconds takes the order to 4, which is bought for 20: 1000 becomes
        // 980.
        Do("down BulletPurchasedDownButton", "wait 0.4", "up BulletPurchasedDownButton");
        Do("click BulletPurchasedConfirmButton", "wait 0.1");
        Assert.True(Shows("CartrigdesPurchasedPopup"));
        Assert.Equal(4, Int("BulletStock"));
        Assert.Equal(980, Coins());
        // After a purchase the order resets to 0.
        Assert.Contains("CartridgeText: 0", Screen());
        Do("click CartrigdesPurchasedPopup/InactiveButton", "click BackButton");
        Assert.True(Shows("SelectWavePanel"));
    }

    [Fact]
    public void BagsAreBoughtBrowsedUpgradedAndLoaded()
    {
        ToWaves(1000);
        // The third bag page is the one holding 20 cartridges.
        Do("click GetCartridgesButton", "click NextBagButton", "click NextBagButton", "wait 0.1");
        Assert.Contains("Capacity: 20 cartridges", Screen());
        // Bag 2 costs 200 (1000 to 800) and sets Bag to 15.
        Do("click PreviousBagButton", "click Bag2BuyButton");
        Assert.True(Shows("SelectWavePanel"));
        Assert.Equal(800, Coins());
        Assert.Equal(15, Int("Bag"));
        Do("click GetCartridgesButton", "click NextBagButton", "click NextBagButton", "click NextBagButton", "wait 0.1");
        Assert.Null(Find("NextBagButton"));
        // There is no NextBagButton on the last page; bag 5 costs 500 (800 to 300) and holds 100.
        Do("click Bag5BuyButton", "wait 0.1");
        Assert.Equal(300, Coins());
        Assert.Contains("BagText: 100", Screen());
        Do("click GetCartridgesButton", "click BagPurchaseNext");
        Assert.True(Shows("SelectWavePanel"));

        ToBag(600, 10);
        // BagNextButton stays hidden while the bag is empty.
        Assert.Null(Find("BagNextButton"));
        // Clicks and a held button move cartridges from stock into the bag until it reaches
        // capacity 7: stock 10 becomes 3, and the next move raises UpgradeBagPopup.
        Do("click Bag1UpButton", "click Bag1UpButton", "down Bag1UpButton", "wait 1.5", "up Bag1UpButton", "wait 0.1");
        Assert.Equal(7, Int("Bag"));
        Assert.Equal(3, Int("BulletStock"));
        Assert.True(Shows("UpgradeBagPopup"));
        // The first tier costs all 600 coins and raises capacity to 15, so one more cartridge
        // moves: 8 / 15 at level 1 of 4.
        Do("click UpgradeBagPopup/InactiveButton", "click BagUpgradeButton", "click Bag1UpButton", "wait 0.1");
        Assert.Equal(0, Coins());
        Assert.Contains("BagText: 8 / 15", Screen());
        Assert.Contains("LevelText: 1 / 4", Screen());
        Assert.Null(Find("UpgradeBagButton"));
        Do("click BagNextButton");
        Assert.True(Shows("SelectWavePanel"));
    }

    [Fact]
    public void WavesShowTheirLocksAndStatesShowUpToTheLastUnlocked()
    {
        // At level 2 the zero-based WaveIndex is 2, so wave 3 is highlighted and every wave above
        // it is locked.
        ToWaves(3500, 2);
        Assert.Equal(Color.yellow, Find("Wave 3").GetComponent<Image>().color);
        Assert.Equal(2, Int("WaveIndex"));
        Assert.True(Find("Wave 4").GetComponent<ButtonTransition>().locked);
        Assert.Null(Find("Wave 4/Number"));
        // A locked wave only shows a message and leaves WaveIndex as it was.
        Do("click Wave 5");
        Assert.Contains("LockedWaveMessage", Screen());
        Assert.Equal(2, Int("WaveIndex"));
        // Picking wave 2 moves the highlight and sets index 1; the message is gone after 2.5
        // seconds.
        Do("click Wave 2", "wait 2.5");
        Assert.Equal(1, Int("WaveIndex"));
        Assert.Equal(Color.yellow, Find("Wave 2").GetComponent<Image>().color);
        Assert.Equal(Color.white, Find("Wave 3").GetComponent<Image>().color);
        Assert.DoesNotContain("LockedWaveMessage", Screen());

        // The state panel opens after the jungle is bought; here it is opened directly.
        PlayerPrefs.SetInt("LastStateUnlocked", 3);
        ScreenManager.SetActive("Canvas", "SelectInfinityPanel");
        Do("wait 0.1");
        // States are listed up to LastStateUnlocked, and the last one's name animates.
        Assert.NotNull(Find("State 3"));
        Assert.Null(Find("State 4"));
        Assert.True(Find("State 3/Name").GetComponent<Animator>().enabled);
        Do("click State 2");
        // StateIndex matches the state's number as shown, 2 for "State 2", unlike the zero-based
        // WaveIndex.
        Assert.Equal(2, Int("StateIndex"));
        Assert.True(Find("State 2/Name").GetComponent<Animator>().enabled);
        Assert.False(Find("State 3/Name").GetComponent<Animator>().enabled);
    }

    [Fact]
    public void KeyLSlidesThenTheLoadingBarFillsAndTheSceneLoads()
    {
        ToMenu();
        PlayerPrefs.SetString("SceneName", "InfinityMode");
        // With no_ads set, no interstitial is logged before the scene loads.
        PlayerPrefs.SetInt("no_ads", 1);
        Do("key L", "wait 0.5");
        // The L key starts a slide that turns input off and shows its message.
        Assert.Contains("[input off]", Screen());
        Assert.Contains("Off to the hunt...", Screen());
        Do("wait 4");
        Assert.True(Shows("LoadingPanel"));
        Assert.DoesNotContain("[input off]", Screen());
        float bar = Find("LoadingPanel/LoadingBar").GetComponent<Image>().fillAmount;
        // Four seconds later the loading bar is part-filled while MainMenu is still the active
        // scene.
        Assert.InRange(bar, 0.01f, 0.99f);
        Assert.Equal("MainMenu", Engine.ActiveScene);
        WaitForScene("InfinityMode");
        Assert.True(Shows("HudPanel"));
        Assert.False(Logged("Interstitial shown"));
    }

    // Rules: energy.
    [Fact]
    public void EnergyOrderStaysBetweenStoredEnergyAndSevenAndNeedsItsCoins()
    {
        ToMenu(150);
        PlayerPrefs.SetInt("Energy", 5);
        // Down cannot take the order below the stored energy of 5.
        Do("wait 0.1", "click EnergyContainer/PlusButton", "wait 0.5", "click EnergyBuyButton", "wait 0.5", "click EnergyDownButton");
        Assert.Contains("EnergyText: 5 / 7", Screen());
        Do("click EnergyUpButton", "click EnergyUpButton", "click EnergyUpButton");
        Assert.Contains("EnergyText: 7 / 7", Screen());
        Assert.Contains("PriceText: 200", Screen());
        // Two units at 100 each are more than 150 coins, so the popup shows and nothing is stored.
        Do("click EnergyConfirmButton");
        Assert.True(Shows("NotEnoughCoinsPopup"));
        Assert.Equal(5, Int("Energy"));
        Assert.Equal(150, Coins());
        // One unit at 100 goes through: energy 6 and 50 coins left.
        Do("click NotEnoughCoinsPopup/InactiveButton", "click EnergyDownButton", "click EnergyConfirmButton");
        Assert.Equal(6, Int("Energy"));
        Assert.Equal(50, Coins());
        // After a purchase the order counts on from the new energy.
        Do("wait 0.1", "click EnergyUpButton");
        Assert.Contains("EnergyText: 7 / 7", Screen());
    }

    [Fact]
    public void TimeSpentClosedRefillsWholePeriodsAndALongAbsenceFillsAll()
    {
        // Refills are counted in whole 300-second periods: 650 s adds two to reach 5, and 3000 s
        // would add ten but stops at 10.
        foreach (var (away, expected) in new[] { (650, 5), (3000, 10) })
        {
            Start();
            PlayerPrefs.SetInt("Claimed", 1);
            PlayerPrefs.SetInt("Energy", 3);
            // Time is stored as DateTime.ToBinary text, moved back by the time away.
            PlayerPrefs.SetString("Time", DateTime.Now.AddSeconds(-away).ToBinary().ToString());
            PlayerPrefs.Save();
            Start(false);
            Assert.Equal(expected, Int("Energy"));
        }

        // Quit 100 s into a refill and 250 s away: one refill, and 250 s of the next are left.
        PlayerPrefs.SetInt("Energy", 3);
        // Quitting stores the current Time; it is then moved 250 s earlier to imitate being away.
        Do("wait 100", "quit");
        long saved = Convert.ToInt64(PlayerPrefs.GetString("Time"));
        PlayerPrefs.SetString("Time", DateTime.FromBinary(saved).AddSeconds(-250).ToBinary().ToString());
        PlayerPrefs.Save();
        Start(false);
        Do("wait 0.1");
        Assert.Equal(4, Int("Energy"));
        Assert.StartsWith("04 : 0", LiveTime.Instance.text.text);
    }

    // Rules: maps.
    [Fact]
    public void MapsCostTheirPriceExactlyAndTheJungleWaitsForLevelFour()
    {
        // The lake costs exactly 1500: 1499 is refused and 1500 leaves 0.
        ToMenu(1499);
        Do("click StartButton", "wait 0.5", "click LakeButton");
        Assert.True(Shows("NotEnoughCoinsPopup"));
        Assert.Equal(0, Int("Map1Unlocked"));
        PlayerPrefs.SetInt("TOTAL_COIN_KEY", 1500);
        Do("click NotEnoughCoinsPopup/InactiveButton", "click LakeButton");
        Assert.Equal(1, Int("Map1Unlocked"));
        Assert.Equal(0, Coins());
        Do("click LakeUnlockedPopup/InactiveButton");

        PlayerPrefs.SetInt("TOTAL_COIN_KEY", 2500);
        PlayerPrefs.SetInt("LastLevelUnlocked", 3);
        // Below level 4 the jungle shows its locked popup before any coin check, even with 2500
        // coins.
        Do("click JungleButton");
        Assert.True(Shows("JungleLockedPopup"));
        Assert.False(Shows("NotEnoughCoinsPopup"));
        PlayerPrefs.SetInt("LastLevelUnlocked", 4);
        // At level 4, 2499 coins is one short of the jungle's price, so nothing changes.
        PlayerPrefs.SetInt("TOTAL_COIN_KEY", 2499);
        Do("click JungleLockedPopup/InactiveButton", "click JungleButton");
        Assert.True(Shows("NotEnoughCoinsPopup"));
        Assert.Equal(0, Int("Map2Unlocked"));
        Assert.Equal(2499, Coins());
    }

    // Rules: weapons.
    [Fact]
    public void WeaponsAreRefusedWithoutTheirPriceAndTheRifleBelowLevelFour()
    {
        ToMenu(2199);
        PlayerPrefs.SetInt("Map1Unlocked", 1);
        // Below level 4, weapon 2 opens its locked panel in place of the confirm panel.
        Do("click StartButton", "wait 0.5", "click LakeButton", "click DuckNextButton", "click Weapon1NextWeaponButton");
        Assert.True(Shows("SelectWeapon2LockedPanel"));
        Do("click Weapon2PreviousWeaponButton");
        PlayerPrefs.SetInt("LastLevelUnlocked", 4);
        // At level 4, 2199 coins is one short of weapon 2's 2200.
        Do("click Weapon1NextWeaponButton", "click Weapon2ConfirmButton");
        Assert.True(Shows("NotEnoughCoinsPopup"));
        Assert.Equal(0, Int("Weapon2Unlocked"));
        Do("click NotEnoughCoinsPopup/InactiveButton", "click Weapon2PreviousWeaponButton");
        // 1499 is one short of weapon 1's 1500.
        PlayerPrefs.SetInt("TOTAL_COIN_KEY", 1499);
        Do("click Weapon1ConfirmButton");
        Assert.True(Shows("NotEnoughCoinsPopup"));
        Assert.Equal(0, Int("Weapon1Unlocked"));
        Assert.Equal(1499, Coins());
    }

    // Rules: upgrades.
    [Fact]
    public void WeaponOneUpgradesNeedLevelTwoAndEveryUpgradeNeedsFiveHundred()
    {
        ToMenu(1000);
        PlayerPrefs.SetInt("Map1Unlocked", 1);
        PlayerPrefs.SetInt("Weapon1Unlocked", 1);
        PlayerPrefs.SetInt("LastLevelUnlocked", 1);
        // At level 1, weapon 1 upgrades raise GunUpgradePopup and cost nothing.
        Do("click StartButton", "wait 0.5", "click LakeButton", "click DuckNextButton", "click Weapon1RangeUpgradeButton");
        Assert.True(Shows("GunUpgradePopup"));
        Assert.Equal(0, Int("Weapon1Range"));
        Assert.Equal(1000, Coins());
        PlayerPrefs.SetInt("LastLevelUnlocked", 2);
        // At level 2, range and grip take 500 each, and the third upgrade finds 0 coins.
        Do("click GunUpgradePopup/InactiveButton", "click Weapon1RangeUpgradeButton", "click Weapon1GripUpgradeButton", "click Weapon1RangeUpgradeButton");
        Assert.True(Shows("NotEnoughCoinsPopup"));
        Assert.Equal(1, Int("Weapon1Range"));
        Assert.Equal(1, Int("Weapon1Grip"));
        Assert.Equal(0, Coins());
    }

    // Rules: cartridges.
    [Fact]
    public void CartridgeStockStopsAt120AndAnUnpaidOrHollowOrderBuysNothing()
    {
        ToWaves(40);
        // With a stock of 110, orders stop at 10 because stock caps at 120; the eleventh up raises
        // StockLimitPopup.
        PlayerPrefs.SetInt("BulletStock", 110);
        Do("click BulletPlusButton");
        for (int i = 0; i < 11; i++) Do("click BulletPurchasedUpButton");
        Assert.True(Shows("StockLimitPopup"));
        Assert.Contains("CartridgeText: 10", Screen());
        // Ten cartridges at 5 each are 50, more than 40 coins, so nothing is bought.
        Do("click StockLimitPopup/InactiveButton", "click BulletPurchasedConfirmButton");
        Assert.True(Shows("NotEnoughCoinsPopup"));
        Assert.Equal(110, Int("BulletStock"));
        // Two downs leave 8, which costs exactly 40, giving a stock of 118.
        Do("click NotEnoughCoinsPopup/InactiveButton", "click BulletPurchasedDownButton", "click BulletPurchasedDownButton", "click BulletPurchasedConfirmButton");
        Assert.Equal(118, Int("BulletStock"));
        Assert.Equal(0, Coins());
        // The order is 0 after the purchase, so confirming again buys nothing and shows no popup.
        Do("click CartrigdesPurchasedPopup/InactiveButton", "click BulletPurchasedConfirmButton");
        Assert.False(Shows("CartrigdesPurchasedPopup"));
        Assert.Equal(118, Int("BulletStock"));
    }

    // Rules: bags.
    [Fact]
    public void BagTiersCostMoreEachStepUpToAHundredCartridges()
    {
        ToBag(599, 0);
        // The first tier costs 600, so 599 is refused and capacity stays at 7.
        Do("click BagUpgradeButton");
        Assert.True(Shows("NotEnoughCoinsPopup"));
        Assert.Equal(7, Int("BagCapacity"));
        // With a stock of 0, loading the bag asks the player to buy cartridges.
        Do("click NotEnoughCoinsPopup/InactiveButton", "click Bag1UpButton");
        Assert.True(Shows("BuyCartridgesPopup"));
        Do("click BuyCartridgesPopup/InactiveButton");

        PlayerPrefs.SetInt("TOTAL_COIN_KEY", 5000);
        // The four tiers total 5000, leaving 0 coins, and the button is off after the last one.
        int[] costs = { 600, 900, 1500, 2000 }, capacities = { 15, 20, 50, 100 };
        for (int i = 0; i < 4; i++)
        {
            int before = Coins();
            Do("click BagUpgradeButton");
            Assert.Equal(before - costs[i], Coins());
            Assert.Equal(capacities[i], Int("BagCapacity"));
        }
        Assert.Contains("BagUpgradeButton (off)", Screen());
        PlayerPrefs.SetInt("Bag", 100);
        PlayerPrefs.SetInt("BulletStock", 5);
        // A full bag of 100 refuses another cartridge even though stock remains.
        Do("wait 0.1", "click Bag1UpButton");
        Assert.True(Shows("StockLimitPopup"));
        Assert.Equal(100, Int("Bag"));
    }

    [Fact]
    public void ShopBagsAreRefusedWithoutCoins()
    {
        ToWaves(399);
        // Bag 4 costs more than 399, so Bag stays at 1000 and no coins are taken.
        Do("click GetCartridgesButton", "click NextBagButton", "click NextBagButton", "click NextBagButton", "click Bag4BuyButton");
        Assert.True(Shows("NotEnoughCoinsPopup"));
        Assert.Equal(1000, Int("Bag"));
        Assert.Equal(399, Coins());
    }

    // Rules: the hunt.
    [Fact]
    public void AnEmptyBagStopsTheHuntUntilItHoldsCartridges()
    {
        ToWaves();
        PlayerPrefs.SetInt("Bag", 0);
        // An empty bag stops the hunt with a popup, and the hunt transition does not start.
        Do("click GamePlayHuntButton");
        Assert.True(Shows("PutCartridgesPopup"));
        Assert.False(Shows("HuntTransition"));
        PlayerPrefs.SetInt("Bag", 3);
        Do("click PutCartridgesPopup/InactiveButton", "click GamePlayHuntButton");
        Assert.True(Shows("HuntTransition"));
        Assert.Contains("[input off]", Screen());
    }

    [Fact]
    public void TheEndlessHuntFromABagCostsOneEnergyAndNeedsSome()
    {
        ToMenu(1000);
        PlayerPrefs.SetString("SceneName", "InfinityMode");
        PlayerPrefs.SetInt("Energy", 0);
        // The state panel opens after the jungle is bought; here it is opened directly.
        ScreenManager.SetActive("Canvas", "SelectInfinityPanel");
        // Bag 1 costs 100 here, and the balance reads 900 when the no-energy popup shows.
        Do("click GetCartridgesButton", "click Bag1BuyButton");
        Assert.True(Shows("NoMoreEnergyPopup"));
        Assert.Equal(900, Coins());
        // GetEnergyButton opens the energy order panel.
        Do("click GetEnergyButton");
        Assert.True(Shows("EnergyConfirmPanel"));
        PlayerPrefs.SetInt("Energy", 2);
        // With energy 2, bag 1 takes one energy and another 100 coins, then InfinityMode loads.
        Do("click BackButton", "click Bag1BuyButton");
        Assert.Equal(1, Int("Energy"));
        Assert.Equal(800, Coins());
        WaitForScene("InfinityMode");
    }
}
