/*
 * Pages through shop bag panels one at a time and keeps the arrow buttons in step. ShowNext and
 * ShowPrevious move a clamped index and show only that bag, while Update sets the button
 * visibility each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBag : MonoBehaviour
{

    public GameObject[] bags;

    /// <summary>
    /// Starts at 0, and this class activates no bag until the first ShowNext or ShowPrevious call.
    /// </summary>
    int index = 0;
    public GameObject nextBagButton;
    public GameObject prevBagButton;
    public GameObject[] buttons;
    public GameObject bagNextButton;

    void DeactivateAll()
    {
        for (int i = 0; i < bags.Length; i++)
        {
            bags[i].SetActive(false);
        }
    }

    public void ShowNext()
    {
        index++;

        // Stops at the last bag, so pressing next there redisplays the same bag.
        if (index > (bags.Length - 1))
        {
            index = (bags.Length - 1);
        }

        DeactivateAll();
        bags[index].SetActive(true);
    }
    public void ShowPrevious()
    {
        index--;

        if (index < 0)
        {
            index = 0;
        }

        DeactivateAll();
        bags[index].SetActive(true);
    }

    void Update()
    {
        // Hides next on the last bag and hides previous on the first. Other bags show both arrows.
        if (index >= (bags.Length - 1))
        {
            nextBagButton.SetActive(false);
            prevBagButton.SetActive(true);
        }
        else if (index <= 0)
        {
            prevBagButton.SetActive(false);
            nextBagButton.SetActive(true);
        }
        else
        {
            nextBagButton.SetActive(true);
            prevBagButton.SetActive(true);
        }

        if (bagNextButton)
        {
            // The continue button appears only once the stored "Bag" value is above 0. An
            // unassigned button is skipped.
            if (PlayerPrefs.GetInt("Bag") > 0)
            {
                bagNextButton.SetActive(true);
            }
            else
            {
                bagNextButton.SetActive(false);
            }
        }
    }
}
