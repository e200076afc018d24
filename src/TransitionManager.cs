/*
 * Handles UI button clicks passed to Click by running one coroutine per click. The coroutine first
 * plays the press feedback (sprite swap, click sound and two timed waits), then runs a single
 * action chosen by the id string on the clicked object's ButtonTransition component. That
 * component also supplies the sprites, clips, delays, the locked flag and a dependencies array,
 * and many actions index into that array. Most actions read and write PlayerPrefs keys for coins,
 * energy, unlocks, the bag and the chosen weapon, mode, wave or stage. Many also switch panels
 * under the object named Canvas through ScreenManager and set the new panel's Escape.goBackPanel,
 * which decides where a back action returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Needs an AudioSource on its own GameObject for click sounds, plus BackGroundMusic and
/// SoundButtonsImages assigned in the Inspector. The per-click data lives in locals of each
/// coroutine, so overlapping clicks on different buttons run independently.
/// </summary>
public class TransitionManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake. If more than one TransitionManager wakes, the one whose Awake runs last
    /// is the one stored here, and this class never sets it back to null.
    /// </summary>
    public static TransitionManager instance = null;

    /// <summary>
    /// The sound toggle changes the sprite of every image in this array together, using the sprites
    /// of the button that was clicked. An empty array just skips that loop, and the volume still
    /// changes.
    /// </summary>
    [Header("Orlen")]
    public Image[] SoundButtonsImages;
    /// <summary>
    /// In scenes other than MainMenu, Start enables this source. PauseButton disables it and
    /// ResumeButton enables it again, so the game's music state follows the enabled flag rather
    /// than the volume.
    /// </summary>
    public AudioSource BackGroundMusic;

    /// <summary>
    /// Static, so every instance shares it. It is set true when a press transition starts and false
    /// once both waits end, and only on the useTransition path. It is reset before the id switch
    /// runs, so an action that ends the coroutine early with yield break cannot leave it true.
    /// </summary>
    public static bool ButtonPressed = false;

    /// <summary>
    /// Unity runs Awake before any Start in the loaded scene, so instance is already set when other
    /// components' Start methods run.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // The scene name must match exactly. In the scene named MainMenu the music source keeps
        // whatever enabled state the scene gave it.
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            BackGroundMusic.enabled = true;
        }
    }

    /// <summary>
    /// Returns as soon as the coroutine is started, so the action happens later, after any
    /// transition delays. Quick clicks on several buttons start several coroutines side by side on
    /// this component. Deactivating this GameObject stops every one of them wherever they have
    /// reached.
    /// </summary>
    public void Click(GameObject control)
    {
        StartCoroutine(Transit(control));
    }

    /// <summary>
    /// Runs in two stages: press feedback, then one switch on transit.id. The switch comes after
    /// both waits, so with useTransition the action fires transitionDelay plus triggerDelay seconds
    /// after the click. For example, 0.1 and 0.2 give 0.3 seconds of scaled time, and a time scale
    /// of 0 stalls it. An id that matches no case gets only the feedback.
    /// </summary>
    IEnumerator Transit(GameObject control)
    {

        // The component is fetched from the clicked object on every call, not cached, so changes
        // made to its fields between clicks are picked up.
        ButtonTransition transit = control.GetComponent<ButtonTransition>();

        // Unity's bool conversion makes a missing component test false. The error is then logged
        // and the coroutine ends before any feedback or action.
        if (!transit)
        {
            Debug.LogError(control.name + " GameObject has no ButtonTransition Component attached!");
            yield break;
        }

        // This check runs before any feedback, so a button set to use audio without a click clip
        // does nothing at all rather than part of a transition.
        if (transit.useAudio && !transit.clickAudio)
        {
            Debug.LogError(control.name + " GameObject has no clickAudio variable assigned!");
            yield break;
        }
        
            // The useTransition path locks this button for both waits. The audio-only path below
            // plays the sound and goes straight to the action with no wait and no lock.
            if (transit.useTransition)
            {
                // While this is false the Button ignores clicks, which keeps one button from
                // stacking coroutines during its own animation. Other buttons stay clickable.
                control.GetComponent<Button>().interactable = false;
                ButtonPressed = true;

                // Locked buttons have their own pair of sprites. The locked flag picks the pressed
                // sprite here and is read again for the resting sprite after the first wait.
                control.GetComponent<Image>().sprite = transit.locked ? transit.lockedPressed : transit.pressed;

                if (transit.useAudio)
                {
                    // The clip goes on this manager's single AudioSource, which all buttons share.
                    // A second click before the first sound ends swaps the clip, and Play restarts
                    // playback from the start of the new clip.
                    GetComponent<AudioSource>().clip = transit.locked ? transit.lockedClickedAudio : transit.clickAudio;
                    GetComponent<AudioSource>().Play();
                }

                // First wait: how long the pressed sprite stays visible.
                yield return new WaitForSeconds(transit.transitionDelay);
                // The locked flag is read again here, so a change made during the first wait
                // decides which resting sprite is shown.
                control.GetComponent<Image>().sprite = transit.locked ? transit.lockedUnpressed : transit.unpressed;

                // Second wait: the button already shows its resting sprite but stays
                // non-interactable until this wait ends.
                yield return new WaitForSeconds(transit.triggerDelay);
                // Re-enabled before the id action runs, so an action may disable the button again
                // and keep it disabled. The whistle, bag-buy and bag-next cases do this.
                control.GetComponent<Button>().interactable = true;
                ButtonPressed = false;
            }
            else if (transit.useAudio)
            {
                // Same clip choice as on the transition path, but with no sprite change and no
                // interactable lock, so this button can be clicked again while its sound plays.
                GetComponent<AudioSource>().clip = transit.locked ? transit.lockedClickedAudio : transit.clickAudio;
                GetComponent<AudioSource>().Play();
            }
            


        
        // Each case matches the exact id string, spaces and letter case included. The Wave,
        // plain-number, State and GState groups differ only in the index they store. Cases that
        // read transit.dependencies need the Inspector array filled at those positions. For
        // example, the bag-buy cases read index 0 for an object with an Escape and index 1 for an
        // object with a Move.
        switch (transit.id)
        {
            case "BackButton":
                // GetComponentInParent looks at the button itself first and then its ancestors.
                // The back action therefore uses whichever Escape the button sits under, not a
                // fixed panel, and DuckMesh is passed along to it.
                control.GetComponentInParent<Escape>().GoBack(transit.DuckMesh);
                break;
            case "ClaimsButton":
                // The coin total is set to exactly 3500, whatever it held before, and saved before
                // the panel switch.
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", 3500);
                PlayerPrefs.Save();
                ScreenManager.SetActive("Canvas", "MainMenuPanel");
                // The Claimed flag is written and saved in a second step, after the main menu
                // panel has been activated.
                PlayerPrefs.SetInt("Claimed", 1);
                PlayerPrefs.Save();
                break;
            case "StartButton":
                // ScreenManager.SetActive returns the panel it showed. That return value is used
                // here to set the back target and then to call Reset on the panel's ModeUnlocking.
                GameObject SelectModePanel = ScreenManager.SetActive("Canvas", "SelectModePanel");
                SelectModePanel.GetComponent<Escape>().goBackPanel = "MainMenuPanel";
                SelectModePanel.GetComponent<ModeUnlocking>().Reset();
                break;
            case "ExitButton":
                // ExitPanel gets MainMenuPanel as its back target. NoButton below does the
                // reverse, so the menu and the exit prompt each name the other as their back
                // panel.
                GameObject exitPanel = ScreenManager.SetActive("Canvas", "ExitPanel");
                exitPanel.GetComponent<Escape>().goBackPanel = "MainMenuPanel";
                break;
            case "NoButton":
                // Declining the exit returns to the main menu and makes ExitPanel the menu's back
                // target.
                GameObject mainMenuPanel = ScreenManager.SetActive("Canvas", "MainMenuPanel");
                mainMenuPanel.GetComponent<Escape>().goBackPanel = "ExitPanel";
                break;
            case "YesButton":
                // Application.Quit has no effect in the editor. In a built player it closes the
                // application, and the coroutine simply ends.
                Application.Quit();
                break;    
            case "SoundButton":
                // Volume is stored as 0 or 1. GetInt returns 0 for a key that was never set, so on
                // a fresh install the first click turns sound on and stores 1. Any other stored
                // value matches neither branch, so the click changes nothing.
                int volume = PlayerPrefs.GetInt("Volume");
                // Stored 0 means sound is off now. This branch switches it on and shows the
                // pressed sprite on every listed image.
                if (volume == 0)
                {
                    for (int c = 0; c < SoundButtonsImages.Length; c++)
                    {
                        // The sprite comes from transit, the button that was clicked. Every image
                        // in SoundButtonsImages takes this button's pressed or unpressed sprite,
                        // so all sound buttons must share the same sprites.
                        SoundButtonsImages[c].sprite = transit.pressed;
                    }
                    // AudioListener.volume scales all audio heard in the game, so the music and
                    // the click sounds are muted or restored together.
                    AudioListener.volume = 1;
                    PlayerPrefs.SetInt("Volume", 1);
                }
                else if (volume == 1)
                {
                    // Mirror of the branch above: unpressed sprite on every image, listener volume
                    // 0, and 0 stored. Neither branch calls Save, so these writes persist only
                    // when PlayerPrefs is next saved.
                    for (int c = 0; c < SoundButtonsImages.Length; c++)
                    {
                        SoundButtonsImages[c].sprite = transit.unpressed;
                    }
                    AudioListener.volume = 0;
                    PlayerPrefs.SetInt("Volume", 0);
                }
                break;
            case "remove_ads":
                // The button's id string is itself passed as the product id, so renaming this id
                // in the scene changes what is purchased.
                InAppPurchase.Purchase(transit.id);
                break;
            case "StoreButton":
                // The current screen name is read before the switch, and the store panel uses it
                // as its back target so back returns to wherever the player was.
                string screenBeforeStore = ScreenManager.Instance.CurrentScreen;
                GameObject storeConfirmationObj = ScreenManager.SetActive("Canvas", "InAppPurchasePanel");
                storeConfirmationObj.GetComponent<Escape>().goBackPanel = screenBeforeStore;
                break;
            case "CoinsPlusButton":
                string screenBeforeCoins = ScreenManager.Instance.CurrentScreen;
                // Same capture-then-switch pattern as the store: the coins panel returns to the
                // screen that was showing before it.
                GameObject coinConfirmationObj = ScreenManager.SetActive("Canvas", "CoinsPanel");
                coinConfirmationObj.GetComponent<Escape>().goBackPanel = screenBeforeCoins;
                break;
            case "EnergyPlusButton":
                string screenBeforeEnergy = ScreenManager.Instance.CurrentScreen;
                // Same pattern for the energy panel, which returns to the screen it was opened
                // from.
                GameObject energyConfirmationObj = ScreenManager.SetActive("Canvas", "EnergyPanel");
                energyConfirmationObj.GetComponent<Escape>().goBackPanel = screenBeforeEnergy;
                break;
            case "EarnFreeCoinsButton":
                // Unlike the other shop panels, the free-coins panel always returns to CoinsPanel,
                // whatever screen was showing before.
                GameObject earnFreeCoinsObj = ScreenManager.SetActive("Canvas", "EarnFreeCoinsPanel");
                earnFreeCoinsObj.GetComponent<Escape>().goBackPanel = "CoinsPanel";
                break;
            case "InAppPurchasesButton":
                // Same panel and back logic as StoreButton under a different id.
                string screenBeforePurchases = ScreenManager.Instance.CurrentScreen;
                GameObject InAppPurchasesObj = ScreenManager.SetActive("Canvas", "InAppPurchasePanel");
                InAppPurchasesObj.GetComponent<Escape>().goBackPanel = screenBeforePurchases;
                break;
            case "RateButton":
                // Both store links use the market: URL scheme and are handed to the operating
                // system through Application.OpenURL. The coroutine neither waits for nor checks
                // the result.
                Application.OpenURL("market://details?id=com.dralavex.real.duck.hunting.season");
                break;
            case "MoreButton":
                Application.OpenURL("market://search?q=dralavex");
                break;
            case "FacebookButton":
                // Calls through the integration's static Instance, which must already exist in the
                // scene when this runs.
                FacebookIntegration.Instance.OpenFacebook();
                break;
            case "VideoButton":
                // The reward is parsed from the Text on the clicked button's second child (index
                // 1), so that child must hold a plain integer such as 50. Any other text makes
                // int.Parse throw, which ends this coroutine with no ad shown.
                int reward = int.Parse(transit.transform.GetChild(1).GetComponent<Text>().text);
                // The first ad source is used when it reports ready. Otherwise the same reward
                // amount goes to the second source, whose readiness is not checked here.
                if (VideoAdsIntegration.Instance.IsReady)
                {
                    VideoAdsIntegration.Instance.ShowRewardedVideo(reward);
                }
                else
                {
                    VungleAdsIntegration.Instance.ShowVideoAd(reward);
                }
                   
                break;
            case "TwitterButton":
                break;
            case "LeaderboardButton":
                // Opens the leaderboard through its integration's static Instance, which must
                // exist in the scene.
                LeaderboardIntegration.Instance.ShowLeaderboard();
                break;
            // All six coin pack ids fall through to one purchase call that passes the id string.
            // The pack contents are therefore decided by how the purchase code handles each id,
            // not by this switch.
            case "coins_3000":
            case "coins_7500":
            case "coins_15000":
            case "coins_28000":
            case "coins_35000":
            case "coins_75000":
                InAppPurchase.Purchase(transit.id);
                break;
            case "EnergyBuyButton":
                string screenBeforeEnergyBuy = ScreenManager.Instance.CurrentScreen;
                // Reload is called on the panel's Energy component on every opening, before the
                // back target is set to the screen captured above.
                GameObject energyObj = ScreenManager.SetActive("Canvas", "EnergyConfirmPanel");
                energyObj.GetComponent<Energy>().Reload();
                energyObj.GetComponent<Escape>().goBackPanel = screenBeforeEnergyBuy;
                break;
            case "EnergyUpButton":
                // Up and down act on the Energy component of dependencies[0]. The confirm case
                // reads the same slot, so the amount chosen with these buttons is the one paid
                // for.
                Energy energyUp = transit.dependencies[0].GetComponent<Energy>();
                energyUp.Add();
                break;
            case "EnergyDownButton":
                // Subtract goes through the same Energy component as Add. Any lower bound on the
                // amount is up to that component, since no check is made here.
                Energy energyDown = transit.dependencies[0].GetComponent<Energy>();
                energyDown.Subtract();
                break;
            case "EnergyConfirmButton":
                Energy energy = transit.dependencies[0].GetComponent<Energy>();
                // The coin check and the deduction both use energy.GetCoins(), so the cost is
                // read twice. It must not change between the two calls.
                int currentcoins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                int energyCost = energy.GetCoins();
                // The comparison is >=, so an exact balance is enough. For example, 500 coins buy
                // a 500-coin amount and leave 0.
                if (currentcoins >= energyCost)
                {
                    // Energy counts from the stored energy, so its count is the new total, capped
                    // at 7. Example: 3 energy plus 1 bought stores 4, and the 1 is paid for.
                    int totalenergy = energy.GetEnergiesPurchased();
                    if (totalenergy > 7)
                    {
                        totalenergy = 7;
                    }
                    // The capped count overwrites the Energy key rather than being added to it.
                    PlayerPrefs.SetInt("Energy", totalenergy);

                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentcoins - energy.GetCoins());
                    // One Save covers both the energy write and the coin deduction, so they
                    // persist together.
                    PlayerPrefs.Save();
                    // Reload runs after the save, on the same Energy component the amounts were
                    // read from.
                    energy.Reload();
                }
                else
                {
                    // The popup is switched on directly with SetActive(true), not through
                    // ScreenManager.SetActive. The current panel stays as it is and no back target
                    // is set.
                    GameObject confirm = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    confirm.SetActive(true);
                }
                break;
            case "DuckNextButton":
                // WeaponIndex is the weapon chosen last, and 0 when never set. Index 0 leads to
                // the first weapon's buy panel while Weapon1Unlocked is 0, and to its select panel
                // once it is bought. Any other index goes straight to the second weapon's panel.
                int duckNextWeapon = PlayerPrefs.GetInt("WeaponIndex");
                if (duckNextWeapon == 0)
                {
                    // The duck model is hidden in both branches before the weapon panel is shown.
                    transit.DuckMesh.SetActive(false);
                    GameObject gameObject = ScreenManager.SetActive("Canvas", PlayerPrefs.GetInt("Weapon1Unlocked") == 0 ? "SelectWeapon1ConfirmPanel" : "SelectWeapon1Panel");
                    // Back from either weapon panel returns to the duck selection.
                    gameObject.GetComponent<Escape>().goBackPanel = "SelectDuckPanel";
                }
                else
                {
                    transit.DuckMesh.SetActive(false);
                    GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWeapon2Panel");
                    gameObject.GetComponent<Escape>().goBackPanel = "SelectDuckPanel";
                }
                break;
            case "LakeButton":
                // SceneName is written before the unlock check. Even a click that ends in the
                // not-enough-coins popup leaves WaveMode as the chosen mode for later panels that
                // read it.
                PlayerPrefs.SetString("SceneName", "WaveMode");
                int Map1Unlocked = PlayerPrefs.GetInt("Map1Unlocked");
                if (Map1Unlocked == 1)
                {
                    // Already unlocked: the duck selection opens and its 3D model is shown. This
                    // SetActive result is not used, so the duck panel's back target stays
                    // unchanged.
                    ScreenManager.SetActive("Canvas", "SelectDuckPanel");
                    transit.DuckMesh.SetActive(true);

                }
                else
                {
                    int currentCoins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                    // The lake costs 1500. For example, 1600 coins unlock it and leave 100. A
                    // successful unlock only shows a popup and does not open the duck panel, so
                    // another click is needed to go on.
                    if (currentCoins >= 1500)
                    {
                        PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins - 1500);
                        PlayerPrefs.SetInt("Map1Unlocked", 1);
                        // Coins and the unlock flag are written before this one Save, so both
                        // persist together.
                        PlayerPrefs.Save();

                        GameObject unlocked = ScreenManager.GetChild("Canvas", "LakeUnlockedPopup");
                        unlocked.SetActive(true);
                    }
                    else
                    {
                        GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                        gameObject.SetActive(true);
                        // Here the not-enough popup is also given SelectModePanel as its back
                        // target. Most other not-enough cases leave the popup's back target as it
                        // was.
                        gameObject.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                    }
                }
                break;
            case "JungleButton":
                // Same pattern as the lake, but for InfinityMode. When unlocked it skips the duck
                // panel and goes straight to a weapon panel chosen by WeaponIndex.
                PlayerPrefs.SetString("SceneName", "InfinityMode");
                int Map2Unlocked = PlayerPrefs.GetInt("Map2Unlocked");
                if (Map2Unlocked == 1)
                {
                    int jungleWeapon = PlayerPrefs.GetInt("WeaponIndex");
                    if (jungleWeapon == 0)
                    {
                        // As in DuckNextButton, the first weapon's buy panel is shown while
                        // Weapon1Unlocked is 0. Here, though, the back target is the mode
                        // selection, because this path never passes through the duck panel.
                        GameObject gameObject = ScreenManager.SetActive("Canvas", PlayerPrefs.GetInt("Weapon1Unlocked") == 0 ? "SelectWeapon1ConfirmPanel" : "SelectWeapon1Panel");
                        gameObject.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                    }
                    else
                    {
                        GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWeapon2Panel");
                        gameObject.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                    }

                }
                else
                {

                    int lastLevelUnlocked = PlayerPrefs.GetInt("LastLevelUnlocked");
                    // A level gate comes before the price. With LastLevelUnlocked at 3 or below,
                    // the locked popup shows whatever the balance. At 4 or more, 2500 coins are
                    // needed: for example, 3000 unlock the jungle and leave 500.
                    if (lastLevelUnlocked > 3)
                    {
                        int currentCoins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                        if (currentCoins >= 2500)
                        {
                            PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins - 2500);
                            PlayerPrefs.SetInt("Map2Unlocked", 1);
                            // As with the lake, the coin deduction and the unlock flag are saved
                            // together, and only a popup follows.
                            PlayerPrefs.Save();

                            GameObject jungleunlocked = ScreenManager.GetChild("Canvas", "JungleUnlockedPopup");
                            jungleunlocked.SetActive(true);
                        }
                        else
                        {
                            GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                            gameObject.SetActive(true);
                            gameObject.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                        }
                    }
                    else
                    {
                        // Shown for players below the level gate, with no coin check and no back
                        // target change.
                        GameObject jungleunlocked = ScreenManager.GetChild("Canvas", "JungleLockedPopup");
                        jungleunlocked.SetActive(true);
                    }

                }
                break;
            case "Weapon1ConfirmButton":
                int currentCoins1 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                // The first weapon costs 1500. For example, 2000 coins buy it, leave 500, and open
                // its select panel at once with the duck panel as back target.
                if (currentCoins1 >= 1500)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins1 - 1500);
                    // No Save follows these writes here, so they persist when PlayerPrefs is next
                    // saved.
                    PlayerPrefs.SetInt("Weapon1Unlocked", 1);

                    GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWeapon1Panel");
                    gameObject.GetComponent<Escape>().goBackPanel = "SelectDuckPanel";
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "Weapon1NextWeaponButton":
                // The second weapon uses the same level rule as the jungle: LastLevelUnlocked
                // above 3. Past that gate, Weapon2Unlocked picks the buy or select panel. Below
                // it, a locked panel is shown.
                int lastLevelUnlocked1 = PlayerPrefs.GetInt("LastLevelUnlocked");
                if (lastLevelUnlocked1 > 3)
                {
                    GameObject gameObject = ScreenManager.SetActive("Canvas", PlayerPrefs.GetInt("Weapon2Unlocked") == 0 ? "SelectWeapon2ConfirmPanel" : "SelectWeapon2Panel");

                    // The back target depends on the mode. Infinity mode reached the weapons from
                    // the mode selection, so back returns there. Wave mode came through the duck
                    // panel, so back returns to that panel.
                    if (PlayerPrefs.GetString("SceneName") == "InfinityMode")
                    {
                        gameObject.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                    }
                    else
                    {
                        gameObject.GetComponent<Escape>().goBackPanel = "SelectDuckPanel";
                    }
                }
                else
                {

                    GameObject gameObject1 = ScreenManager.SetActive("Canvas", "SelectWeapon2LockedPanel");
                    // Same mode rule for the locked panel's back target.
                    if (PlayerPrefs.GetString("SceneName") == "InfinityMode")
                    {
                        gameObject1.GetComponent<Escape>().goBackPanel = "SelectModePanel";
                    }
                    else
                    {
                        gameObject1.GetComponent<Escape>().goBackPanel = "SelectDuckPanel";
                    }
                }
                break;

            case "Weapon1NextButton":
                // Commits the first weapon: WeaponIndex 0, and a bag and bag capacity of 1000
                // each, replacing any bag size bought earlier.
                PlayerPrefs.SetInt("WeaponIndex", 0);
                PlayerPrefs.SetInt("BagCapacity", 1000);
                PlayerPrefs.SetInt("Bag", 1000);
                // Wave mode moves on to wave selection, and Reload is called on the panel's
                // WaveUnlocking after the back target is set. Any other SceneName starts the Move
                // on dependencies[0] instead of switching panels.
                if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                {
                    GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                    gameObject.GetComponent<Escape>().goBackPanel = "SelectWeapon1Panel";
                    gameObject.GetComponent<WaveUnlocking>().Reload();
                }
                else
                {
                    GameObject duckPanel = transit.dependencies[0];
                    Move move = duckPanel.GetComponent<Move>();
                    move.Activate();
                }
                
                break;
            case "Weapon1GripUpgradeButton":
                // Upgrades for the first weapon are refused while LastLevelUnlocked is below 2,
                // that is at 0 or 1. The refusal shows a popup whose back target is the current
                // screen. From 2 upward, each upgrade costs 500 coins.
                int lastLevel = PlayerPrefs.GetInt("LastLevelUnlocked");
                if (lastLevel < 2)
                {
                    string screenBeforeGrip = ScreenManager.Instance.CurrentScreen;
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "GunUpgradePopup");
                    gameObject.SetActive(true);
                    gameObject.GetComponent<Escape>().goBackPanel = screenBeforeGrip;
                }
                else
                {
                    int currentCoins2 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                    if (currentCoins2 >= 500)
                    {
                        // Coins are taken before UpgradeWeapon runs on the clicked button's own
                        // Upgrade component. That component decides what is upgraded, so grip and
                        // range differ only in the Upgrade set on each button.
                        PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins2 - 500);
                        Upgrade upgradeGun = control.GetComponent<Upgrade>();
                        upgradeGun.UpgradeWeapon();
                    }
                    else
                    {
                        GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                        gameObject.SetActive(true);
                    }
                }
                break;
            case "Weapon1RangeUpgradeButton":
                // Same level gate, popup and 500-coin price as the grip upgrade above.
                int lastLevel1 = PlayerPrefs.GetInt("LastLevelUnlocked");
                if (lastLevel1 < 2)
                {
                    string screenBeforeRange = ScreenManager.Instance.CurrentScreen;
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "GunUpgradePopup");
                    gameObject.SetActive(true);
                    gameObject.GetComponent<Escape>().goBackPanel = screenBeforeRange;
                }
                else
                {
                    int currentCoins2 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                    if (currentCoins2 >= 500)
                    {
                        // For example, 700 coins pay for this upgrade and leave 200, then the
                        // button's Upgrade component runs.
                        PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins2 - 500);
                        Upgrade upgradeGun = control.GetComponent<Upgrade>();
                        upgradeGun.UpgradeWeapon();
                    }
                    else
                    {
                        GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                        gameObject.SetActive(true);
                    }
                }
                break;
            case "Weapon2ConfirmButton":
                int currentCoins3 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                // The second weapon costs 2200. For example, 2500 coins buy it, leave 300, and
                // open its select panel with the duck panel as back target.
                if (currentCoins3 >= 2200)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins3 - 2200);
                    // Like the first weapon's purchase, this unlock is not followed by Save here.
                    PlayerPrefs.SetInt("Weapon2Unlocked", 1);

                    GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWeapon2Panel");
                    gameObject.GetComponent<Escape>().goBackPanel = "SelectDuckPanel";
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "Weapon2PreviousWeaponButton":
                // Going from weapon two back to weapon one picks the buy or select panel from
                // Weapon1Unlocked, as the other ways into weapon one do.
                GameObject weapon1Panel = ScreenManager.SetActive("Canvas", PlayerPrefs.GetInt("Weapon1Unlocked") == 0 ? "SelectWeapon1ConfirmPanel" : "SelectWeapon1Panel");
                weapon1Panel.GetComponent<Escape>().goBackPanel = "SelectDuckPanel";
                break;
            case "Weapon2NextButton":
                // Mirrors Weapon1NextButton with WeaponIndex 1. When wave selection opens, it
                // returns to SelectWeapon2Panel.
                PlayerPrefs.SetInt("WeaponIndex", 1);
                PlayerPrefs.SetInt("BagCapacity", 1000);
                PlayerPrefs.SetInt("Bag", 1000);
                if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                {
                    GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                    gameObject.GetComponent<Escape>().goBackPanel = "SelectWeapon2Panel";
                    gameObject.GetComponent<WaveUnlocking>().Reload();
                }
                else
                {
                    // In infinity mode this starts the same Move on dependencies[0] as the first
                    // weapon's next button.
                    GameObject duckPanel = transit.dependencies[0];
                    Move move = duckPanel.GetComponent<Move>();
                    move.Activate();
                }
                break;
            case "Weapon2MagazineUpgradeButton":
                // Second-weapon upgrades have no level gate, only the 500-coin price. The
                // magazine, grip, range and recoil cases differ only in their id and in the
                // Upgrade component on each button.
                int currentCoins4 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                if (currentCoins4 >= 500)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins4 - 500);
                    Upgrade upgradeGun = control.GetComponent<Upgrade>();
                    upgradeGun.UpgradeWeapon();
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "Weapon2GripUpgradeButton":
                // Same price and flow as the magazine upgrade. For example, 500 coins pay exactly
                // and leave 0.
                int currentCoins5 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                if (currentCoins5 >= 500)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins5 - 500);
                    Upgrade upgradeGun = control.GetComponent<Upgrade>();
                    upgradeGun.UpgradeWeapon();
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "Weapon2RangeUpgradeButton":
                // Same 500-coin flow. With 499 coins the not-enough popup shows and the Upgrade
                // component is not touched.
                int currentCoins6 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                if (currentCoins6 >= 500)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins6 - 500);
                    Upgrade upgradeGun = control.GetComponent<Upgrade>();
                    upgradeGun.UpgradeWeapon();
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "Weapon2RecoilUpgradeButton":
                // Same 500-coin flow as the other second-weapon upgrades.
                int currentCoins7 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                if (currentCoins7 >= 500)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins7 - 500);
                    Upgrade upgradeGun = control.GetComponent<Upgrade>();
                    upgradeGun.UpgradeWeapon();
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "BulletPlusButton":
                // The bullet panel returns to whatever screen was showing. In gameplay that
                // captured name is passed through unmapped, unlike GetCartridgesButton1, which
                // maps GamePlay to HudPanel.
                string screenBeforeBullets = ScreenManager.Instance.CurrentScreen;
                GameObject bulletObj = ScreenManager.SetActive("Canvas", "BulletPurchasePanel");
                bulletObj.GetComponent<Escape>().goBackPanel = screenBeforeBullets;
                break;
            case "BulletPurchasedUpButton":
                // Up and down change the pending amount on the Cartridge component of
                // dependencies[0]. Nothing is paid until the confirm case.
                Cartridge cartridgeUp = transit.dependencies[0].GetComponent<Cartridge>();
                cartridgeUp.Add();
                break;
            case "BulletPurchasedDownButton":
                Cartridge cartridgeDown = transit.dependencies[0].GetComponent<Cartridge>();
                cartridgeDown.Subtract();
                break;
            case "BulletPurchasedConfirmButton":
                Cartridge cartridge = transit.dependencies[0].GetComponent<Cartridge>();
                // The cost comes from the same Cartridge component the up and down buttons
                // changed.
                int bulletcost = cartridge.GetCoins();
                int currentcoins1 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                if(currentcoins1 >= bulletcost)
                {
                    // The balance check runs before this zero check. An empty selection is
                    // therefore treated as affordable and then ends the coroutine with yield
                    // break, with no popup and no writes.
                    if(bulletcost == 0)
                    {
                        yield break;
                    }
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentcoins1 - bulletcost);
                    // Purchased bullets are added to the stored stock. For example, 10 in stock
                    // plus 20 bought makes 30. Reset on the Cartridge runs only after its count
                    // has been read here.
                    PlayerPrefs.SetInt("BulletStock", PlayerPrefs.GetInt("BulletStock") + cartridge.GetBulletsPurchased());
                    cartridge.Reset();
                    // Found by exact child name under Canvas, so the scene object must keep this
                    // spelling.
                    GameObject purchasedMessage = ScreenManager.GetChild("Canvas", "CartrigdesPurchasedPopup");
                    purchasedMessage.SetActive(true);
                }
                else
                {
                    string screenBeforeConfirm = ScreenManager.Instance.CurrentScreen;
                    GameObject purchasedMessage = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    purchasedMessage.SetActive(true);
                    // GetComponentInParent checks the popup itself first and then its ancestors.
                    // The back target is set on the nearest Escape at or above the popup, with the
                    // screen captured before the popup opened.
                    purchasedMessage.GetComponentInParent<Escape>().goBackPanel = screenBeforeConfirm;
                }
                break;
            case "BagPurchaseNext":
                // Moves on to wave selection without buying, with BagPurchasePanel as back target.
                GameObject gameObject2 = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                gameObject2.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                break;
            case "Bag1BuyButton":
                // Bag1 to Bag5 share one flow and differ only in price and size: 100 coins for 7,
                // 200 for 15, 300 for 20, 400 for 50 and 500 for 100. BagCapacity and Bag are both
                // set to the size, so the bag starts full.
                int currentCoins8 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                if (currentCoins8 >= 100)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins8 - 100);
                    PlayerPrefs.SetInt("BagCapacity", 7);
                    PlayerPrefs.SetInt("Bag", 7);
                    // The next step depends on the active scene. In the MainMenu scene the choice
                    // continues the setup flow. In any other scene the flow branches on where the
                    // bag screen was opened from.
                    if (SceneManager.GetActiveScene().name == "MainMenu")
                    {
                        // Wave mode continues to wave selection. Other modes start the hunt only
                        // if Energy is above 0.
                        if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                        {
                            GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                            gameObject.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                        }
                        else
                        {
                            int currentEnergy = PlayerPrefs.GetInt("Energy");
                            if (currentEnergy > 0)
                            {
                                // The button is disabled before the Move on dependencies[1]
                                // starts, and this case never re-enables it, so further clicks are
                                // ignored.
                                control.GetComponent<Button>().interactable = false;
                                GameObject duckPanel = transit.dependencies[1];
                                Move move = duckPanel.GetComponent<Move>();
                                move.Activate();
                                // Energy is read again for the decrement; it holds the same value
                                // as currentEnergy here. For example, 3 becomes 2. No Save follows
                                // in this case.
                                PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);
                            }
                            else
                            {
                                // With no energy left only this popup shows, and the Move is not
                                // started.
                                GameObject buyEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                                buyEnergy.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        // Outside the main menu, the back target of dependencies[0]'s Escape tells
                        // where the bag screen came from. HudPanel is what GetCartridgesButton and
                        // InactiveButtonGamePlay store when the captured screen was GamePlay.
                        string bagBackPanel = transit.dependencies[0].GetComponent<Escape>().goBackPanel;
                        if (bagBackPanel == "HudPanel")
                        {
                            ScreenManager.SetActive("Canvas", "HudPanel");
                            // Writes GamePlay into CurrentScreen. This is the same name the
                            // cartridge buttons later map back to HudPanel.
                            ScreenManager.Instance.CurrentScreen = "GamePlay";
                            // The player's GunManager is looked up again on every line. Each
                            // lookup finds the same current gun, so the new capacity and bag both
                            // land on it.
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                            // Only an empty gun, with ammo at 0 or below, is reloaded. Gun index 0
                            // always uses Reload. Any other gun uses BeginReload when its
                            // multipleReload flag is set, and Reload otherwise.
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                            {
                                if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                                }
                                else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                                }
                                else
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                                }
                            }
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                            // ScreenManager.GamePlay is called last, after the gun has its new bag
                            // values.
                            ScreenManager.GamePlay();
                        }
                        else
                        {
                            // Any other back target continues to wave or infinity selection
                            // according to SceneName, and that panel returns to BagPanel.
                            GameObject gameObject = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                            gameObject.GetComponent<Escape>().goBackPanel = "BagPanel";
                        }
                    }
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "Bag2BuyButton":
                int currentCoins9 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                // 200 coins for a bag of 15. For example, 250 coins leave 50. The rest of the flow
                // matches Bag1BuyButton.
                if (currentCoins9 >= 200)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins9 - 200);
                    // This Save covers the coin deduction. The bag size writes that follow persist
                    // when PlayerPrefs is next saved.
                    PlayerPrefs.Save();
                    PlayerPrefs.SetInt("BagCapacity", 15);
                    PlayerPrefs.SetInt("Bag", 15);
                    if (SceneManager.GetActiveScene().name == "MainMenu")
                    {
                        if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                        {
                            GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                            gameObject.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                        }
                        else
                        {
                            int currentEnergy = PlayerPrefs.GetInt("Energy");
                            if (currentEnergy > 0)
                            {
                                control.GetComponent<Button>().interactable = false;
                                GameObject duckPanel = transit.dependencies[1];
                                Move move = duckPanel.GetComponent<Move>();
                                move.Activate();
                                // The energy spent to start the hunt is written but not saved in
                                // this case.
                                PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);
                            }
                            else
                            {
                                GameObject buyEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                                buyEnergy.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        // Same back-target test as in Bag1BuyButton: HudPanel means a return
                        // straight to gameplay.
                        string bagBackPanel = transit.dependencies[0].GetComponent<Escape>().goBackPanel;
                        if (bagBackPanel == "HudPanel")
                        {
                            ScreenManager.SetActive("Canvas", "HudPanel");
                            ScreenManager.Instance.CurrentScreen = "GamePlay";
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                            {
                                if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                                }
                                else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                                }
                                else
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                                }
                            }
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                            ScreenManager.GamePlay();
                        }
                        else
                        {
                            // Wave or infinity selection opens by SceneName, returning to
                            // BagPanel.
                            GameObject gameObject = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                            gameObject.GetComponent<Escape>().goBackPanel = "BagPanel";
                        }
                    }
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "Bag3BuyButton":
                int currentCoins10 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                // 300 coins for a bag of 20. For example, 300 coins exactly leave 0. The flow
                // after payment matches Bag1BuyButton.
                if (currentCoins10 >= 300)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins10 - 300);
                    // As in Bag2BuyButton, only the coin deduction is covered by this Save.
                    PlayerPrefs.Save();
                    PlayerPrefs.SetInt("BagCapacity", 20);
                    PlayerPrefs.SetInt("Bag", 20);
                    if (SceneManager.GetActiveScene().name == "MainMenu")
                    {
                        if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                        {
                            GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                            gameObject.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                        }
                        else
                        {
                            int currentEnergy = PlayerPrefs.GetInt("Energy");
                            if (currentEnergy > 0)
                            {
                                control.GetComponent<Button>().interactable = false;
                                GameObject duckPanel = transit.dependencies[1];
                                Move move = duckPanel.GetComponent<Move>();
                                move.Activate();
                                // Starting the hunt here also costs one stored energy point.
                                PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);
                            }
                            else
                            {
                                GameObject buyEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                                buyEnergy.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        string bagBackPanel = transit.dependencies[0].GetComponent<Escape>().goBackPanel;
                        if (bagBackPanel == "HudPanel")
                        {
                            ScreenManager.SetActive("Canvas", "HudPanel");
                            ScreenManager.Instance.CurrentScreen = "GamePlay";
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                            {
                                if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                                }
                                else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                                }
                                else
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                                }
                            }
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                            ScreenManager.GamePlay();
                        }
                        else
                        {
                            GameObject gameObject = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                            gameObject.GetComponent<Escape>().goBackPanel = "BagPanel";
                        }
                    }
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "Bag4BuyButton":
                int currentCoins11 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                // 400 coins for a bag of 50. For example, 1000 coins leave 600. The flow after
                // payment matches Bag1BuyButton.
                if (currentCoins11 >= 400)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins11 - 400);
                    PlayerPrefs.Save();
                    PlayerPrefs.SetInt("BagCapacity", 50);
                    PlayerPrefs.SetInt("Bag", 50);
                    if (SceneManager.GetActiveScene().name == "MainMenu")
                    {
                        if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                        {
                            GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                            gameObject.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                        }
                        else
                        {
                            int currentEnergy = PlayerPrefs.GetInt("Energy");
                            if (currentEnergy > 0)
                            {
                                control.GetComponent<Button>().interactable = false;
                                GameObject duckPanel = transit.dependencies[1];
                                Move move = duckPanel.GetComponent<Move>();
                                // Index 1 of dependencies holds the object whose Move starts the
                                // hunt, the same slot the other bag-buy cases use.
                                move.Activate();
                                PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);
                            }
                            else
                            {
                                GameObject buyEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                                buyEnergy.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        string bagBackPanel = transit.dependencies[0].GetComponent<Escape>().goBackPanel;
                        if (bagBackPanel == "HudPanel")
                        {
                            ScreenManager.SetActive("Canvas", "HudPanel");
                            ScreenManager.Instance.CurrentScreen = "GamePlay";
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                            {
                                if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                                }
                                else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                                }
                                else
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                                }
                            }
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                            ScreenManager.GamePlay();
                        }
                        else
                        {
                            GameObject gameObject = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                            gameObject.GetComponent<Escape>().goBackPanel = "BagPanel";
                        }
                    }
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "Bag5BuyButton":
                int currentCoins12 = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                // 500 coins for a bag of 100, the largest size here. For example, 499 coins show
                // the not-enough popup and change nothing.
                if (currentCoins12 >= 500)
                {
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", currentCoins12 - 500);
                    PlayerPrefs.Save();
                    PlayerPrefs.SetInt("BagCapacity", 100);
                    PlayerPrefs.SetInt("Bag", 100);
                    if (SceneManager.GetActiveScene().name == "MainMenu")
                    {
                        if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                        {
                            GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                            gameObject.GetComponent<Escape>().goBackPanel = "BagPurchasePanel";
                        }
                        else
                        {
                            int currentEnergy = PlayerPrefs.GetInt("Energy");
                            if (currentEnergy > 0)
                            {
                                control.GetComponent<Button>().interactable = false;
                                GameObject duckPanel = transit.dependencies[1];
                                Move move = duckPanel.GetComponent<Move>();
                                // Same energy-gated hunt start as the smaller bags.
                                move.Activate();
                                PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);
                            }
                            else
                            {
                                GameObject buyEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                                buyEnergy.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        string bagBackPanel = transit.dependencies[0].GetComponent<Escape>().goBackPanel;
                        if (bagBackPanel == "HudPanel")
                        {
                            ScreenManager.SetActive("Canvas", "HudPanel");
                            ScreenManager.Instance.CurrentScreen = "GamePlay";
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                            {
                                if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                                }
                                else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                                }
                                else
                                {
                                    GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                                }
                            }
                            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                            ScreenManager.GamePlay();
                        }
                        else
                        {
                            GameObject gameObject = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                            gameObject.GetComponent<Escape>().goBackPanel = "BagPanel";
                        }
                    }
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "BagUpgradeButton":
                int bagCoins = PlayerPrefs.GetInt("TOTAL_COIN_KEY");
                // Only compares the balance with BagManager's required coins and deducts nothing
                // itself. Any payment is left to Upgrade on that same component.
                if (bagCoins >= transit.dependencies[0].GetComponent<BagManager>().GetRequiredCoins())
                {
                    transit.dependencies[0].GetComponent<BagManager>().Upgrade();
                }
                else
                {
                    GameObject gameObject = ScreenManager.GetChild("Canvas", "NotEnoughCoinsPopup");
                    gameObject.SetActive(true);
                }
                break;
            case "NextBagButton":
                // Next and previous both step through the bags of the ShopBag on dependencies[0],
                // so both buttons need that same object in slot 0.
                transit.dependencies[0].GetComponent<ShopBag>().ShowNext();
                break;
            case "PreviousBagButton":
                transit.dependencies[0].GetComponent<ShopBag>().ShowPrevious();
                break;
            case "Bag1UpButton":
                // The cartridge is added through the BagManager on dependencies[0], which handles
                // any limit.
                transit.dependencies[0].GetComponent<BagManager>().AddCartridge();
                break;
            case "BagNextButton":

                // Continues from the bag screen without buying. It uses the same scene and mode
                // branching as the bag-buy cases, except that wave selection here returns to
                // BagConfirmPanel.
                if (SceneManager.GetActiveScene().name == "MainMenu")
                {
                    if (PlayerPrefs.GetString("SceneName") == "WaveMode")
                    {
                        GameObject gameObject = ScreenManager.SetActive("Canvas", "SelectWavePanel");
                        gameObject.GetComponent<Escape>().goBackPanel = "BagConfirmPanel";
                    }
                    else
                    {
                        // As in the bag-buy cases, starting the hunt in a non-wave mode needs
                        // Energy above 0 and spends one point.
                        int currentEnergy = PlayerPrefs.GetInt("Energy");
                        if (currentEnergy > 0)
                        {
                            control.GetComponent<Button>().interactable = false;
                            GameObject duckPanel = transit.dependencies[1];
                            Move move = duckPanel.GetComponent<Move>();
                            move.Activate();
                            PlayerPrefs.SetInt("Energy", PlayerPrefs.GetInt("Energy") - 1);
                        }
                        else
                        {
                            GameObject buyEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                            buyEnergy.SetActive(true);
                        }
                    }
                }
                else
                {
                    // Outside the main menu the same HudPanel test decides between returning to
                    // gameplay and going on to level selection.
                    string bagBackPanel = transit.dependencies[0].GetComponent<Escape>().goBackPanel;
                    if (bagBackPanel == "HudPanel")
                    {
                        ScreenManager.SetActive("Canvas", "HudPanel");
                        ScreenManager.Instance.CurrentScreen = "GamePlay";
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");
                        // Cleared before the reload, which marks a bag that is still empty again.
                        GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;
                        if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
                        {
                            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().gunIndex == 0)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                            else if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.multipleReload)
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.BeginReload();
                            }
                            else
                            {
                                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
                            }
                        }
                        // Gameplay resumes only after the gun has been refilled and reloaded.
                        ScreenManager.GamePlay();
                    }
                    else
                    {
                        // SceneName picks wave or infinity selection, and either returns to
                        // BagPanel.
                        GameObject gameObject = ScreenManager.SetActive("Canvas", PlayerPrefs.GetString("SceneName") == "WaveMode" ? "SelectWavePanel" : "SelectInfinityPanel");
                        gameObject.GetComponent<Escape>().goBackPanel = "BagPanel";
                    }
                }
                break;
            case "HuntButton":
                // Outside infinity mode, the locked-wave message under SelectWavePanel is hidden
                // before the hunt starts. The hunt is the Move on dependencies[0], with no bag or
                // energy check.
                if (PlayerPrefs.GetString("SceneName") != "InfinityMode")
                {
                    GameObject locked = ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage");
                    locked.SetActive(false);
                }
                GameObject duckPanel1 = transit.dependencies[0];
                Move move1 = duckPanel1.GetComponent<Move>();
                move1.Activate();
                break;
            case "GamePlayHuntButton":
                if (PlayerPrefs.GetString("SceneName") != "InfinityMode")
                {
                    GameObject locked = ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage");
                    locked.SetActive(false);
                }
                // Unlike HuntButton, this refuses to start with an empty bag. A stored Bag of 0 or
                // below shows the popup asking for cartridges instead of starting the Move.
                int currentBullets = PlayerPrefs.GetInt("Bag");
                if (currentBullets <= 0)
                {
                    GameObject purchasedMessage = ScreenManager.GetChild("Canvas", "PutCartridgesPopup");
                    purchasedMessage.SetActive(true);
                }
                else
                {
                    GameObject duckPanel = transit.dependencies[0];
                    Move move = duckPanel.GetComponent<Move>();
                    move.Activate();
                }
                break;
            // Menu wave buttons store a zero-based WaveIndex, one less than the number in the id:
            // Wave 1 stores 0 and Wave 12 stores 11. Wave 1 has no lock check. The others stop at
            // the lock check when locked.
            case "Wave 1":
                PlayerPrefs.SetInt("WaveIndex", 0);
                // The WaveUnlocking on dependencies[0] disables the wave list's animators before
                // this button's Image is tinted yellow.
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 2":
                // A locked wave activates the message through its Deactivator and ends the
                // coroutine with yield break, so WaveIndex keeps its previous value.
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                // Past the lock check, Wave 2 stores index 1.
                PlayerPrefs.SetInt("WaveIndex", 1);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 3":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 2);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 4":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 3);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 5":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 4);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 6":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 5);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 7":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 6);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 8":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 7);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 9":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 8);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 10":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 9);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 11":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 10);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "Wave 12":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 11);
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            // In-game wave buttons store the same zero-based WaveIndex as the menu buttons and
            // then start that wave on the Player at once. For example, id 5 stores 4 and calls
            // StartWave5. The index is always stored before the start call.
            case "1":
                PlayerPrefs.SetInt("WaveIndex", 0);
                // Wave 1 has no lock check here either, so it always starts.
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave1();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "2":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 1);
                // Each wave calls its own Player method rather than one method taking the index,
                // so adding a wave needs both a new case and a matching Player method.
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave2();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "3":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 2);
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave3();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "4":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 3);
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave4();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "5":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 4);
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave5();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "6":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 5);
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave6();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "7":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 6);
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave7();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "8":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 7);
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave8();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "9":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 8);
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave9();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "10":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 9);
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave10();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "11":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 10);
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave11();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            case "12":
                if (transit.locked)
                {
                    ScreenManager.GetChild("SelectWavePanel", "LockedWaveMessage").GetComponent<Deactivator>().Activate();
                    yield break;
                }
                PlayerPrefs.SetInt("WaveIndex", 11);
                GameObject.FindWithTag("Player").GetComponent<Player>().StartWave12();
                transit.dependencies[0].GetComponent<WaveUnlocking>().DisableAllAnimators();
                transit.GetComponent<Image>().color = Color.yellow;
                break;
            // Infinity stage buttons store a one-based StateIndex equal to the number in the id:
            // State 1 stores 1 and State 26 stores 26. There is no lock check. After the list's
            // animators are disabled, the Animator on this button's child named Name is enabled.
            case "State 1":
                PlayerPrefs.SetInt("StateIndex", 1);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                // Transform.Find with a plain name looks only at direct children, so the Animator
                // must sit on a direct child named Name.
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 2":
                PlayerPrefs.SetInt("StateIndex", 2);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 3":
                PlayerPrefs.SetInt("StateIndex", 3);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 4":
                PlayerPrefs.SetInt("StateIndex", 4);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 5":
                PlayerPrefs.SetInt("StateIndex", 5);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 6":
                PlayerPrefs.SetInt("StateIndex", 6);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 7":
                PlayerPrefs.SetInt("StateIndex", 7);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 8":
                PlayerPrefs.SetInt("StateIndex", 8);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 9":
                PlayerPrefs.SetInt("StateIndex", 9);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 10":
                PlayerPrefs.SetInt("StateIndex", 10);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 11":
                PlayerPrefs.SetInt("StateIndex", 11);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 12":
                PlayerPrefs.SetInt("StateIndex", 12);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 13":
                PlayerPrefs.SetInt("StateIndex", 13);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 14":
                PlayerPrefs.SetInt("StateIndex", 14);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 15":
                PlayerPrefs.SetInt("StateIndex", 15);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 16":
                PlayerPrefs.SetInt("StateIndex", 16);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 17":
                PlayerPrefs.SetInt("StateIndex", 17);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 18":
                PlayerPrefs.SetInt("StateIndex", 18);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 19":
                PlayerPrefs.SetInt("StateIndex", 19);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 20":
                PlayerPrefs.SetInt("StateIndex", 20);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 21":
                PlayerPrefs.SetInt("StateIndex", 21);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 22":
                PlayerPrefs.SetInt("StateIndex", 22);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 23":
                PlayerPrefs.SetInt("StateIndex", 23);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 24":
                PlayerPrefs.SetInt("StateIndex", 24);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 25":
                PlayerPrefs.SetInt("StateIndex", 25);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            case "State 26":
                PlayerPrefs.SetInt("StateIndex", 26);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                break;
            // In-game stage buttons store the same one-based StateIndex as the menu buttons.
            // ResetInfinity then clears the current ducks and groups before the Player starts
            // infinity mode again. For example, GState 3 stores 3.
            case "GState 1":
                PlayerPrefs.SetInt("StateIndex", 1);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                // ResetInfinity has to come before StartInfinity so that the reset of the duck
                // manager happens before the new run begins.
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 2":
                PlayerPrefs.SetInt("StateIndex", 2);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 3":
                PlayerPrefs.SetInt("StateIndex", 3);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 4":
                PlayerPrefs.SetInt("StateIndex", 4);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 5":
                PlayerPrefs.SetInt("StateIndex", 5);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 6":
                PlayerPrefs.SetInt("StateIndex", 6);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 7":
                PlayerPrefs.SetInt("StateIndex", 7);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 8":
                PlayerPrefs.SetInt("StateIndex", 8);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 9":
                PlayerPrefs.SetInt("StateIndex", 9);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 10":
                PlayerPrefs.SetInt("StateIndex", 10);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 11":
                PlayerPrefs.SetInt("StateIndex", 11);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 12":
                PlayerPrefs.SetInt("StateIndex", 12);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 13":
                PlayerPrefs.SetInt("StateIndex", 13);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 14":
                PlayerPrefs.SetInt("StateIndex", 14);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 15":
                PlayerPrefs.SetInt("StateIndex", 15);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 16":
                PlayerPrefs.SetInt("StateIndex", 16);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 17":
                PlayerPrefs.SetInt("StateIndex", 17);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 18":
                PlayerPrefs.SetInt("StateIndex", 18);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 19":
                PlayerPrefs.SetInt("StateIndex", 19);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 20":
                PlayerPrefs.SetInt("StateIndex", 20);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 21":
                PlayerPrefs.SetInt("StateIndex", 21);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 22":
                PlayerPrefs.SetInt("StateIndex", 22);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 23":
                PlayerPrefs.SetInt("StateIndex", 23);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 24":
                PlayerPrefs.SetInt("StateIndex", 24);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 25":
                PlayerPrefs.SetInt("StateIndex", 25);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "GState 26":
                PlayerPrefs.SetInt("StateIndex", 26);
                transit.dependencies[0].GetComponent<InfinityUnlocking>().DisableAllAnimators();
                control.transform.Find("Name").GetComponent<Animator>().enabled = true;
                ResetInfinity();
                GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
                break;
            case "ResumeButton":
                // Resume undoes each step of PauseButton: music source on, HUD shown, gameplay
                // state, and the crosshair shown again.
                BackGroundMusic.enabled = true;
                ScreenManager.SetActive("Canvas", "HudPanel");
                ScreenManager.GamePlay();
                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.showCrosshair = true;
                GameObject[] ducks2 = GameObject.FindGameObjectsWithTag("Duck");
                // Each active Duck-tagged object has its Rigidbody made non-kinematic again, so
                // physics moves the ducks once more. Every duck must have a Rigidbody.
                if (ducks2.Length > 0)
                {
                    for (int i = 0; i < ducks2.Length; i++)
                    {
                        if (ducks2[i].activeSelf)
                        {
                            ducks2[i].GetComponent<Rigidbody>().isKinematic = false;
                        }
                    }
                }
                break;
            case "RestartButton":
                // Restart needs at least 1 energy, but this case does not spend any.
                int restartEnergy = PlayerPrefs.GetInt("Energy");
                if (restartEnergy > 0)
                {
                    // The round's current coins and score are added to the totals before the
                    // reload. For example, a total of 1200 coins plus 150 from this round stores
                    // 1350.
                    PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
                    PlayerPrefs.SetInt("TOTAL_SCORE_KEY", PlayerPrefs.GetInt("TOTAL_SCORE_KEY") + PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));
                    ScreenManager.Menu();
                    GameObject loadingScreen = ScreenManager.SetActive("Canvas", "LoadingPanel");
                    // The active scene's own name is passed, so the loading panel reloads the
                    // scene being played. sceneName is set before Release is called.
                    loadingScreen.GetComponent<Loading>().sceneName = SceneManager.GetActiveScene().name;
                    loadingScreen.GetComponent<Loading>().Release();
                }
                else
                {
                    GameObject buyEnergy = ScreenManager.GetChild("Canvas", "NoMoreEnergyPopup");
                    buyEnergy.SetActive(true);
                }
                break;
            case "MenuButton":
                // Banks the current coins and score into the totals exactly as restart does, but
                // with no energy check, then loads the MainMenu scene.
                PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
                PlayerPrefs.SetInt("TOTAL_SCORE_KEY", PlayerPrefs.GetInt("TOTAL_SCORE_KEY") + PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));
                ScreenManager.Menu();
                GameObject loadingScreen1 = ScreenManager.SetActive("Canvas", "LoadingPanel");
                loadingScreen1.GetComponent<Loading>().sceneName = "MainMenu";
                loadingScreen1.GetComponent<Loading>().Release();
                break;
            case "PauseButton":

                 // Pause silences the music by disabling its source rather than changing the
                 // volume.
                 BackGroundMusic.enabled = false; 
                ScreenManager.SetActive("Canvas", "PausedPanel");
                ScreenManager.Menu();
                // The crosshair flag is cleared on the player's current gun, the same one Resume
                // sets back to true.
                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.showCrosshair = false;
               
                GameObject[] ducks = GameObject.FindGameObjectsWithTag("Duck");
                if (ducks.Length > 0)
                {
                    for (int i = 0; i < ducks.Length; i++)
                    {
                        if (ducks[i].activeSelf)
                        {
                            // A kinematic Rigidbody no longer responds to forces or gravity, so
                            // the active ducks hold still while paused.
                            ducks[i].GetComponent<Rigidbody>().isKinematic = true;
                        }
                    }
                }
                break;
            case "FireButton":
                // The lookup needs a direct child named Guns under the Player-tagged object,
                // because Transform.Find with a plain name searches only direct children.
                Gun gun = GameObject.FindWithTag("Player").transform.Find("Guns").GetComponent<GunManager>().CurrentGun;
                gun.Fire();
                break;
            case "WhistleButton":
                GameObject group = GameObject.FindWithTag("Group");
                // Whistle is sent to the DuckGroup on the first active object tagged Group.
                group.GetComponent<DuckGroup>().Whistle();
                // The sound plays on the button's own AudioSource, not on the manager's shared
                // one, so it does not cut off a click sound.
                control.GetComponent<AudioSource>().Play();
                // The button stays disabled after the whistle, and this case never re-enables it.
                control.GetComponent<Button>().interactable = false;
                break;
            case "GetCartridgesButton":
                string screenBeforeBag = ScreenManager.Instance.CurrentScreen;
                GameObject goGetCartridgesMessage = ScreenManager.SetActive("Canvas", "BagPurchasePanel");
                // CurrentScreen GamePlay has no panel of that name, so it is mapped to HudPanel as
                // the back target. This is the value the bag cases test to return straight to
                // gameplay.
                goGetCartridgesMessage.GetComponent<Escape>().goBackPanel = screenBeforeBag == "GamePlay" ? "HudPanel" : screenBeforeBag;
                // The bag purchase panel's Escape component is then disabled for as long as this
                // panel is open from here.
                goGetCartridgesMessage.GetComponent<Escape>().enabled = false;
                break;
            case "GetCartridgesButton1":
                string screenBeforeCartridges = ScreenManager.Instance.CurrentScreen;
                GameObject goGetCartridgesMessage1 = ScreenManager.SetActive("Canvas", "BulletPurchasePanel");
                // Same GamePlay-to-HudPanel mapping for the bullet panel, whose Escape stays
                // enabled.
                goGetCartridgesMessage1.GetComponent<Escape>().goBackPanel = screenBeforeCartridges == "GamePlay" ? "HudPanel" : screenBeforeCartridges;
                break;
            case "GetEnergyButton":
                string screenBeforeGetEnergy = ScreenManager.Instance.CurrentScreen;
                GameObject goGetEnergyMessage = ScreenManager.SetActive("Canvas", "EnergyConfirmPanel");
                // The energy panel returns to the captured screen name without the GamePlay
                // mapping.
                goGetEnergyMessage.GetComponent<Escape>().goBackPanel = screenBeforeGetEnergy;
                break;
            case "GetCoinsButton":
                string screenBeforeGetCoins = ScreenManager.Instance.CurrentScreen;
                GameObject goGetCoinsMessage = ScreenManager.SetActive("Canvas", "CoinsPanel");
                // Same capture without mapping for the coins panel.
                goGetCoinsMessage.GetComponent<Escape>().goBackPanel = screenBeforeGetCoins;
                break;
            case "InactiveButton":
                // Only hides dependencies[0] and switches no panel.
                transit.dependencies[0].SetActive(false);
                break;
            case "InactiveButtonGamePlay":
                // Hides dependencies[0] first, then opens the bag purchase panel with the same
                // mapping and disabled Escape as GetCartridgesButton.
                transit.dependencies[0].SetActive(false);
                string screenBeforeBagPurchase = ScreenManager.Instance.CurrentScreen;
                GameObject goGetCartridgesMessage3 = ScreenManager.SetActive("Canvas", "BagPurchasePanel");
                goGetCartridgesMessage3.GetComponent<Escape>().goBackPanel = screenBeforeBagPurchase == "GamePlay" ? "HudPanel" : screenBeforeBagPurchase;
                goGetCartridgesMessage3.GetComponent<Escape>().enabled = false;
                break;
            case "InactiveButton1":
                transit.dependencies[0].SetActive(false);
                string screenBeforeBagConfirm = ScreenManager.Instance.CurrentScreen;
                GameObject goGetCartridgesMessage4 = ScreenManager.SetActive("Canvas", "BagConfirmPanel");
                // Calls SetActive(true) directly on the panel already returned by
                // ScreenManager.SetActive, then sets its back target with the GamePlay mapping.
                goGetCartridgesMessage4.SetActive(true);
                goGetCartridgesMessage4.GetComponent<Escape>().goBackPanel = screenBeforeBagConfirm == "GamePlay" ? "HudPanel" : screenBeforeBagConfirm;
                break;
            case "ProceedButton":
                // The Deactivator is enabled before Activate is called and is left enabled
                // afterwards.
                transit.dependencies[0].GetComponent<Deactivator>().enabled = true;
                transit.dependencies[0].GetComponent<Deactivator>().Activate();
                break;
            case "NextDuckButton":
                // Next and previous both go through the LevelInfo on dependencies[0], so both
                // buttons need that object in slot 0.
                transit.dependencies[0].GetComponent<LevelInfo>().NextLevel();
                break;
            case "PreviousDuckButton":
                transit.dependencies[0].GetComponent<LevelInfo>().PreviousLevel();
                break;
        }
    }


    /// <summary>
    /// Clears infinity mode between stages. DuckManager.Reset runs first, then each object tagged
    /// Group and each tagged Duck is destroyed. The tag and name searches see only active objects,
    /// so inactive ones are left alone. Destroy takes effect at the end of the frame, so these
    /// objects still exist for the rest of this frame, including the StartInfinity call that
    /// follows in the GState cases.
    /// </summary>
    public void ResetInfinity()
    {

        // Found by the exact object name DuckManager, so renaming that object in the scene makes
        // this lookup return null.
        GameObject.Find("DuckManager").GetComponent<DuckManager>().Reset();
        GameObject[] groups = GameObject.FindGameObjectsWithTag("Group");
        if (groups.Length > 0)
        {
            for (int i = 0; i < groups.Length; i++)
            {
                // Destroy removes the whole GameObject, including any children, at the end of the
                // frame.
                Destroy(groups[i]);
            }
        }
        // Ducks are gathered after the groups were only queued for destruction, so ducks parented
        // under a group are found here too.
        GameObject[] ducks = GameObject.FindGameObjectsWithTag("Duck");
        if (ducks.Length > 0)
        {
            for (int i = 0; i < ducks.Length; i++)
            {
                Destroy(ducks[i]);
            }
        }
    }

    private void Loading()
    {
        // Shows the loading panel and hands it the scene named by SceneName, which LakeButton and
        // JungleButton set to WaveMode or InfinityMode. sceneName is set before Release is called.
        GameObject loadingScreen = ScreenManager.SetActive("Canvas", "LoadingPanel");
        loadingScreen.GetComponent<Loading>().sceneName = PlayerPrefs.GetString("SceneName");
        loadingScreen.GetComponent<Loading>().Release();
    }

    private void QuickLoading()
    {
        // Switches to the HUD and gameplay state without loading any scene.
        ScreenManager.SetActive("Canvas", "HudPanel");
        ScreenManager.GamePlay();
    }

    private void EnableHuntInteractivity()
    {
        // Found by exact name under Canvas. Transform.Find with a plain name then looks only at
        // the popup's direct children for HuntButton.
        GameObject buyCartridgesMessage = ScreenManager.GetChild("Canvas", "BuyCartridgesPopup");
        Transform huntButton = buyCartridgesMessage.transform.Find("HuntButton");
        Button button = huntButton.GetComponent<Button>();
        button.interactable = true;
    }

}
