/*
 * Gives keyboard shortcuts that edit saved PlayerPrefs values during play: adding coins, filling
 * the bag, shifting the unlocked level, zeroing energy or wiping every saved key.
 */
using UnityEngine;

public class Developer : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            // Missing keys read as zero, so the first press stores 5000.
            PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") + 5000);
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            PlayerPrefs.SetInt("Bag", 10);
        }

        if(Input.GetKeyDown(KeyCode.I))
        {
            PlayerPrefs.SetInt("LastLevelUnlocked", PlayerPrefs.GetInt("LastLevelUnlocked") + 1);
        }

        if(Input.GetKeyDown(KeyCode.O))
        {
            // No lower bound is applied, so repeated presses can store a negative level.
            PlayerPrefs.SetInt("LastLevelUnlocked", PlayerPrefs.GetInt("LastLevelUnlocked") - 1);
        }

        if(Input.GetKeyDown(KeyCode.Delete))
        {
            PlayerPrefs.DeleteAll();
            print("Memory Card Cleared!");
        }

        if(Input.GetKeyDown(KeyCode.Space))
        {
            PlayerPrefs.SetInt("Energy", 0);
        }
    }
}
