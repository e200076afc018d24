/*
 * Shows a button for every unlocked state and animates the name of the newest one, redrawing once
 * per Reload while the object is active.
 */
using UnityEngine;

public class InfinityUnlocking : MonoBehaviour
{
    private const int MaxLevel = 39;
    public GameObject[] buttons;
    private bool reload = true;


    void Update()
    {
        // The Insert key raises LastStateUnlocked by one, saves it and redraws.
        if (Input.GetKeyDown(KeyCode.Insert))
        {
            PlayerPrefs.SetInt("LastStateUnlocked", PlayerPrefs.GetInt("LastStateUnlocked") + 1);
            PlayerPrefs.Save();
            Reload();
        }
        if (gameObject.activeSelf && reload)
        {
            if (buttons.Length > 0)
            {
                for (int i = 0; i < buttons.Length; i++)
                {
                    GameObject level = buttons[i];

                    int current = i;
                    // last is LastStateUnlocked minus one, so with 3 unlocked, buttons 0 and 1
                    // show still, button 2 shows with its name animated, and the rest hide. Each
                    // button needs a child named "Name" with an Animator.
                    int last = PlayerPrefs.GetInt("LastStateUnlocked") - 1;
                    if (current < last)
                    {
                        level.SetActive(true);
                        level.transform.Find("Name").GetComponent<Animator>().enabled = false;
                    }
                    else if (current == last)
                    {
                        level.SetActive(true);
                        level.transform.Find("Name").GetComponent<Animator>().enabled = true;
                    }
                    else
                    {
                        level.SetActive(false);
                        level.transform.Find("Name").GetComponent<Animator>().enabled = false;
                    }
                }
            }
            // Cleared even when there are no buttons, so the next redraw waits for Reload.
            reload = false;
        }
    }

    public void Reload()
    {
        reload = true;
    }

    public void DisableAllAnimators()
    {
        for(int i = 0; i < buttons.Length; i++)
        {
            buttons[i].transform.Find("Name").GetComponent<Animator>().enabled = false;
        }
    }
}
