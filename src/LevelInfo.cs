using UnityEngine;

/// <summary>
/// Pages through the duck panel's pages one at a time; exactly one page is active.
/// </summary>
public class LevelInfo : MonoBehaviour
{
    public GameObject[] levels;

    int index = 0;

    void DeactivateAll()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetActive(false);
        }
    }

    public void NextLevel()
    {
        index++;

        if (index > (levels.Length - 1))
        {
            index = (levels.Length - 1);
        }

        DeactivateAll();
        levels[index].SetActive(true);
    }

    public void PreviousLevel()
    {
        index--;

        if (index < 0)
        {
            index = 0;
        }

        DeactivateAll();
        levels[index].SetActive(true);
    }
}
