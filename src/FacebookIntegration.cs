/*
 * Keeps one instance alive across scene loads, destroying later copies in Awake, and opens
 * facebookPage through Application.OpenURL.
 */
using UnityEngine;

public class FacebookIntegration : MonoBehaviour
{
	public static FacebookIntegration Instance = null;
	public string facebookPage;

	private void Awake ()
	{
		if (Instance) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			Instance = this;
		}
	}

	public void OpenFacebook ()
	{
		Application.OpenURL (facebookPage);
	}
}
