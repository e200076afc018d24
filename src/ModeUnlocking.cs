/*
 * Redraws two mode buttons every frame while active, locking each one until its map flag
 * ("Map1Unlocked" or "Map2Unlocked") equals 1. A locked button takes its locked sprite and shows
 * its first two dependencies, which each button must have.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeUnlocking : MonoBehaviour
{
    public GameObject lake;
    public GameObject jungle;

    private bool check = true;

    void Update()
    {
        if (gameObject.activeSelf)
        {
            ButtonTransition transition = lake.GetComponent<ButtonTransition>();
            transition.locked = PlayerPrefs.GetInt("Map1Unlocked") != 1;
            lake.GetComponent<Image>().sprite = PlayerPrefs.GetInt("Map1Unlocked") == 1 ? transition.unpressed : transition.lockedUnpressed;
            transition.dependencies[0].SetActive(PlayerPrefs.GetInt("Map1Unlocked") != 1);
            transition.dependencies[1].SetActive(PlayerPrefs.GetInt("Map1Unlocked") != 1);

            transition = jungle.GetComponent<ButtonTransition>();
            transition.locked = PlayerPrefs.GetInt("Map2Unlocked") != 1;
            jungle.GetComponent<Image>().sprite = PlayerPrefs.GetInt("Map2Unlocked") == 1 ? transition.unpressed : transition.lockedUnpressed;
            transition.dependencies[0].SetActive(PlayerPrefs.GetInt("Map2Unlocked") != 1);
            // The jungle's second dependency shows only while the jungle is still locked and
            // LastLevelUnlocked is above 3.
            transition.dependencies[1].SetActive(PlayerPrefs.GetInt("LastLevelUnlocked") > 3 && PlayerPrefs.GetInt("Map2Unlocked") != 1);
        }
    }

    public void Activate()
    {
        check = true;
        gameObject.SetActive(true);
    }

    public void Reset()
    {
        check = true;
    }
}
