using UnityEngine;
using UnityEngine.UI;

public class TracePref : MonoBehaviour {

	public string maxLevel;
	public string data;

    // Use this for initialization
    void Start () {

		// Filled in at Start as well, so the text is set before the first Update.
		GetComponent<Text> ().text = PlayerPrefs.GetInt(data) + " / " + maxLevel;	

    }
	
    // Update is called once per frame
    void Update () {

		if (this.gameObject.activeSelf)
		{
			GetComponent<Text> ().text = PlayerPrefs.GetInt(data) + " / " + maxLevel;	
		}
    }
}
