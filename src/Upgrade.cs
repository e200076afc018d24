/*
 * Drives one upgrade button: it tracks a level saved under the key in data, lights one indicator
 * per level, and disables itself at maximumLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour
{
    public int maximumLevel;
    int currentLevel;
    public GameObject[] levels;
    public string data;
    public bool incremental;

    void Start()
    {
        currentLevel = PlayerPrefs.GetInt(data);
        if (currentLevel >= maximumLevel)
        {
            GetComponent<Button>().interactable = false;
            transform.Find("Image").gameObject.SetActive(false);
        }

        if (levels.Length > 0)
        {
            // Lights one indicator per saved level, so levels needs at least maximumLevel entries.
            for (int i = 0; i < currentLevel; i++)
            {
                levels[i].SetActive(true);
            }
        }
    }

    public void UpgradeWeapon()
    {
        // Example: with max 3, going from level 2 to 3 saves 3, lights levels[2] and locks the
        // button.
        currentLevel++;

        if (currentLevel >= maximumLevel)
        {
            currentLevel = maximumLevel;
            GetComponent<Button>().interactable = false;
            transform.Find("Image").gameObject.SetActive(false);
        }
        PlayerPrefs.SetInt(data, currentLevel);
        if (levels.Length > 0)
            levels[currentLevel - 1].SetActive(true);
    }
}
