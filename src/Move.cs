/*
 * Slides an object toward lastPosition, then hides it, puts it back at startPosition and moves on
 * either to a scene load or into gameplay. Activate starts a run and disables the EventSystem,
 * which blocks UI input until Loading turns it back on. Deactivate runs two seconds after arrival,
 * and Loading half a second after that. In the MainMenu scene Loading hands off to
 * ProcessInterstitial. In any other scene it refills the current gun's bag and resumes gameplay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Move : MonoBehaviour {

	public GameObject startPosition;
	public GameObject lastPosition;
	public float speed = 3;
	/// <summary>
	/// Cleared on arrival, so Deactivate is scheduled only once per run; Activate sets it again.
	/// </summary>
	private bool update = true;

	void Update() {

		if(this.gameObject.activeSelf && update)
		{
			float currentPosition = Vector2.Distance(this.transform.position, lastPosition.transform.position);

			// Arrival is declared within half a unit, so with speed 3 at 60 frames per second
			// (0.05 units per step) movement stops about ten steps before the target.
			if (currentPosition < 0.5f) {
				update = false;
				Invoke("Deactivate", 2);
			} else {
				this.transform.position = Vector3.MoveTowards(
					this.transform.position, 
					lastPosition.transform.position, 
					Time.deltaTime * speed
				);
			}
		}


    }



	private void Deactivate() {
		this.gameObject.SetActive(false);
		// The reset happens after the object is hidden, so the next Activate starts the slide from
		// startPosition.
		this.transform.position = startPosition.transform.position;
		Invoke ("Loading", 0.5f);
	}

	public void Activate() {
		update = true;
		this.gameObject.SetActive(true);
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
	}

	public void Loading() {
        
		// Restores the input that Activate blocked before either branch runs.
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;

        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            ProcessInterstitial();
        }
        else
        {
            // Both bag values go into PlayerPrefs as 1000 and are then copied from there into the
            // current gun below.
            PlayerPrefs.SetInt("BagCapacity", 1000);
            PlayerPrefs.SetInt("Bag", 1000);
            ScreenManager.SetActive("Canvas", "HudPanel");
            ScreenManager.Instance.CurrentScreen = "GamePlay";

            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bagCapacity = PlayerPrefs.GetInt("BagCapacity");
            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.bag = PlayerPrefs.GetInt("Bag");

            // Calls Reload only when the gun's ammo count is zero or less.
            if (GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.ammo <= 0)
            {
                GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.Reload();
            }

            GameObject.FindWithTag("Player").GetComponentInChildren<GunManager>().CurrentGun.IsBagEmpty = false;

            ScreenManager.GamePlay();

            if (GameObject.Find("BackgroundMusic"))
            {
                GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().enabled = true;
            }
        }
	}

    public void ProcessInterstitial()
    {
        // If no_ads is not 0, or no interstitial is loaded, the LoadingPanel is shown and released
        // with the scene name stored under SceneName.
        if (PlayerPrefs.GetInt("no_ads") == 0)
        {
            if (AdsIntegration.Instance.IsInterstitialLoaded())
            {
                PlayerPrefs.SetInt("ReturnCode", 0);
                AdsIntegration.Instance.ShowInterstitial();
            }
            else
            {
                GameObject loading = ScreenManager.SetActive("Canvas", "LoadingPanel");
                loading.GetComponent<Loading>().sceneName = PlayerPrefs.GetString("SceneName");
                loading.GetComponent<Loading>().Release();
            }
        }
        else
        {
            GameObject loading = ScreenManager.SetActive("Canvas", "LoadingPanel");
            loading.GetComponent<Loading>().sceneName = PlayerPrefs.GetString("SceneName");
            loading.GetComponent<Loading>().Release();
        }
    }
}
