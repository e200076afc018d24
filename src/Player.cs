/*
 * Runs one round of a duck shooting game, either a numbered wave chosen by WaveIndex (0 to 11) or
 * an endless state run chosen by StateIndex. Start resets the shared Variable counters and the
 * per-run PlayerPrefs keys, then a StartWave method or StartInfinity sets the kill target, time
 * limit, active wave objects and spawn point. Update counts down, refreshes the HUD, plays gun
 * recoil, and ends the round on an empty bag, a timeout or a reached target. Completion handlers
 * run through Invoke after a delay. They fold run coins and score into the totals, unlock the next
 * level and start it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

//========
//We got an simple gui with bullet count and duck count.
//We got some simple functions to track the game progress.
//========

public class Player : MonoBehaviour
{
    public GunManager gunManager;
    public Text bulletText;
    public Text timeText;
    public Text coinText;
    public Text scoreText;
    public Text duckText;

    public GameObject seasonCompletedMessage;
    public GameObject seasonFailedMessage;
    public GameObject allSeasonsCompletedMessage;
    public GameObject stateCompletedMessage;

    public Button pausedButton;
    public Button FireButton;

    /// <summary>
    /// Wave groups used by the StartWave methods at indices 0 to 5. The first six waves enable one
    /// group each, and the last six enable three at a time.
    /// </summary>
    public GameObject[] waves;
    /// <summary>
    /// Spawn points, indexed by wave index in wave mode or by StateIndex minus one in infinity
    /// mode. In wave mode, lights uses the same index.
    /// </summary>
    public GameObject[] playerPositions;
    public GameObject[] lights;

    /// <summary>
    /// True while recoil plays. Jerk sets it, and Update clears it once xRot falls to 0.
    /// </summary>
    bool jerk = false;
    /// <summary>
    /// Seconds remaining. Every StartWave method and StartInfinity overwrite it.
    /// </summary>
    private float timeLeft = 60f;
    /// <summary>
    /// Chooses between numbered waves and the endless state run in Start, in the kill check and in
    /// SetPlayerPosition.
    /// </summary>
    public bool isWaveMode = true;

    /// <summary>
    /// Pitch in degrees for the next recoil frame, counting down from the gun's jerkPitch.
    /// </summary>
    float xRot = 10.0f;

    // Use this for initialization
    void Start()
    {
        // The volume is stored as an int, so a stored 0 mutes and 1 gives full volume. A missing
        // key reads as 0.
        AudioListener.volume = PlayerPrefs.GetInt("Volume");
      
        Variable.Reset();
        // Per-run counters. They are added to the totals only when a wave or state is completed.
        PlayerPrefs.SetInt("CURRENT_COINS_KEY", 0);
        PlayerPrefs.SetInt("CURRENT_SCORE_KEY", 0);

        if (isWaveMode)
        {
            // Valid indices are 0 to 11. Any other stored value starts no wave, and Target and
            // timeLeft keep the values set just above.
            int waveIndex = PlayerPrefs.GetInt("WaveIndex");

            if (waveIndex == 0) { StartWave1(); }
            else if (waveIndex == 1) { StartWave2(); }
            else if (waveIndex == 2) { StartWave3(); }
            else if (waveIndex == 3) { StartWave4(); }
            else if (waveIndex == 4) { StartWave5(); }
            else if (waveIndex == 5) { StartWave6(); }
            else if (waveIndex == 6) { StartWave7(); }
            else if (waveIndex == 7) { StartWave8(); }
            else if (waveIndex == 8) { StartWave9(); }
            else if (waveIndex == 9) { StartWave10(); }
            else if (waveIndex == 10) { StartWave11(); }
            else if (waveIndex == 11) { StartWave12(); }
        }
        else
        {
            StartInfinity();
        }

        ScreenManager.GamePlay();
        ScreenManager.Instance.CurrentScreen = "GamePlay"; //Active Screen
        AdsIntegration.Instance.HideBanner();
        AdsIntegration.Instance.LoadInterstitial();

        // Logs a screen only when the analytics singleton exists, using the scene name stored in
        // PlayerPrefs.
        if (GoogleAnalyticsV3.instance)
        {
            GoogleAnalyticsV3.instance.LogScreen(PlayerPrefs.GetString("SceneName") ); // GoogleAnalytics
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Adds 300 seconds to the countdown.
        if (Input.GetKeyDown(KeyCode.T))
        {
            //instant wave complete
            timeLeft += 300f;
        }
        // Adds 50 to the current gun's loaded ammo and leaves bag unchanged.
        if (Input.GetKeyDown(KeyCode.Y))
        {
            GetComponentInChildren<GunManager>().CurrentGun.ammo += 50;
        }

        // Everything below runs only while ScreenManager.Started is true, so the end checks repeat
        // on every such frame.
        if (ScreenManager.Started)
        {
            // The clock does not run in the scene named InfinityMode, so the 300 seconds from
            // StartInfinity stay fixed there.
            if (SceneManager.GetActiveScene().name != "InfinityMode")
            {
                timeLeft -= Time.deltaTime;
            }
        
            bulletText.text = gunManager.CurrentGun.ammo.ToString() + " / " + gunManager.CurrentGun.bag.ToString();
            // Example: timeLeft 75.4 gives (int)(75.4/60) = 1 and (int)(75.4 % 60) = 15, shown as
            // "01 : 15".
            timeText.text = ((int)(timeLeft / 60f)).ToString("00") + " : " + ((int)(timeLeft % 60f)).ToString("00");
            coinText.text = PlayerPrefs.GetInt("CURRENT_COINS_KEY").ToString();
            scoreText.text = PlayerPrefs.GetInt("CURRENT_SCORE_KEY").ToString();
            duckText.text = Variable.Killed + " / " + Variable.Target;

            // An empty bag opens the no-cartridge popup. This is checked before time and kills.
            if (GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty)
            {
                ScreenManager.Menu();
                GameObject noCartridgePopup = ScreenManager.GetChild("Canvas", "NoCartridgePopup");
                noCartridgePopup.SetActive(true);
            }
        
            if (timeLeft <= 0f)
            {
                //Time is Over.
                ScreenManager.Menu();

                // Clamped so the HUD shows 00 : 00 instead of a negative time.
                timeLeft = 0f;
                DisplaySeasonFailedMessage();
            }

            if (Variable.Killed >= Variable.Target)
            {
                // Wave results appear 5 seconds later. Index 11 is the last wave, so it leads to
                // the final message and starts no further wave.
                if (isWaveMode)
                {
                    ScreenManager.Menu();
                    if (GameObject.Find("BackgroundMusic"))
                        GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().enabled = false;

                    // The buttons stay disabled until SetPlayerPosition enables them again for the
                    // next round.
                    pausedButton.interactable = false;
                    FireButton.interactable = false;

                    int waveIndex = PlayerPrefs.GetInt("WaveIndex");

                    //Game Is Over Congratulations!
                    if (waveIndex == 11)
                        Invoke("AllSeasonsCompleted", 5.0f);
                    else
                        Invoke("SeasonCompleted", 5.0f);
                }
                else
                {
                    // States 26 and above get no completion call, so reaching the target there
                    // starts nothing.
                    int stateIndex = PlayerPrefs.GetInt("StateIndex");

                    //Game Is Over Congratulations!

                    if (stateIndex < 26)
                    {
                        ScreenManager.Menu();
                        Invoke("StateCompleted", 5.0f);
                    }
                }

            }

            // Recoil example: with jerkPitch 6 and quickness 2, the frames pitch by -6, -4 and -2.
            // xRot then reaches 0, is reset to 6, and jerk turns off.
            if (jerk)
            {
                this.transform.Rotate(-xRot, 0, 0);
                xRot -= GetComponentInChildren<GunManager>().CurrentGun.quickness;
                xRot = Mathf.Clamp(xRot, 0, GetComponentInChildren<GunManager>().CurrentGun.jerkPitch);

                if (xRot <= 0)
                {
                    xRot = GetComponentInChildren<GunManager>().CurrentGun.jerkPitch;
                    jerk = false;
                }
            }
        }
    }

    /// <summary>
    /// Hides every wave group so that each StartWave method enables only its own set.
    /// </summary>
    void DeactivateAllWaves()
    {
        if (waves.Length > 0)
        {
            for (int i = 0; i < waves.Length; i++)
            {
                waves[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each StartWave method hides all waves, enables and resets its own groups, moves the player,
    /// resets the counters, and then sets target and time. For wave index i the target is 2i+3: 3
    /// kills in 45 s for the first wave, then +10 s per wave up to 25 kills in 150 s.
    /// </summary>
    public void StartWave1()
    {
        DeactivateAllWaves();

        waves[0].SetActive(true);
        waves[0].GetComponent<Wave>().Reset();

        SetPlayerPosition(0);

        Variable.Reset();
        Variable.Target = 3;
        timeLeft = 45;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    public void StartWave2()
    {
        DeactivateAllWaves();

        waves[1].SetActive(true);
        waves[1].GetComponent<Wave>().Reset();
        SetPlayerPosition(1);
        Variable.Reset();
        Variable.Target = 5;
        timeLeft = 50;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    public void StartWave3()
    {
        DeactivateAllWaves();

        waves[2].SetActive(true);
        waves[2].GetComponent<Wave>().Reset();
        SetPlayerPosition(2);
        Variable.Reset();
        Variable.Target = 7;
        timeLeft = 60;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    public void StartWave4()
    {
        DeactivateAllWaves();

        waves[3].SetActive(true);
        waves[3].GetComponent<Wave>().Reset();
        SetPlayerPosition(3);
        Variable.Reset();
        Variable.Target = 9;
        timeLeft = 70;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    public void StartWave5()
    {
        DeactivateAllWaves();

        waves[4].SetActive(true);
        waves[4].GetComponent<Wave>().Reset();
        SetPlayerPosition(4);
        Variable.Reset();
        Variable.Target = 11;
        timeLeft = 80;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    public void StartWave6()
    {
        DeactivateAllWaves();

        waves[5].SetActive(true);
        waves[5].GetComponent<Wave>().Reset();
        SetPlayerPosition(5);
        Variable.Reset();
        Variable.Target = 13;
        timeLeft = 90;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    /// <summary>
    /// From this wave on, three groups run together, and each is reset before play.
    /// </summary>
    public void StartWave7()
    {
        DeactivateAllWaves();

        waves[0].SetActive(true);
        waves[0].GetComponent<Wave>().Reset();
        waves[1].SetActive(true);
        waves[1].GetComponent<Wave>().Reset();
        waves[2].SetActive(true);
        waves[2].GetComponent<Wave>().Reset();

        SetPlayerPosition(6);

        Variable.Reset();
        Variable.Target = 15;
        timeLeft = 100;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    public void StartWave8()
    {
        DeactivateAllWaves();

        waves[0].SetActive(true);
        waves[0].GetComponent<Wave>().Reset();
        waves[1].SetActive(true);
        waves[1].GetComponent<Wave>().Reset();
        waves[3].SetActive(true);
        waves[3].GetComponent<Wave>().Reset();

        SetPlayerPosition(7);

        Variable.Reset();
        Variable.Target = 17;
        timeLeft = 110;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    public void StartWave9()
    {
        DeactivateAllWaves();

        waves[0].SetActive(true);
        waves[0].GetComponent<Wave>().Reset();
        waves[2].SetActive(true);
        waves[2].GetComponent<Wave>().Reset();
        waves[3].SetActive(true);
        waves[3].GetComponent<Wave>().Reset();

        SetPlayerPosition(8);

        Variable.Reset();
        Variable.Target = 19;
        timeLeft = 120;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    public void StartWave10()
    {
        DeactivateAllWaves();

        waves[0].SetActive(true);
        waves[0].GetComponent<Wave>().Reset();
        waves[2].SetActive(true);
        waves[2].GetComponent<Wave>().Reset();
        waves[4].SetActive(true);
        waves[4].GetComponent<Wave>().Reset();

        SetPlayerPosition(9);

        Variable.Reset();
        Variable.Target = 21;
        timeLeft = 130;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    public void StartWave11()
    {
        DeactivateAllWaves();

        waves[0].SetActive(true);
        waves[0].GetComponent<Wave>().Reset();
        waves[3].SetActive(true);
        waves[3].GetComponent<Wave>().Reset();
        waves[4].SetActive(true);
        waves[4].GetComponent<Wave>().Reset();

        SetPlayerPosition(10);

        Variable.Reset();
        Variable.Target = 23;
        timeLeft = 140;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    public void StartWave12()
    {
        DeactivateAllWaves();

        waves[1].SetActive(true);
        waves[1].GetComponent<Wave>().Reset();
        waves[3].SetActive(true);
        waves[3].GetComponent<Wave>().Reset();
        waves[4].SetActive(true);
        waves[4].GetComponent<Wave>().Reset();

        SetPlayerPosition(11);

        Variable.Reset();
        Variable.Target = 25;
        timeLeft = 150;

        //Because for Level 1, this the first popup to appear
        ScreenManager.GetChild("Canvas", "SeasonCompletedMessage").GetComponent<Deactivator>().enabled = false;
    }

    /// <summary>
    /// Moves the player to spawn point index and enables both buttons again. In infinity mode it
    /// points the DuckManager at that spawn's routes; in wave mode it switches on the matching
    /// light. An empty playerPositions array skips everything but the buttons.
    /// </summary>
    void SetPlayerPosition(int index)
    {
        if (!pausedButton.interactable)
            pausedButton.interactable = true;
        if (!FireButton.interactable)
            FireButton.interactable = true;

        if (playerPositions.Length > 0)
        {
            // The FPSController's originalRotation gets the same spawn rotation that the transform
            // receives.
            GetComponent<FPSController>().originalRotation = playerPositions[index].transform.rotation;

            this.transform.position = playerPositions[index].transform.position;
            this.transform.rotation = playerPositions[index].transform.rotation;

            if (! isWaveMode)
            {
                // Route objects are numbered from 1, so index 2 reads "Routes (3)". Its positions
                // 0 and 1 become the duck routes, and position 2 becomes the lake.
                GameObject.Find("DuckManager").GetComponent<DuckManager>().routes[0] = GameObject.Find("Routes (" + (index + 1) + ")").GetComponent<Route>().positions[0];
                GameObject.Find("DuckManager").GetComponent<DuckManager>().routes[1] = GameObject.Find("Routes (" + (index + 1) + ")").GetComponent<Route>().positions[1];
                GameObject.Find("DuckManager").GetComponent<DuckManager>().lake = GameObject.Find("Routes (" + (index + 1) + ")").GetComponent<Route>().positions[2];
            }
            else
            {
                // Turns every light off, then turns on only the light at the spawn index.
                for (int i = 0; i < lights.Length; i++) {
                    lights[i].SetActive(false);
                }

                lights[index].SetActive(true);
            }
        }
    }

    public void StartInfinity()
    {
        // StateIndex counts from 1, so state 1 uses spawn point 0.
        int stateIndex = PlayerPrefs.GetInt("StateIndex");
        SetPlayerPosition(stateIndex - 1);
        Variable.Reset();
        // The 10000-kill target, together with a clock that stays still in the InfinityMode scene,
        // keeps the state run going.
        Variable.Target = 10000;
        timeLeft = 300;
    }

    public void Jerk()
    {
        // Starts a recoil sequence at the current gun's jerkPitch. Update unwinds it frame by
        // frame.
        xRot = GetComponentInChildren<GunManager>().CurrentGun.jerkPitch;
        jerk = true;
    }

    void DisplaySeasonCompletedMessage()
    {
        // The coin label is found by child positions 1, 2 and 0 under the message, so reordering
        // that hierarchy changes which Text is filled.
        Text coinsAmount = seasonCompletedMessage.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<Text>();
        coinsAmount.text = PlayerPrefs.GetInt("CURRENT_COINS_KEY").ToString();

        seasonCompletedMessage.SetActive(true);
    }

    /// <summary>
    /// Called by Invoke 5 seconds after a non-final wave is won. It banks the run's coins and
    /// score, shows the result, unlocks a level if the cleared wave was the highest unlocked, and
    /// starts the next wave.
    /// </summary>
    void SeasonCompleted()
    {
        PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
        PlayerPrefs.SetInt("TOTAL_SCORE_KEY", PlayerPrefs.GetInt("TOTAL_SCORE_KEY") + PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));
        DisplaySeasonCompletedMessage();

        int maxLevel = PlayerPrefs.GetInt("LastLevelUnlocked");
        int currentSeason = PlayerPrefs.GetInt("WaveIndex");

        if (currentSeason == maxLevel)
        {
            // These popups open 4 seconds later, and only on the first clear of wave index 1 or 3.
            // A replay has WaveIndex below LastLevelUnlocked, so it skips them.
            if (maxLevel == 1) //When the player completes Level 1 for the FIRST time
                Invoke("UpgradesAvailablePopup", 4);
            else if (maxLevel == 3) //When the player completes Level 3 for the FIRST time
                Invoke("Gun2AvailablePopup", 4);

            maxLevel++;

            // Caps the unlock at index 11, which is played by StartWave12.
            if (maxLevel > (12 - 1))
            {
                maxLevel = (12 - 1);
            }
            
            PlayerPrefs.SetInt("LastLevelUnlocked", maxLevel);
            PlayerPrefs.Save();
        }
        
        // TempCoins keeps this run's coins after CURRENT_COINS_KEY is cleared.
        PlayerPrefs.SetInt("TempCoins", PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
        PlayerPrefs.SetInt("CURRENT_COINS_KEY", 0);
        PlayerPrefs.SetInt("CURRENT_SCORE_KEY", 0);

        // The wave after the highest unlocked index is started, not the one after the finished
        // wave. For example, with LastLevelUnlocked 4 after finishing index 4, maxLevel becomes 5
        // and "StartWave6" starts wave index 5. When replaying an earlier wave, the highest
        // unlocked wave starts instead. WaveIndex follows it, so its end counts as that wave's.
        PlayerPrefs.SetInt("WaveIndex", maxLevel);
        // maxLevel 0 to 11 maps to the method names StartWave1 to StartWave12.
        Invoke("StartWave" + (maxLevel + 1), 0);
    }

    void DisplayAllSeasonsCompletedMessage()
    {
        allSeasonsCompletedMessage.GetComponent<Deactivator>().Activate();
    }

    /// <summary>
    /// Called by Invoke 5 seconds after the final wave is won. With LastLevelUnlocked at 11, the
    /// increment to 12 is capped back to 11, so the saved value stays 11. No further wave is
    /// started.
    /// </summary>
    void AllSeasonsCompleted()
    {
        DisplayAllSeasonsCompletedMessage();

        int maxLevel = PlayerPrefs.GetInt("LastLevelUnlocked");
        int currentSeason = PlayerPrefs.GetInt("WaveIndex");

        if (currentSeason == maxLevel)
        {
            maxLevel++;

            if (maxLevel > (12 - 1))
            {
                maxLevel = (12 - 1);
            }
            
            PlayerPrefs.SetInt("LastLevelUnlocked", maxLevel);
            PlayerPrefs.Save();
        }

        print("All Seasons Completed Successfully!");
    }

    void DisplaySeasonFailedMessage()
    {
        seasonFailedMessage.GetComponent<Deactivator>().Activate();
        // Also disables the background music source held by TransitionManager.
        TransitionManager.instance.BackGroundMusic.enabled = false;
    }

    void DisplayStateCompletedMessage()
    {
        stateCompletedMessage.GetComponent<Deactivator>().Activate();
    }

    /// <summary>
    /// Called by Invoke 5 seconds after a state below 26 reaches its target. It unlocks the next
    /// state only when the highest unlocked state was the one played, then banks coins and score
    /// and restarts the run.
    /// </summary>
    void StateCompleted()
    {
        DisplayStateCompletedMessage();

        int maxLevel = PlayerPrefs.GetInt("LastStateUnlocked");
        int stateIndex = PlayerPrefs.GetInt("StateIndex");

        if (stateIndex == maxLevel)
        {
            maxLevel += 1;
            PlayerPrefs.SetInt("LastStateUnlocked", maxLevel);
            PlayerPrefs.Save();
        }

        PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + PlayerPrefs.GetInt("CURRENT_COINS_KEY"));
        PlayerPrefs.SetInt("TOTAL_SCORE_KEY", PlayerPrefs.GetInt("TOTAL_SCORE_KEY") + PlayerPrefs.GetInt("CURRENT_SCORE_KEY"));

        PlayerPrefs.SetInt("CURRENT_COINS_KEY", 0);
        PlayerPrefs.SetInt("CURRENT_SCORE_KEY", 0);

        // The run continues at LastStateUnlocked, not at StateIndex plus one. Example: StateIndex
        // 3 with LastStateUnlocked 3 unlocks 4 and plays state 4. StateIndex 2 with
        // LastStateUnlocked 5 plays state 5.
        stateIndex = maxLevel;
        PlayerPrefs.SetInt("StateIndex", stateIndex);
        
        // Clears the old ducks before StartInfinity moves the player and resets the counters.
        ResetInfinity();
        StartInfinity();

    }

    public void ResetInfinity()
    {
        // Destroys every object tagged Group or Duck and then resets the DuckManager. Unity
        // destroys these objects at the end of the frame, not at once.
        GameObject[] groups = GameObject.FindGameObjectsWithTag("Group");

        if (groups.Length > 0)
        {
            for (int i = 0; i < groups.Length; i++)
            {
                Destroy(groups[i]);
            }
        }

        GameObject[] ducks = GameObject.FindGameObjectsWithTag("Duck");

        if (ducks.Length > 0)
        {
            for (int i = 0; i < ducks.Length; i++)
            {
                Destroy(ducks[i]);
            }
        }

        GameObject.Find("DuckManager").GetComponent<DuckManager>().Reset();
    }

    public void ProcessStates()
    {
        // Clears the field, restarts the run on the object tagged Player, and returns to the HUD
        // and the gameplay screen.
        ResetInfinity();

        GameObject.FindWithTag("Player").GetComponent<Player>().StartInfinity();
        ScreenManager.SetActive("Canvas", "HudPanel");
        ScreenManager.Instance.CurrentScreen = "GamePlay"; //Active Screen
        ScreenManager.GamePlay();
    }

    /// <summary>
    /// Opened by Invoke from SeasonCompleted after the first clear of wave index 1.
    /// </summary>
    void UpgradesAvailablePopup()
    {
        ScreenManager.GetChild("Canvas", "UpgradesAvailablePopup").SetActive(true);
    }

    /// <summary>
    /// Opened by Invoke from SeasonCompleted after the first clear of wave index 3.
    /// </summary>
    void Gun2AvailablePopup()
    {
        ScreenManager.GetChild("Canvas", "Gun2AvailablePopup").SetActive(true);
    }

}
