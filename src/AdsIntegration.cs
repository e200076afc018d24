using System;
using UnityEngine;
using AdNetwork;

public delegate void AdCompletionEventHandler (object sender, EventArgs e);

/// <summary>
/// Banner and interstitial ads. The Google component on the same object listens to AdCompleted.
/// </summary>
public class AdsIntegration : MonoBehaviour
{
	public static AdsIntegration Instance = null;
	public string bannerID;
	public string interstitialID;

	public event AdCompletionEventHandler AdCompleted;

	protected virtual void OnAdCompleted ()
	{
		if (AdCompleted != null)
			AdCompleted (this, EventArgs.Empty);
	}

	private void Awake ()
	{
		if (Instance) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			Instance = this;
		}
	}

	public void ShowBanner ()
	{
		// No banner once remove_ads has been bought.
		if (PlayerPrefs.GetInt ("no_ads") == 1)
			return;

		Banner.Show (bannerID);
	}

	public void HideBanner ()
	{
		Banner.Hide ();
	}

	public void LoadInterstitial ()
	{
		Interstitial.Load (interstitialID);
	}

	public bool IsInterstitialLoaded ()
	{
		return Interstitial.IsLoaded ();
	}

	public void ShowInterstitial ()
	{
		// AdCompleted is raised when the shown ad closes.
		Interstitial.Show (OnAdCompleted);
	}
}
