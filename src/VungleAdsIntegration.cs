using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded videos through Vungle, used when Unity Ads has none ready. A watched video grants
/// what VideoAdsIntegration grants for the same code.
/// </summary>
public class VungleAdsIntegration : MonoBehaviour
{
	public static VungleAdsIntegration Instance = null;
	public string appID;

	private void Awake ()
	{
		if (Instance) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			Instance = this;
			Vungle.init (appID);
			Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;
		}
	}

	public void ShowVideoAd (int videoCode)
	{
		PlayerPrefs.SetInt ("VideoCode", videoCode);
		Vungle.playAd ();
	}

	void Vungle_onAdFinishedEvent (bool completedView)
	{
		if (completedView)
			VideoAdsIntegration.Instance.HandleShowResult (ShowResult.Finished);
	}
}
