/*
 * Each frame puts the PlayerPrefs integer under key data into text, or "0" when isTotal is off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonitorScore : MonoBehaviour {

	public Text text;
	public string data;
	public bool isTotal = true;

    // Update is called once per frame
    void Update () {

		if (this.gameObject.activeSelf)
		{
			text.text = this.isTotal ? PlayerPrefs.GetInt(data).ToString() : "0";
		}
    }
}
