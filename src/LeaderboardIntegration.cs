/*
 * Keeps one persistent instance that signs in to Play Games, submits the score stored in
 * PlayerPrefs and shows the leaderboard. ShowLeaderboard only raises a static flag, starting
 * sign-in first if needed. Update waits for sign-in, submits the score under scoreData if it beats
 * the one stored under leaderboardID, then shows the board and clears the flag. A failed sign-in
 * clears the flag, and a successful submission is passed on as SubmitSucceeded with the service's
 * result dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prime31;

public delegate void SubmitSucceededEventHandler (object sender, SubmitSucceededEventArgs e);

public class LeaderboardIntegration : MonoBehaviour
{
	public static LeaderboardIntegration Instance = null;
	public string leaderboardID;
	public string scoreData;
	public bool authenticate;
	private static bool showLeaderboard;

	public event SubmitSucceededEventHandler SubmitSucceeded;

	protected virtual void OnSubmitSucceeded (SubmitSucceededEventArgs e)
	{  
		if (SubmitSucceeded != null)
			SubmitSucceeded (this, e);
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
		//Pick events you want to subscribe to
		GPGManager.authenticationSucceededEvent += GPGManager_authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += GPGManager_authenticationFailedEvent;
		GPGManager.submitScoreFailedEvent += GPGManager_submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent += GPGManager_submitScoreSucceededEvent;

		// leaderboardID is also the PlayerPrefs key of the last submitted score, set to 0 when
		// missing.
		if (!PlayerPrefs.HasKey (leaderboardID)) {
			PlayerPrefs.SetInt (leaderboardID, 0);
			PlayerPrefs.Save ();
		}

		if (authenticate)
			PlayGameServices.authenticate ();
	}
	
	private void Update ()
	{
		if (showLeaderboard) {
			if (PlayGameServices.isSignedIn ()) {
				// E.g. 120 under scoreData against 100 stored submits 120; an equal score is not
				// sent again.
				if (PlayerPrefs.GetInt (scoreData) > PlayerPrefs.GetInt (leaderboardID))
					PlayGameServices.submitScore (leaderboardID, PlayerPrefs.GetInt (scoreData), string.Empty);
		
				PlayGameServices.showLeaderboard (leaderboardID);
				showLeaderboard = false;
			}
		}
	}

	public void ShowLeaderboard ()
	{
		if (PlayGameServices.isSignedIn ()) {
			showLeaderboard = true;
		} else {
			PlayGameServices.authenticate ();
			showLeaderboard = true;
		}
	}

	private void GPGManager_submitScoreSucceededEvent (string arg1, Dictionary<string, object> arg2)
	{
		OnSubmitSucceeded (new SubmitSucceededEventArgs (arg2));
	}

	private void GPGManager_submitScoreFailedEvent (string arg1, string arg2)
	{
		
	}

	private void GPGManager_authenticationFailedEvent (string obj)
	{
		// Without this the flag would stay set and Update would keep waiting for a sign-in.
		showLeaderboard = false;
	}

	private void GPGManager_authenticationSucceededEvent (string obj)
	{
		// The score is submitted before it is stored as the best, so Update only submits a higher one.
		PlayGameServices.submitScore (leaderboardID, PlayerPrefs.GetInt (scoreData), string.Empty);
		PlayerPrefs.SetInt (leaderboardID, PlayerPrefs.GetInt (scoreData));
		PlayerPrefs.Save ();
	}
}

public class SubmitSucceededEventArgs : EventArgs
{
	public SubmitSucceededEventArgs (Dictionary<string, object> Args)
	{
		this.Args = Args;
	}
	
	public Dictionary<string, object> Args { get; set; }
}
