/*
 * Sets up the main menu on start: it fills in default saved values, applies the sound setting,
 * shows the ad button only when "no_ads" is 0, starts banner and interstitial ads and logs the
 * screen. On a first run, with no "Claimed" key, input is blocked until FirstTimeReward opens
 * RewardPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenu : MonoBehaviour
{
    public GameObject soundButton;
    public GameObject adsButton;

    void Start()
    {
        if(!PlayerPrefs.HasKey("Energy"))
            PlayerPrefs.SetInt("Energy", 10);

        if (!PlayerPrefs.HasKey("SelectedBagIndex"))
            PlayerPrefs.SetInt("SelectedBagIndex", -1);
        
        ScreenManager.Instance.CurrentScreen = "MainMenuPanel";

        if (!PlayerPrefs.HasKey("Volume"))
        {
            PlayerPrefs.SetInt("Volume", 1);
            PlayerPrefs.Save();
        }
        
        int volume = PlayerPrefs.GetInt("Volume");

        // Volume 0 mutes the listener and shows the unpressed sprite, and 1 unmutes it and shows
        // the pressed sprite; any other value changes neither.
        if (volume == 0)
        {
            ButtonTransition transition = soundButton.GetComponent<ButtonTransition>();
            soundButton.GetComponent<Image>().sprite = transition.unpressed;
            AudioListener.volume = 0;
        }
        else if (volume == 1)
        {
            ButtonTransition transition = soundButton.GetComponent<ButtonTransition>();
            soundButton.GetComponent<Image>().sprite = transition.pressed;
            AudioListener.volume = 1;
        }

        if (!PlayerPrefs.HasKey("Claimed"))
        {
            GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
        }
        
        // Runs 2 seconds after ScreenManager's lifeTime, and checks Claimed again at that point.
        Invoke("FirstTimeReward", ScreenManager.Instance.lifeTime + 2.0f);

        // State 1 unlocked
        if (!PlayerPrefs.HasKey("StateIndex"))
        {
            PlayerPrefs.SetInt("StateIndex", 1);
        }

        if (!PlayerPrefs.HasKey("LastStateUnlocked"))
        {
            PlayerPrefs.SetInt("LastStateUnlocked", 1);
        }
        // End of state

        adsButton.SetActive(PlayerPrefs.GetInt("no_ads") == 0);

        AdsIntegration.Instance.ShowBanner();
        AdsIntegration.Instance.LoadInterstitial();

        if (GoogleAnalyticsV3.instance)
            GoogleAnalyticsV3.instance.LogScreen("MainMenu");
    }

    void FirstTimeReward()
    {
        if (!PlayerPrefs.HasKey("Claimed"))
        {
            GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
            ScreenManager.GetChild("Canvas", "RewardPanel").SetActive(true);
        }
    } 

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.L))
        {
            // The L key activates the Move component on the menu panel's third child.
            GameObject.Find("MainMenuPanel").transform.GetChild(2).GetComponent<Move>().Activate();
        }
    }
}
