/*
 * Advances a bag level stored under the PlayerPrefs key named by data, from -1 for none up to
 * maximumLevel. Start restores the saved level's visuals. UpgradeBag moves up one level, saves it
 * and sets BagCapacity from the new bag's Bag component.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagUpgrade : MonoBehaviour
{
    public int maximumLevel;
    public GameObject[] others;
    public GameObject[] levels;
    public GameObject[] coins;
    public GameObject[] bags;
    public string data;
    public bool incremental;

    private int index = -1;

    public Bag CurrentBag
    {
        // With no upgrade, the first entry of others supplies the bag; otherwise bags[index] does.
        get { return this.index == -1 ? others[0].GetComponent<Bag>() : bags[index].GetComponent<Bag>(); }
    }

    void Start()
    {
        if (!PlayerPrefs.HasKey(data)) PlayerPrefs.SetInt(data, -1);

        index = PlayerPrefs.GetInt(data);

        if (index > -1)
        {
            if (index >= maximumLevel)
            {
                GetComponent<Button>().interactable = false;
            }

            DeactivateOthers();

            NextLevel();

            NextCoins();
            
            NextBag();
        }
    }

    public void UpgradeBag()
    {
        index++;

        // At maximumLevel the button disables itself, so bags needs an entry for every index up to
        // maximumLevel.
        if (index >= maximumLevel)
        {
            index = maximumLevel;
            GetComponent<Button>().interactable = false;
        }

        PlayerPrefs.SetInt(data, index);
        
        
        DeactivateOthers();

        NextLevel();

        NextCoins();

        NextBag();
        
        PlayerPrefs.SetInt("BagCapacity", bags[index].GetComponent<Bag>().capacity);
    }

    void DeactivateOthers()
    {
        // Deactivate Bags
        for (int i = 0; i < others.Length; i++)
            others[i].SetActive(false);
    }


    void NextLevel()
    {
        // Levels light up cumulatively, so index 2 shows levels 0, 1 and 2; NextCoins shows only
        // coins[index], or none past the end of coins.
        for (int i = 0; i <= index; i++)
            levels[i].SetActive(true);
    }

    void NextCoins()
    {
        for (int i = 0; i < coins.Length; i++)
            coins[i].SetActive(false);

        if (index > coins.Length - 1)
            return;
        coins[index].SetActive(true);
    }

    void NextBag()
    {
        for (int i = 0; i < bags.Length; i++)
            bags[i].SetActive(false);
        bags[index].SetActive(true);
    }
}
