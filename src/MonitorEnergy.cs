/*
 * Each frame shows the PlayerPrefs integer under key data as a count out of ten, such as "7 / 10".
 */
using UnityEngine;
using UnityEngine.UI;

public class MonitorEnergy : MonoBehaviour {

	public Text text;
	public string data;
	public GameObject button;
	private bool reload = true;

    // Update is called once per frame
    void Update () {

		if (this.gameObject.activeSelf)
		{
			text.text = PlayerPrefs.GetInt(data) + " / 10";	
		}


    }
}
