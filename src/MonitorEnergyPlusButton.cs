using UnityEngine;
using UnityEngine.UI;

public class MonitorEnergyPlusButton : MonoBehaviour {

	private GameObject button;

	// Use this for initialization
	void Start () {
		// Looks up the button once, so EnergyContainer/PlusButton must exist as children by Start.
		button = this.transform.Find("EnergyContainer").Find("PlusButton").gameObject;
	}
	
	// Update is called once per frame
	void Update () {

		if (this.gameObject.activeSelf)
		{
			// The plus button hides at 10 or more energy and shows below it.
			if (PlayerPrefs.GetInt("Energy") >= 10) {
				button.SetActive(false);
			} else {
				button.SetActive(true);
			}
		}
	}
}
