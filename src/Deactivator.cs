/*
 * Hides its object after lifeTime seconds and, when a trigger is set, opens the Canvas panel named
 * after the trigger, possibly after an ad. Start schedules the first timeout. Activate shows the
 * object again and lets Update schedule one more, since Start runs only once per component. Before
 * the panel opens, its Escape is pointed back at that panel, and the first of ModeUnlocking,
 * WaveUnlocking or InfinityUnlocking it carries is refreshed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Deactivator : MonoBehaviour
{
    public float lifeTime;
    public GameObject trigger;
    private bool update;

	void Start()
    {
        Invoke("Deactivate", lifeTime);
        // A first Activate is served by this timer, so Update does not schedule a second one.
        update = false;
    }

    void Update()
    {
        // The update flag makes this a one-shot, so each Activate yields exactly one new
        // Deactivate timer.
        if (gameObject.activeSelf && update)
        {
            Invoke("Deactivate", lifeTime);
            update = false;
        }
    }

    void Deactivate()
    {
        if (trigger)
        {
            // Prepares the panel even on the path where ProcessInterstitial shows a plain
            // interstitial and does not open the panel.
            GameObject popup = ScreenManager.GetChild("Canvas", trigger.name);
            if (popup.GetComponent<Escape>())
            {
                popup.GetComponent<Escape>().goBackPanel = trigger.name;
            }

            // Only the first matching component is refreshed, checked in the order ModeUnlocking,
            // WaveUnlocking, InfinityUnlocking.
            if (popup.GetComponent<ModeUnlocking>())
            {
                popup.GetComponent<ModeUnlocking>().Reset();
            }
            else if (popup.GetComponent<WaveUnlocking>())
            {
                popup.GetComponent<WaveUnlocking>().Reload();
            }
            else if (popup.GetComponent<InfinityUnlocking>())
            {
                popup.GetComponent<InfinityUnlocking>().Reload();
            }
           
            ProcessInterstitial();
        }
        // The object hides after the panel work, whether or not a trigger is set.
        gameObject.SetActive(false);
    }

    public void Activate()
    {
        update = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Chooses how the trigger panel appears. With ads enabled ("no_ads" is 0) and an interstitial
    /// loaded, ReturnCode 1 and the trigger name are saved first; a ready video then opens the
    /// panel and plays, otherwise the interstitial is shown and the panel is not opened here. With
    /// no interstitial loaded, or with ads disabled, the panel simply opens.
    /// </summary>
    public void ProcessInterstitial()
    {
        if (PlayerPrefs.GetInt("no_ads") == 0)
        {
            if (AdsIntegration.Instance.IsInterstitialLoaded())
            {
                PlayerPrefs.SetInt("ReturnCode", 1);
                PlayerPrefs.SetString("Trigger", trigger.name);
                if (VideoAdsIntegration.Instance.IsReady)
                {
                    GameObject popup = ScreenManager.SetActive("Canvas", trigger.name);
                    if (popup.GetComponent<Escape>())
                    {
                        popup.GetComponent<Escape>().goBackPanel = trigger.name;
                    }

                    if (popup.GetComponent<ModeUnlocking>())
                    {
                        popup.GetComponent<ModeUnlocking>().Reset();
                    }
                    else if (popup.GetComponent<WaveUnlocking>())
                    {
                        popup.GetComponent<WaveUnlocking>().Reload();
                    }
                    else if (popup.GetComponent<InfinityUnlocking>())
                    {
                        popup.GetComponent<InfinityUnlocking>().Reload();
                    }

                    VideoAdsIntegration.Instance.ShowVideo();
                }
                else
                {
                    AdsIntegration.Instance.ShowInterstitial();
                }
            }
            else
            {
                GameObject popup = ScreenManager.SetActive("Canvas", trigger.name);
                if (popup.GetComponent<Escape>())
                {
                    popup.GetComponent<Escape>().goBackPanel = trigger.name;
                }

                if (popup.GetComponent<ModeUnlocking>())
                {
                    popup.GetComponent<ModeUnlocking>().Reset();
                }
                else if (popup.GetComponent<WaveUnlocking>())
                {
                    popup.GetComponent<WaveUnlocking>().Reload();
                }
                else if (popup.GetComponent<InfinityUnlocking>())
                {
                    popup.GetComponent<InfinityUnlocking>().Reload();
                }
            }
        }
        else
        {
            GameObject popup = ScreenManager.SetActive("Canvas", trigger.name);
            if (popup.GetComponent<Escape>())
            {
                popup.GetComponent<Escape>().goBackPanel = trigger.name;
            }

            if (popup.GetComponent<ModeUnlocking>())
            {
                popup.GetComponent<ModeUnlocking>().Reset();
            }
            else if (popup.GetComponent<WaveUnlocking>())
            {
                popup.GetComponent<WaveUnlocking>().Reload();
            }
            else if (popup.GetComponent<InfinityUnlocking>())
            {
                popup.GetComponent<InfinityUnlocking>().Reload();
            }
        }
    }
}
