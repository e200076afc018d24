/*
 * Plays the game the way a player would, through Play's command runner, and checks saved prefs,
 * HUD labels and screen text after each step. Hunt is the shared helper: Prepare starts a fresh
 * run and writes the prefs each hunt needs, then Into slides into the scene with key L or Load
 * switches to it directly. Tests then whistle, aim, fire or kill ducks outright, and time moves
 * only through "wait" commands, so every assertion depends on the waits before it. Play.Start
 * gives each call a new prefs file and restored statics, so one test can call Hunt.Into twice and
 * check the second run on its own.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>Getting into a hunt and aiming, as a player does it with the example's commands.</summary>
static class Hunt
{
    /// <summary>From a fresh start with these prefs, key L slides into scene; waits until play runs.</summary>
    public static void Into(string scene, params (string key, int value)[] prefs)
    {
        // Prefs are written before the 4.5 s wait and key L, so the scene change sees them;
        // WaitForScene fails the test if play has not started within 30 s.
        Prepare(scene, prefs);
        Do("wait 4.5", "key L");
        WaitForScene(scene);
        // The gun is ready to fire after its first cooldown.
        Do("wait 0.6");
    }

    /// <summary>The scene loaded at once, for the tables that need many starts.</summary>
    public static void Load(string scene, params (string key, int value)[] prefs)
    {
        // Skips the key-L slide and waits a single 0.1 s step without waiting for
        // ScreenManager.Started, which is enough for tests that only read the starting HUD and
        // objects.
        Prepare(scene, prefs);
        SceneManager.LoadScene(scene);
        Do("wait 0.1");
    }

    /// <summary>
    /// Start() has just made an empty save, so each value here is the whole starting state; Bag and
    /// BagCapacity of 20 give a full reserve. Caller pairs are written last, so ("Bag", 2) replaces
    /// the 20 written just before.
    /// </summary>
    static void Prepare(string scene, (string key, int value)[] prefs)
    {
        Start();
        PlayerPrefs.SetInt("Claimed", 1);
        PlayerPrefs.SetInt("Bag", 20);
        PlayerPrefs.SetInt("BagCapacity", 20);
        PlayerPrefs.SetString("SceneName", scene);
        foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
    }

    /// <summary>Runs 0.1 s steps until done holds (fails after max seconds).</summary>
    public static void Until(Func<bool> done, float max)
    {
        // done is checked before each step, so a condition already true costs no time; t counts
        // 0.1 s steps, so max 10 allows about 100 steps before the assertion fails.
        for (float t = 0; !done(); t += 0.1f)
        {
            Assert.True(t < max, "timed out");
            Do("wait 0.1");
        }
    }

    /// <summary>
    /// Alive reads IsAlive from the named object's Duck component, so a name that is not found
    /// throws instead of returning false.
    /// </summary>
    public static GameObject Duck(string name) { return GameObject.Find(name); }
    public static bool Alive(string name) { return Duck(name).GetComponent<Duck>().IsAlive; }
    /// <summary>
    /// Player and Gun are looked up on every read, so after a new Into they return the new scene's
    /// objects; Gun is GunManager's CurrentGun.
    /// </summary>
    public static Player Player { get { return Find("Player").GetComponent<Player>(); } }
    public static Gun Gun { get { return Find("Player/Guns").GetComponent<GunManager>().CurrentGun; } }
    /// <summary>
    /// Label formats seen in the tests: DuckText "kills / target", TimeText "mm : ss", BulletText
    /// "in gun / in bag".
    /// </summary>
    public static string Hud(string label) { return Find("HudPanel/" + label).GetComponent<Text>().text; }
    /// <summary>
    /// The y of the camera's forward vector is the sine of the view's elevation, not an angle; a
    /// larger value means looking higher.
    /// </summary>
    public static float Pitch { get { return Camera.main.transform.forward.y; } }

    public static bool AtSpawn(int n)
    {
        // Positions must match within 0.01 units; the names are one-based, so wave index 0 uses
        // SpawnPoint (1).
        return Vector3.Distance(Find("Player").transform.position, Find("SpawnPoints/SpawnPoint (" + n + ")").transform.position) < 0.01f;
    }

    /// <summary>Turns the view onto point with look input (sensitivity 2), twice to settle.</summary>
    public static void Aim(Vector3 point)
    {
        for (int i = 0; i < 2; i++)
        {
            Transform cam = Camera.main.transform;
            // The target in camera space gives the turn still needed from the current view.
            // Halving it matches sensitivity 2: a target 1 right and 1 ahead gives local (1, 0,
            // 1), yaw 45°, pitch 0°, so "look 22.5 0" is sent. The second pass turns through
            // whatever the first left over.
            Vector3 local = Quaternion.Inverse(cam.rotation) * (point - cam.position);
            float yaw = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
            float pitch = Mathf.Atan2(local.y, Mathf.Sqrt(local.x * local.x + local.z * local.z)) * Mathf.Rad2Deg;
            // InvariantCulture writes '.' as the decimal point whatever the machine's culture.
            Do(string.Format(CultureInfo.InvariantCulture, "look {0} {1}", yaw / 2, pitch / 2));
        }
    }

    public static void Aim(string duck) { Aim(Duck(duck).transform.position); }

    /// <summary>Whistles the first group down to the lake and waits for its ducks to settle.</summary>
    public static void Whistle() { Do("click WhistleButton", "wait 10"); }

    /// <summary>Kills n live ducks outright, for tests about what follows the kills.</summary>
    public static void Kill(int n)
    {
        // Ducks are taken in the order FindGameObjectsWithTag returns them and dead ones are
        // skipped; if fewer than n are alive, every live one dies and no error follows. n of 0 or
        // less kills none.
        foreach (Duck duck in GameObject.FindGameObjectsWithTag("Duck").Select(d => d.GetComponent<Duck>()))
            if (n > 0 && duck.IsAlive) { duck.Die(); n--; }
    }
}

public class WavePlayTests
{
    [Fact]
    public void ReachingTheTargetBanksTheCoinsUnlocksAndLeadsIntoTheNextWave()
    {
        // Wave index 0 has target 3; three kills bank 30 coins, so 100 becomes 130.
        Hunt.Into("WaveMode", ("WaveIndex", 0), ("TOTAL_COIN_KEY", 100));
        Assert.Equal("0 / 3", Hunt.Hud("DuckText"));
        Hunt.Whistle();
        foreach (string name in new[] { "Duck 1.1", "Duck 1.2", "Duck 1.3" })
        {
            Hunt.Aim(name);
            // The 2.5 s after each shot lets the duck die and the gun cool down before the next
            // aim.
            Do("key F", "wait 2.5");
            Assert.False(Hunt.Alive(name));
        }
        Do("wait 5");
        string screen = Screen();
        Assert.Contains("[SeasonCompletedMessage]", screen);
        Assert.Contains("Amount: 30", screen);
        Assert.Equal(130, Int("TOTAL_COIN_KEY"));
        Assert.Equal(1, Int("LastLevelUnlocked"));
        Assert.Equal(1, Int("WaveIndex"));
        // ProceedButton leads to wave selection and HuntButton starts wave index 1, whose target
        // is 5 (2 × 1 + 3).
        Do("click ProceedButton", "wait 1.5");
        Assert.Contains("[SelectWavePanel]", Screen());
        Do("click HuntButton", "wait 4");
        Assert.Equal("0 / 5", Hunt.Hud("DuckText"));
        Assert.Equal(1, Int("WaveIndex"));
    }

    [Fact]
    public void TimeOutShowsTheFailedMessageThenThePlayAgainPopup()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0), ("TOTAL_COIN_KEY", 100));
        Hunt.Kill(1);
        // Cleared after the kill, so the ad assertions see only lines written after the time-out.
        Log.Clear();
        // 46 s is longer than the 45 s that wave index 0 allows.
        Do("wait 46");
        Assert.Contains("TIME IS UP", Screen());
        Assert.Equal("00 : 00", Hunt.Hud("TimeText"));
        Do("wait 2.5");
        Assert.Contains("[GameOverPopup]", Screen());
        // A video ready takes the interstitial's place, once.
        Assert.Single(Log, l => l.Contains("Unity Ads: video shown"));
        Assert.False(Logged("Interstitial shown"));
        // A failed wave banks nothing and unlocks nothing, even with one duck killed.
        Assert.Equal(100, Int("TOTAL_COIN_KEY"));
        Assert.Equal(0, Int("LastLevelUnlocked"));
    }

    [Fact]
    public void EachWaveStartsWithItsTargetTimeAreasSpawnAndLight()
    {
        // areas[k] lists which of the six Player.waves objects are active in wave index k: one
        // area for the first six waves, three for the rest.
        int[][] areas = { new[] { 0 }, new[] { 1 }, new[] { 2 }, new[] { 3 }, new[] { 4 }, new[] { 5 },
            new[] { 0, 1, 2 }, new[] { 0, 1, 3 }, new[] { 0, 2, 3 }, new[] { 0, 2, 4 }, new[] { 0, 3, 4 }, new[] { 1, 3, 4 } };
        for (int k = 0; k < 12; k++)
        {
            Hunt.Load("WaveMode", ("WaveIndex", k));
            // The HUD shows one second less than the wave's length after the load step: 45 s for k
            // = 0, otherwise 40 + 10k, so k = 5 gives 89 s, shown as "01 : 29".
            int seconds = (k == 0 ? 45 : 40 + 10 * k) - 1;
            // Targets grow by two per wave, from 3 up to 25 at k = 11.
            Assert.Equal("0 / " + (2 * k + 3), Hunt.Hud("DuckText"));
            Assert.Equal((seconds / 60).ToString("00") + " : " + (seconds % 60).ToString("00"), Hunt.Hud("TimeText"));
            for (int w = 0; w < 6; w++)
                Assert.Equal(areas[k].Contains(w), Hunt.Player.waves[w].activeSelf);
            Assert.True(Hunt.AtSpawn(k + 1));
            // Exactly one of the twelve lights is active, the one at index k.
            Assert.Equal(new[] { k }, Enumerable.Range(0, 12).Where(i => Hunt.Player.lights[i].activeSelf));
        }
    }

    [Fact]
    public void OnlyTheHighestWaveUnlocksTheNextAndItsFirstWinOffersUpgrades()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 1), ("LastLevelUnlocked", 1));
        // Beating the highest unlocked wave (index 1, target 5) unlocks 2 and sets Target to 7,
        // the next wave's.
        Hunt.Kill(5);
        Do("wait 5.3");
        Assert.Equal(2, Int("LastLevelUnlocked"));
        Assert.Equal(7, Variable.Target);
        Do("wait 4.1");
        Assert.Contains("[UpgradesAvailablePopup]", Screen());

        // A replay of wave 1 unlocks nothing and carries on at the highest unlocked wave.
        Hunt.Into("WaveMode", ("WaveIndex", 0), ("LastLevelUnlocked", 2));
        // A replay of wave index 0 pays its 30 coins into TempCoins and into the bank, which
        // started empty.
        Hunt.Kill(3);
        Do("wait 5.3");
        Assert.Equal(2, Int("LastLevelUnlocked"));
        Assert.Equal(30, Int("TempCoins"));
        Assert.Equal(30, Int("TOTAL_COIN_KEY"));
        Assert.Equal(7, Variable.Target);
        Do("wait 4.1");
        Assert.DoesNotContain("Popup]", Screen());
    }

    [Fact]
    public void TheFourthWaveOffersTheRifleAndTheTwelfthEndsTheSeason()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 3), ("LastLevelUnlocked", 3));
        // Wave index 3 has target 9, and index 11, the last of twelve, has 25; after the last wave
        // LastLevelUnlocked stays 11.
        Hunt.Kill(9);
        Do("wait 9.2");
        Assert.Contains("[Gun2AvailablePopup]", Screen());
        Assert.Equal(4, Int("LastLevelUnlocked"));

        Hunt.Into("WaveMode", ("WaveIndex", 11), ("LastLevelUnlocked", 11));
        Hunt.Kill(25);
        Do("wait 5.1");
        Assert.Contains("ALL WAVES COMPLETED", Screen());
        Assert.True(Logged("All Seasons Completed Successfully!"));
        Assert.Equal(11, Int("LastLevelUnlocked"));
        Do("wait 3.5");
        Assert.Contains("[GameOverPopup]", Screen());
    }
}

public class ShootingTests
{
    [Fact]
    public void ALookedAtDuckLocksTheCrosshairRedAndAShotKillsAndPaysIt()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0));
        Hunt.Whistle();
        Assert.Contains("crosshair: Crosshair white", Screen());
        Hunt.Aim("Duck 1.1");
        // The crosshair turns red only after 2.1 s on the duck; FireButton then kills it.
        Do("wait 2.1");
        Assert.Contains("crosshair: Crosshair red", Screen());
        Do("click FireButton", "wait 0.5");
        Assert.False(Hunt.Alive("Duck 1.1"));
        Assert.Equal("1 / 3", Hunt.Hud("DuckText"));
        // One kill adds 10 coins and 5 score to the current keys and shows no multi-kill message.
        Assert.Equal(10, Int("CURRENT_COINS_KEY"));
        Assert.Equal(5, Int("CURRENT_SCORE_KEY"));
        Assert.Null(Find("HudPanel/MultiKillMessage"));
        // It falls and lies on the water.
        Do("wait 3");
        float y = Hunt.Duck("Duck 1.1").transform.position.y;
        // A height between -0.5 and 1 counts as lying on the water.
        Assert.InRange(y, -0.5f, 1f);
        Assert.Contains("crosshair: Crosshair white", Screen());
    }

    [Fact]
    public void ShotsIntoTheWaterAndTheGroundLeaveTheirEffects()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0));
        // Looking down 12 input units, 24° at sensitivity 2, puts the shot below the horizon; all
        // three effects are gone 1.5 s later.
        Do("look 0 -12", "key F", "wait 0.1");
        Assert.Contains("effects: FireEffect, GroundHitEffect, WaterHitEffect", Screen());
        Do("wait 1.5");
        Assert.DoesNotContain("effects:", Screen());
    }

    [Fact]
    public void TheCooldownAndAnEmptyChamberRefuseShots()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0), ("Bag", 2));
        // Bag 2 fills the shotgun's two rounds and leaves the bag empty.
        Assert.Equal("2 / 0", Hunt.Hud("BulletText"));
        // Both presses fall in one step, and the cooldown lets only one of them fire.
        Do("key F", "key F");
        Assert.Equal(1, Hunt.Gun.ammo);
        Do("wait 0.6", "key F", "wait 0.1");
        Assert.Equal("0 / 0", Hunt.Hud("BulletText"));
        // With no rounds left the fire button is hidden, and 2 s later the no-cartridge popup
        // appears.
        Assert.Null(Find("HudPanel/FireButton"));
        Do("wait 2");
        Assert.Contains("[NoCartridgePopup]", Screen());
        Do("key F", "click SpecialFireButton", "wait 0.6");
        Assert.Equal(0, Hunt.Gun.ammo);
        Assert.DoesNotContain("FireEffect", Screen());
        Assert.Null(Find("SpecialCamera"));
    }

    [Fact]
    public void RecoilKicksTheViewUpThenItSettles()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0));
        float level = Hunt.Pitch;
        Do("key F", "wait 0.05");
        // 0.05 s after a shot, forward.y must have risen by more than 0.1.
        Assert.True(Hunt.Pitch > level + 0.1f);
        Do("wait 2.5");
        Assert.Equal(level, Hunt.Pitch, 3);
    }

    [Fact]
    public void OneBulletThroughSeveralDucksPaysTheMultiKillBonus()
    {
        // From spawn point 4 the first group settles in a line along the view.
        Hunt.Into("WaveMode", ("WaveIndex", 3), ("LastLevelUnlocked", 3));
        Hunt.Whistle();
        // The midpoint between the first and third ducks of the line, so one bullet can pass
        // through at least two.
        Hunt.Aim((Hunt.Duck("Duck 4.1").transform.position + Hunt.Duck("Duck 4.3").transform.position) / 2);
        Do("key F", "wait 0.5");
        int kills = Variable.Killed;
        Assert.True(kills >= 2);
        // Each kill pays 10 coins and the bonus another 10 per duck: three kills make 30 + 30 = 60
        // coins and "MULTI KILL +30 COINS".
        Assert.Equal(kills * 10 + kills * 10, Int("CURRENT_COINS_KEY"));
        Assert.Contains("MULTI KILL +" + kills * 10 + " COINS", Screen());
    }

    [Fact]
    public void TheFirstShotInEndlessModeAsksForARangeUpgradeUntilOk()
    {
        // With no range upgrade, the first shot in state index 1 shows the prompt and hides the
        // crosshair; after Ok the next shot leaves the crosshair shown.
        Hunt.Into("InfinityMode", ("StateIndex", 1));
        Do("key F", "wait 0.1");
        Assert.Contains("UPGRADE YOUR WEAPON'S RANGE", Screen());
        Assert.DoesNotContain("crosshair:", Screen());
        Do("click OkButton", "wait 0.6", "key F", "wait 0.1");
        Assert.DoesNotContain("UPGRADE YOUR", Screen());
        Assert.Contains("crosshair:", Screen());

        Hunt.Into("InfinityMode", ("StateIndex", 1), ("Weapon1Range", 3));
        Do("key F", "wait 0.1");
        Assert.DoesNotContain("UPGRADE YOUR", Screen());
    }

    [Fact]
    public void SpecialFireFollowsTheBulletInSlowMotionAndKillsTheLockedDuck()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0));
        // With no duck locked, the follow shot ends once its bullet is fired.
        Do("look 0 20", "click SpecialFireButton", "wait 1");
        // One second later the follow camera is gone and the time scale is 1.
        Assert.Null(Find("SpecialCamera"));
        Assert.Equal(1f, Time.timeScale);
        Hunt.Whistle();
        Hunt.Aim("Duck 1.2");
        Do("wait 2.1", "click SpecialFireButton", "wait 0.1");
        // Once a duck is locked, special fire brings up SpecialCamera and hides the crosshair, and
        // by 0.5 s the time scale is below 0.01.
        Assert.NotNull(Find("SpecialCamera"));
        Assert.DoesNotContain("crosshair:", Screen());
        Do("wait 0.5");
        Assert.True(Time.timeScale < 0.01f);
        Hunt.Until(() => Find("SpecialCamera") == null, 10);
        Assert.False(Hunt.Alive("Duck 1.2"));
        Assert.Equal(1f, Time.timeScale);
        // The special camera ends back at the position of the third child of Player/Guns.
        Transform home = Find("Player/Guns").transform.GetChild(2);
        Assert.Equal(home.position, Hunt.Gun.specialCam.transform.position);
        Do("wait 0.1");
        Assert.Contains("crosshair: Crosshair", Screen());
        Assert.Equal(10, Int("CURRENT_COINS_KEY"));
    }
}

public class ReloadTests
{
    [Fact]
    public void AnEmptyBagIsFilledFromPlayAndTheHuntGoesOn()
    {
        // Bag 2 of capacity 7 and 1000 coins: two shots empty the gun and the bag, and the popup
        // stops play.
        Hunt.Into("WaveMode", ("WaveIndex", 0), ("Bag", 2), ("BagCapacity", 7), ("TOTAL_COIN_KEY", 1000));
        Do("key F", "wait 0.6", "key F", "wait 2");
        Assert.Contains("[NoCartridgePopup]", Screen());
        Assert.False(ScreenManager.Started);
        Do("click InactiveButton1", "wait 0.1");
        Assert.Null(Find("BagConfirmPanel/BackButton"));
        // Back to the hunt with the bag still empty, the popup stops it again.
        Do("click Bag1UpButton", "click BuyCartridgesPopup/HuntButton", "wait 0.1");
        Assert.Contains("[NoCartridgePopup]", Screen());
        // Bag1 is raised twice before BagNextButton, so the panel reads 2 / 7 and play resumes
        // with 2 rounds in the gun.
        Do("click InactiveButton1", "click Bag1UpButton", "click GetCartridgesButton1", "click BulletPurchasedUpButton", "click BulletPurchasedUpButton", "click BulletPurchasedConfirmButton");
        Do("click CartrigdesPurchasedPopup/InactiveButton", "click BackButton", "click Bag1UpButton", "click Bag1UpButton", "wait 0.1");
        Assert.Contains("BagText: 2 / 7", Screen());
        Do("click BagNextButton", "wait 1.5");
        Assert.True(ScreenManager.Started);
        Assert.Equal("2 / 0", Hunt.Hud("BulletText"));
        Assert.NotNull(Find("HudPanel/FireButton"));

        Do("key F", "wait 0.6", "key F", "wait 2");
        Do("click InactiveButtonGamePlay", "wait 0.1");
        Assert.Null(Find("BagPurchasePanel/BackButton"));
        Do("click Bag1BuyButton", "wait 1.5");
        // By here 110 of the 1000 coins have been spent, and the in-play purchase leaves 5 in the
        // bag.
        Assert.Equal(890, Int("TOTAL_COIN_KEY"));
        Assert.True(ScreenManager.Started);
        Assert.Equal("2 / 5", Hunt.Hud("BulletText"));
        Assert.NotNull(Find("HudPanel/PauseButton"));
    }

    [Fact]
    public void TheRifleReloadsShellByShellAndTheShotgunTakesWhatIsLeft()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0), ("WeaponIndex", 1), ("Bag", 5));
        // The rifle holds 3, so Bag 5 reads 3 / 2.
        Assert.Equal("3 / 2", Hunt.Hud("BulletText"));
        Do("key F", "wait 0.6", "key F", "wait 0.6", "key F", "wait 0.1");
        Assert.Equal("0 / 2", Hunt.Hud("BulletText"));
        // It reloads shell by shell: 1 / 1 at 2.1 s with firing blocked, then 2 / 0 half a second
        // later.
        Do("wait 2.1");
        Assert.Equal("1 / 1", Hunt.Hud("BulletText"));
        Assert.Null(Find("HudPanel/FireButton"));
        Do("wait 0.5");
        Assert.Equal("2 / 0", Hunt.Hud("BulletText"));
        Assert.NotNull(Find("HudPanel/FireButton"));
        Assert.Equal(0, Int("Bag"));

        // The shotgun with Bag 3 loads 2 and keeps 1, and after both shots it can load only that
        // 1.
        Hunt.Into("WaveMode", ("WaveIndex", 0), ("Bag", 3));
        Assert.Equal("2 / 1", Hunt.Hud("BulletText"));
        Do("key F", "wait 0.6", "key F", "wait 2.5");
        Assert.Equal("1 / 0", Hunt.Hud("BulletText"));
    }

    [Fact]
    public void SavedUpgradesSetTheGunStats()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0), ("Weapon1Grip", 3), ("Weapon1Range", 2));
        // Grip 3 and Range 2 on the first weapon give quickness 0.4 and range 40.
        Assert.Equal(0.4f, Hunt.Gun.quickness);
        Assert.Equal(40f, Hunt.Gun.range);

        Hunt.Into("WaveMode", ("WaveIndex", 0), ("WeaponIndex", 1),
            ("Weapon2Magazine", 5), ("Weapon2Grip", 5), ("Weapon2Range", 5), ("Weapon2Recoil", 4));
        Gun rifle = Hunt.Gun;
        // Maxed rifle upgrades give an 18-round chamber and no recoil pitch, so the view does not
        // rise after a shot.
        Assert.Equal(new object[] { 18, 0.8f, 55f, 0f }, new object[] { rifle.chamber, rifle.quickness, rifle.range, rifle.jerkPitch });
        Assert.Equal("18 / 2", Hunt.Hud("BulletText"));
        float level = Hunt.Pitch;
        Do("key F", "wait 0.05");
        Assert.Equal(level, Hunt.Pitch, 3);
    }
}

public class ViewAndGunTests
{
    [Fact]
    public void ZoomNarrowsTheViewThroughItsStepsAndHidesTheCrosshair()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0));
        Do("click ZoomButton", "wait 3");
        // Zooming in narrows the view to 40–42° in 3 s; three steps in reach 15–16° and four steps
        // out return to 59–60°.
        Assert.InRange(Camera.main.fieldOfView, 40f, 42f);
        Assert.DoesNotContain("crosshair:", Screen());
        Do("click ZoomInButton", "click ZoomInButton", "click ZoomInButton", "wait 5");
        Assert.InRange(Camera.main.fieldOfView, 15f, 16f);
        Do("click ZoomOutButton", "click ZoomOutButton", "click ZoomOutButton", "click ZoomOutButton", "wait 6");
        Assert.InRange(Camera.main.fieldOfView, 59f, 60f);
        Assert.Contains("crosshair: Crosshair", Screen());
    }

    [Fact]
    public void TheSavedWeaponStartsWithItsCoverAndSwitchGunCycles()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0), ("WeaponIndex", 1));
        // With WeaponIndex 1 the rifle is chosen and the first gun's HUD cover is absent; each
        // SwitchGunButton click swaps the Guns model.
        Assert.Contains("Weapon: RIFLE", Screen());
        Assert.Null(Find("HudPanel/Gun1Cover"));
        Assert.NotNull(Find("Guns/Shotgun M4"));
        Do("click SwitchGunButton");
        Assert.NotNull(Find("Guns/Shotgun B MP153"));
        Assert.Null(Find("Guns/Shotgun M4"));
        Do("click SwitchGunButton");
        Assert.NotNull(Find("Guns/Shotgun M4"));
    }

    [Fact]
    public void TheWhistleCallsOneGroupDownToTheLakeOnlyOnce()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0));
        Hunt.Whistle();
        Vector3 lake = Find("Wave (1)/Lake (1)").transform.position;
        foreach (string name in new[] { "Duck 1.1", "Duck 1.2", "Duck 1.3" })
            Assert.True(Vector3.Distance(Hunt.Duck(name).transform.position, lake) < 3f);
        Assert.True(Hunt.Duck("Duck 1.4").transform.position.y > 2f);
        Do("click WhistleButton");
        Assert.True(Logged("(WhistleButton is not interactable)"));
    }
}

public class PauseTests
{
    [Fact]
    public void PauseHoldsTheDucksAndTheClockAndResumeLetsThemFlyOn()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0));
        Do("click PauseButton", "wait 0.1");
        Assert.Contains("[PausedPanel]", Screen());
        Assert.DoesNotContain("crosshair:", Screen());
        Vector3 at = Hunt.Duck("Duck 1.1").transform.position;
        // The clock is read from Player.timeText before the pause wait, to compare with the HUD
        // label after resume.
        string clock = Hunt.Player.timeText.text;
        Do("wait 2");
        // Two seconds paused leave the duck exactly where it was.
        Assert.Equal(at, Hunt.Duck("Duck 1.1").transform.position);
        Do("click ResumeButton", "wait 1");
        Assert.Contains("crosshair: Crosshair", Screen());
        Assert.NotEqual(at, Hunt.Duck("Duck 1.1").transform.position);
        Assert.NotEqual(clock, Hunt.Hud("TimeText"));
    }

    [Fact]
    public void RestartNeedsEnergyAndBothRestartAndMenuBankTheHunt()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0), ("Energy", 0), ("TOTAL_COIN_KEY", 100));
        Hunt.Kill(1);
        Do("click PauseButton", "click RestartButton", "wait 1");
        Assert.Contains("[NoMoreEnergyPopup]", Screen());
        // With no energy, Restart shows the popup and banks nothing yet; going to the menu banks
        // the one kill, 100 → 110.
        Assert.Equal(100, Int("TOTAL_COIN_KEY"));
        Do("click MenuButton");
        Hunt.Until(() => Engine.ActiveScene == "MainMenu", 20);
        Assert.Equal(110, Int("TOTAL_COIN_KEY"));

        Hunt.Into("WaveMode", ("WaveIndex", 0), ("Energy", 5), ("TOTAL_COIN_KEY", 100));
        Hunt.Kill(1);
        Do("click PauseButton", "click RestartButton");
        // With energy, Restart banks at once and starts the wave again at 0 / 3 without spending
        // energy.
        Assert.Equal(110, Int("TOTAL_COIN_KEY"));
        Hunt.Until(() => ScreenManager.Started, 20);
        Assert.Equal("0 / 3", Hunt.Hud("DuckText"));
        Assert.Equal(5, Int("Energy"));
    }
}

public class EndlessTests
{
    [Fact]
    public void EndlessModeSendsGroupsAcrossTheChosenStateWithNoCountdown()
    {
        Hunt.Into("InfinityMode", ("StateIndex", 3), ("LastStateUnlocked", 3));
        Assert.True(Hunt.AtSpawn(3));
        // State index 3 routes the ducks from Routes (3)/Start.
        Assert.Equal(Find("Routes (3)/Start").transform, Find("DuckManager").GetComponent<DuckManager>().routes[0]);
        Assert.Equal("0 / 10000", Hunt.Hud("DuckText"));
        Do("wait 14");
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Group").Length);
        // After 14 s three groups fly and the clock still reads 05 : 00, so it does not count
        // down.
        Assert.Equal("05 : 00", Hunt.Hud("TimeText"));
    }

    [Fact]
    public void CompletingAStateUnlocksTheNextAndGStateRestartsThere()
    {
        Hunt.Into("InfinityMode", ("StateIndex", 3), ("LastStateUnlocked", 3));
        // The endless target (10000) is out of a test's reach: a state of one duck.
        Variable.Target = 1;
        Hunt.Kill(1);
        Do("wait 5.1");
        Assert.Contains("STATE COMPLETED", Screen());
        // Completing state 3 unlocks and selects state 4 and pays 10 coins into an empty bank.
        Assert.Equal(new[] { 4, 4, 10 }, new[] { Int("LastStateUnlocked"), Int("StateIndex"), Int("TOTAL_COIN_KEY") });
        Assert.True(Hunt.AtSpawn(4));
        Do("wait 3.5");
        string panel = Screen();
        Assert.Contains("STATE 4", panel);
        // The panel lists states only up to the unlocked 4.
        Assert.DoesNotContain("STATE 5", panel);
        Do("click GState 2", "wait 0.1");
        Assert.Equal(2, Int("StateIndex"));
        Assert.True(Hunt.AtSpawn(2));
        // GState 2 moves the player to that state's spawn, but no group flies until PlayButton.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Group"));
        Do("click PlayButton", "wait 0.5");
        Assert.True(ScreenManager.Started);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Group"));

        // A replayed state unlocks nothing; play goes on at the highest one.
        Variable.Target = 1;
        Hunt.Kill(1);
        Do("wait 5.1");
        Assert.Equal(new[] { 4, 4 }, new[] { Int("LastStateUnlocked"), Int("StateIndex") });
    }
}

public class WaveButtonAndKeyTests
{
    [Fact]
    public void InGameWaveButtonsRestartAtThatWaveAndALockedOneWarns()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0));
        Hunt.Kill(3);
        // After winning wave index 0, button 3 on the selection panel is still locked: it warns
        // and leaves WaveIndex at 1.
        Do("wait 5.1", "click ProceedButton", "wait 1.5", "click 3", "wait 0.1");
        Assert.Contains("THIS WAVE IS LOCKED", Screen());
        Assert.Equal(1, Int("WaveIndex"));
        Do("wait 2.5");
        Assert.DoesNotContain("THIS WAVE IS LOCKED", Screen());
        // The warning is gone 2.5 s later; button 1 sets WaveIndex 0 and resets its ducks.
        Do("click 1", "wait 0.1");
        Assert.Equal(0, Int("WaveIndex"));
        Assert.True(Hunt.Alive("Duck 1.1"));
        Do("click HuntButton", "wait 4");
        Assert.Equal("0 / 3", Hunt.Hud("DuckText"));
        // The clock shows 4x seconds, within wave index 0's 45 s.
        Assert.StartsWith("00 : 4", Hunt.Hud("TimeText"));
    }

    [Fact]
    public void DeveloperAndSelectionKeysEditTheSave()
    {
        ToMenu(100);
        PlayerPrefs.SetInt("Map1Unlocked", 1);
        PlayerPrefs.SetInt("Weapon1Unlocked", 1);
        Do("key F1", "key F2", "key I", "key I", "key O", "key Space", "wait 0.1");
        // Only the combined result of all six keys is checked.
        Assert.Equal(new[] { 5100, 10, 1, 0 }, new[] { Int("TOTAL_COIN_KEY"), Int("Bag"), Int("LastLevelUnlocked"), Int("Energy") });
        Assert.Contains("CoinsText: 5100", Screen());
        Do("click StartButton", "wait 0.5", "click LakeButton", "click DuckNextButton", "click Weapon1NextButton", "wait 0.1");
        // Insert raises both the unlock and WaveIndex to 2, F12 raises the unlock to 6, and Delete
        // clears the whole save.
        Do("key Insert", "wait 0.1");
        Assert.Equal(2, Int("LastLevelUnlocked"));
        Assert.Equal(2, Int("WaveIndex"));
        Do("key F12");
        Assert.Equal(6, Int("LastLevelUnlocked"));
        Do("key Delete");
        Assert.True(Logged("Memory Card Cleared!"));
        Assert.False(PlayerPrefs.HasKey("Claimed"));
        Assert.Equal(0, Int("TOTAL_COIN_KEY"));
    }

    [Fact]
    public void TAndYInPlayAddTimeAndRounds()
    {
        Hunt.Into("WaveMode", ("WaveIndex", 0));
        Do("key T", "key Y", "wait 0.1");
        // T adds five minutes, turning 00 : 4x into 05 : 4x, and Y adds 50 rounds to the gun,
        // turning 2 / 18 into 52 / 18.
        Assert.StartsWith("05 : 4", Hunt.Hud("TimeText"));
        Assert.Equal("52 / 18", Hunt.Hud("BulletText"));
    }
}

public class LabelTests
{
    [Fact]
    public void LabelsFollowTheSave()
    {
        ToMenu(250);
        PlayerPrefs.SetInt("TOTAL_SCORE_KEY", 40);
        PlayerPrefs.SetInt("Energy", 3);
        PlayerPrefs.SetInt("Map1Unlocked", 1);
        PlayerPrefs.SetInt("Weapon1Unlocked", 1);
        PlayerPrefs.SetInt("Weapon1Grip", 2);
        Do("wait 0.1");
        // The menu labels show the saved values after a single 0.1 s step.
        Assert.Contains("CoinsText: 250", Screen());
        Assert.Contains("ScoreText: 40", Screen());
        Do("click StartButton", "wait 0.5");
        Assert.Contains("EnergyText: 3 / 7", Screen());
        Assert.NotNull(Find("Status/EnergyPlusButton"));
        PlayerPrefs.SetInt("Energy", 8);
        Do("wait 0.1");
        // The plus button shows at energy 3 of 7 and is hidden once energy is 8.
        Assert.Null(Find("Status/EnergyPlusButton"));
        Do("click LakeButton", "click DuckNextButton", "wait 0.1");
        Assert.Contains("GripLevel: 2 / 3", Screen());
        Do("click Weapon1NextButton", "wait 0.1");
        // The duck and weapon panels show grip level 2 of 3 and a bag of 1000.
        Assert.Contains("BagText: 1000", Screen());
    }

    [Fact]
    public void SmallPartsAnimateAndShowPresses()
    {
        // Start alone, without ToMenu, so the energy indicator is seen while the splash still
        // runs: active at first, inactive 2 s later.
        Start();
        Transform indicator = GameObject.Find("Canvas").transform.Find("MainMenuPanel/Header/Energy/EnergyIndicator");
        Assert.True(indicator.gameObject.activeSelf);
        Do("wait 2");
        Assert.False(indicator.gameObject.activeSelf);
        ToMenu(100);
        // ButtonTransition: pressed and locked for its delays, then the action.
        Do("click StartButton", "wait 0.1");
        Button start = Find("StartButton").GetComponent<Button>();
        Assert.Equal("StartButton pressed", start.GetComponent<Image>().sprite.name);
        // The pressed sprite and the locked button last at least 0.1 s, and the next panel is up
        // 0.4 s later.
        Assert.False(start.interactable);
        Do("wait 0.4");
        Assert.Contains("[SelectModePanel]", Screen());
        // Rotator turns the duck shown on the duck panel.
        PlayerPrefs.SetInt("Map1Unlocked", 1);
        Do("click LakeButton", "wait 0.1");
        Quaternion turn = GameObject.Find("DuckMesh").transform.rotation;
        Do("wait 0.5");
        // Two readings of DuckMesh's rotation taken 0.5 s apart must differ.
        Assert.NotEqual(turn, GameObject.Find("DuckMesh").transform.rotation);
        // PlusMinus: a counter button shows its pressed sprite for 0.4 s.
        PlayerPrefs.SetInt("Energy", 3);
        // Energy 3 leaves room to buy, so the plus button is there to open the energy purchase.
        Do("click SelectDuckPanel/BackButton", "wait 0.1", "click Status/EnergyPlusButton", "click EnergyBuyButton", "click EnergyUpButton", "wait 0.1");
        Image up = Find("EnergyUpButton").GetComponent<Image>();
        Assert.Equal("plus pressed", up.sprite.name);
        Do("wait 0.5");
        Assert.Equal("EnergyUpButton unpressed", up.sprite.name);
    }
}
