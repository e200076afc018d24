/*
 * Resumes the game after an ad finishes, using values stored in PlayerPrefs before the ad was
 * shown. A ReturnCode of 0 loads the scene named by SceneName through the loading panel. A
 * ReturnCode of 1 reopens the panel named by Trigger, refreshes its unlocking component, sets time
 * back to normal and preloads the next interstitial.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Google : MonoBehaviour
{
	// Reklamlarla alakalı kodlar
	public AdsIntegration ads;

	private void Start ()
	{
		// ads must be assigned before Start runs, or this line throws.
		ads.AdCompleted += new AdCompletionEventHandler (Admob_AdCompleted);
	}

	private void Admob_AdCompleted (object sender, EventArgs e)
	{
		int return_code = PlayerPrefs.GetInt ("ReturnCode");

		if (return_code == 0) {
			GameObject loading_panel = ScreenManager.SetActive ("Canvas", "LoadingPanel");
			loading_panel.GetComponent<Loading> ().sceneName = PlayerPrefs.GetString ("SceneName");
			loading_panel.GetComponent<Loading> ().Release ();
		} else if (return_code == 1) {
			string proper_panel = PlayerPrefs.GetString ("Trigger");
			GameObject select = ScreenManager.SetActive ("Canvas", proper_panel);

			if (select.GetComponent<Escape> ()) {
				select.GetComponent<Escape> ().goBackPanel = proper_panel;
			}

			if (select.GetComponent<ModeUnlocking> ()) {
				select.GetComponent<ModeUnlocking> ().Reset ();
			} else if (select.GetComponent<WaveUnlocking> ()) {
				select.GetComponent<WaveUnlocking> ().Reload ();
			} else if (select.GetComponent<InfinityUnlocking> ()) {
				select.GetComponent<InfinityUnlocking> ().Reload ();
			}

			Time.timeScale = 1;
			AdsIntegration.Instance.LoadInterstitial ();
		}
	}
}
