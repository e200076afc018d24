using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each frame while active, shows the loaded count against the capacity, makes the BagManager on
/// the same object re-read the count, and hides nextButton while the bag is empty.
/// </summary>
public class MonitorBag : MonoBehaviour
{
    public Text text;
    public GameObject nextButton;

	void Update()
    {
	    if (gameObject.activeSelf)
	    {
            text.text = PlayerPrefs.GetInt("Bag") + " / " + PlayerPrefs.GetInt("BagCapacity");
            GetComponent<BagManager>().ReadQuantity();

            if (PlayerPrefs.GetInt("Bag") < 1)
                nextButton.SetActive(false);
            else
                nextButton.SetActive(true);
        }
	}
}
