using System;
using UnityEngine;
using UnityEngine.UI;
using Prime31;

public delegate void PostSucceededEventHandler (object sender, EventArgs e);

public class TwitterIntegration : MonoBehaviour
{
	public string twitterKey;
	public string twitterSecret;
	public string title;
	public string rateUs;
	public string coinData;
	public int coinReward;
	public bool rewardPerPost;
	public static TwitterIntegration Instance = null;

	public event PostSucceededEventHandler PostSucceeded;

	protected virtual void OnPostSucceeded ()
	{  
		if (PostSucceeded != null)
			PostSucceeded (this, EventArgs.Empty);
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
	
	private void Start ()
	{	
		TwitterAndroid.init (twitterKey, twitterSecret, "twitterplugin");

		// Listen for some twitter-related events
		TwitterManager.loginSucceededEvent += TwitterManager_loginSucceededEvent;
		TwitterManager.loginFailedEvent += TwitterManager_loginFailedEvent;
	}

	public void OpenTwitter ()
	{
		// showLoginDialog() opens a login dialog even if the user is already logged in. If you just want to
		// post an update in a single method, use the convenience method suited to your needs and it will log the user in,
		// then call the appropriate method. See: https://github.com/prime31/TwitterPluginsiOS/wiki/Single-use-methods
		TwitterAndroid.showLoginDialog (false);
	}

	private void PostTwitter ()
	{	
		// Status text is title, a space, a newline, then rateUs.
		TwitterAndroid.postStatusUpdate (title + " " + Environment.NewLine + rateUs);
	}

	private void TwitterManager_loginFailedEvent (string obj)
	{
		
	}

	/// <summary>
	/// A post is made on every successful login. When rewardPerPost is false, the reward is paid
	/// only while PostedTwitter is absent. For example, a coinReward of 100 adds 100 to coinData
	/// once. PostSucceeded fires only when coins are given.
	/// </summary>
	private void TwitterManager_loginSucceededEvent (string obj)
	{
		PostTwitter ();

		if (!rewardPerPost && PlayerPrefs.HasKey ("PostedTwitter")) {
			return;
		}
		
		PlayerPrefs.SetInt (coinData, PlayerPrefs.GetInt (coinData) + coinReward);
		PlayerPrefs.SetInt ("PostedTwitter", 1);
		PlayerPrefs.Save ();

		OnPostSucceeded ();
	}
}
