/*
 * Shows the pressed plus or minus sprite on the frame after Activate, then switches back to
 * unpressed 0.4 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlusMinus : MonoBehaviour {

	public Sprite unpressed;
	public Sprite pressedPlus;
	public Sprite pressedMinus;
	private bool update = false;
	public bool plus;

	// Use this for initialization
	void Start () {



	}
	
	// Update is called once per frame
	void Update () {

		// Cleared after one pass, so each Activate schedules exactly one Unpressed.
		if (update) {
			this.GetComponent<Image> ().sprite = plus ? pressedPlus : pressedMinus;
			Invoke ("Unpressed", 0.4f);
			update = false;
		}
	}

	private void Unpressed() {
		this.GetComponent<Image> ().sprite = unpressed;
	}

	public void Activate() {
		update = true;
	}
}
