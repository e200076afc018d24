/*
 * Paints a row of wave buttons as passed, current or locked from the saved LastLevelUnlocked
 * count, and saves the current button's index as WaveIndex. Update repaints only when the reload
 * flag is set, which is on the first active frame and after Reload is called; Insert and F12
 * change the saved count directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveUnlocking : MonoBehaviour
{
    const int MaxLevel = 5;
    public GameObject[] buttons;
    bool reload = true;

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Insert))
        {
            PlayerPrefs.SetInt(DataList.LAST_LEVEL_UNLOCKED, PlayerPrefs.GetInt(DataList.LAST_LEVEL_UNLOCKED) + 1);
            PlayerPrefs.Save();
            Reload();
        }

        if(Input.GetKeyDown(KeyCode.F12))
        {
            // Not followed by Reload, so the buttons keep their old look until something else sets
            // the flag.
            PlayerPrefs.SetInt(DataList.LAST_LEVEL_UNLOCKED, 6);
            PlayerPrefs.Save();
        }

        if (gameObject.activeSelf)
        {
            // Written every frame while active.
            PlayerPrefs.SetInt("CalledFrom", 1);

            if (reload)
            {
                if (buttons.Length > 0)
                {
                    // Example with five buttons and a count of 2: buttons 0 and 1 are unlocked,
                    // button 2 is highlighted yellow and saved as WaveIndex 2, and buttons 3 and 4
                    // are locked. A count at or past the button count highlights none and leaves
                    // WaveIndex unchanged.
                    int lastLevelUnlocked = PlayerPrefs.GetInt(DataList.LAST_LEVEL_UNLOCKED);
                    for (int i = 0; i < buttons.Length; i++)
                    {
                        GameObject Obj = buttons[i];
                        ButtonTransition Btn = Obj.GetComponent<ButtonTransition>();
                        if (i < lastLevelUnlocked)
                        {
                            Obj.GetComponent<Image>().sprite = Btn.unpressed;
                            Obj.GetComponent<Animator>().enabled = false;
                            Obj.GetComponent<RectTransform>().sizeDelta = new Vector2(175, 175);
                            Btn.transform.GetChild(0).gameObject.SetActive(true);
                            Btn.locked = false;
                            // A button highlighted in an earlier pass loses its yellow once it is
                            // passed.
                            if (Btn.GetComponent<Image>().color == Color.yellow)
                            {
                                Btn.GetComponent<Image>().color = Color.white;
                            }
                        }
                        else if (i == lastLevelUnlocked)
                        {
                            // The current button keeps its Animator running, unlike the others.
                            Obj.GetComponent<Image>().sprite = Btn.unpressed;
                            Btn.GetComponent<Image>().color = Color.yellow;
                            Btn.transform.GetChild(0).gameObject.SetActive(true);
                            Btn.locked = false;
                            PlayerPrefs.SetInt(DataList.WAVE_INDEX, i);
                        }
                        else
                        {
                            Obj.GetComponent<Image>().sprite = Btn.lockedUnpressed;
                            Obj.GetComponent<Animator>().enabled = false;
                            Obj.GetComponent<RectTransform>().sizeDelta = new Vector2(175, 175);
                            Btn.transform.GetChild(0).gameObject.SetActive(false);
                            Btn.locked = true;
                        }
                    }
                }
                // Cleared so the painting runs once per request instead of every frame.
                reload = false;
            }
        }
    }

    public void Reload()
    {
        reload = true;
    }

    public void DisableAllAnimators()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Animator>().enabled = false;
            buttons[i].GetComponent<RectTransform>().sizeDelta = new Vector2(175, 175);
            buttons[i].GetComponent<Image>().color = Color.white;
        }
    }
}
