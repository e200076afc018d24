/*
 * Keeps one persistent instance that starts Unity Ads and shows plain or rewarded videos.
 * ShowRewardedVideo stores a code under VideoCode, and HandleShowResult reads it back only when
 * the video finished. Code 0 adds TempCoins to the total and updates the season-completed panel,
 * and code 1 adds 50 coins and uses the free-coins panel. Skipped or failed videos give nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class VideoAdsIntegration : MonoBehaviour
{
	public static VideoAdsIntegration Instance = null;
	public string gameID;
	public string placementID;
	public bool testMode;

	private void Awake ()
	{
		if (Instance) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			Instance = this;
			Advertisement.Initialize (gameID, testMode);
		}
	}

	public void ShowVideo () {
		Advertisement.Show ();
	}
	
	public bool IsReady{
		get{
			return Advertisement.IsReady();
		}
	}

	public void ShowRewardedVideo (int videoCode)
	{		
		PlayerPrefs.SetInt ("VideoCode", videoCode);
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;

		Advertisement.Show (placementID, options);
	}

	internal void HandleShowResult (ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished: {
				int videoCode = PlayerPrefs.GetInt ("VideoCode");

				if (videoCode == 0) {

					int temp_coin = PlayerPrefs.GetInt ("TempCoins");
					PlayerPrefs.SetInt ("TOTAL_COIN_KEY", PlayerPrefs.GetInt ("TOTAL_COIN_KEY") + temp_coin);
					int shownCoins = int.Parse (ScreenManager.GetChild ("Canvas", "SeasonCompletedMessage")
						.transform.GetChild (1).GetChild (2).GetChild (0).GetComponent<Text> ().text);
					// The shown amount gets temp_coin added once, or twice when it shows 0: shown
					// 0 with 30 gives 60, shown 40 gives 70.
					int totalCoin = shownCoins + (shownCoins == 0 ? 2 : 1) * temp_coin;
					ScreenManager.GetChild ("Canvas", "SeasonCompletedMessage").transform.GetChild (1).GetChild (2)
						.GetChild (0).GetComponent<Text> ().text = totalCoin.ToString ();

					PlayerPrefs.Save ();
					GameObject message = ScreenManager.GetChild ("Canvas", "SeasonCompletedMessage");
					// The last child of the panel holds the Deactivator that is activated here.
					message.transform.GetChild (message.transform.childCount - 1).GetComponent<Deactivator> ().Activate ();

				} else if (videoCode == 1) {
					PlayerPrefs.SetInt ("TOTAL_COIN_KEY", PlayerPrefs.GetInt ("TOTAL_COIN_KEY") + 50);
					GameObject message = ScreenManager.GetChild ("Canvas", "EarnFreeCoinsPanel");
					message.transform.GetChild (message.transform.childCount - 1).GetComponent<Deactivator> ().Activate ();
				}
			}
			break;
		case ShowResult.Skipped:
			// Do Absolutely Nothing!
			break;
		case ShowResult.Failed:
			// Do Absolutely Nothing!
			break;
		}
	}

	/// <summary>
	/// Sets the button's tint and interactivity from ad readiness at the moment of the call only.
	/// </summary>
	public void InteractViaButton(Button button){
		if (Advertisement.IsReady ()) {
			button.GetComponent<Image>().color = Color.white;
			button.interactable = true;
		} else {
			button.GetComponent<Image>().color = Color.black;
			button.interactable = false;
		}
	}
}
