/*
 * Tracks the bag's upgrade level and the cartridges loaded into it, keeping both in PlayerPrefs:
 * "Index" holds the level from -1 (no upgrade) to 3, "Bag" the loaded count, "BagCapacity" the
 * limit, "BulletStock" the unloaded stock and "TOTAL_COIN_KEY" the coin balance. Start restores
 * the saved level's visuals, Upgrade spends coins and advances one level, and AddCartridge moves
 * one cartridge from stock into the bag. The quantity field caches "Bag" and is refreshed through
 * ReadQuantity, which MonitorBag calls every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagManager : MonoBehaviour
{
    public GameObject[] bags;
    public GameObject[] bars;
    public GameObject[] coins;
    public GameObject[] others;
    private int quantity;
    private int index = -1;
    /// <summary>
    /// Gives the bag limit for each level; levels run up to 3, so this needs entries for indices 0
    /// to 3, as do bags and bars.
    /// </summary>
    public int[] capacities;

    public GameObject upgradeButton;
    public Text levelText;
    public Text capacityText;

    /// <summary>
    /// Chooses the price of the next upgrade by matching the saved capacity exactly: 7 costs 600,
    /// 15 costs 900, 20 costs 1500 and 50 costs 2000, while any other value, including a missing
    /// key read as 0, costs 300.
    /// </summary>
    public int GetRequiredCoins()
    {
        int current = PlayerPrefs.GetInt("BagCapacity");

        if (current == 7)
            return 600;
        if (current == 15)
            return 900;
        if (current == 20)
            return 1500;
        if (current == 50)
            return 2000;
        return 300;
    }

    public void ReadQuantity()
    {
        quantity = PlayerPrefs.GetInt("Bag");
    }

    void Start()
    {
        // A first run starts with a capacity of 7 and level -1, so nothing is restored below.
        if (!PlayerPrefs.HasKey("BagCapacity")) PlayerPrefs.SetInt("BagCapacity", 7);
        if (!PlayerPrefs.HasKey("Index")) PlayerPrefs.SetInt("Index", -1);

        quantity = PlayerPrefs.GetInt("Bag");
        index = PlayerPrefs.GetInt("Index");

        if (index > -1)
        {
            // A saved level above 3 is clamped to the last level, and the upgrade button is then
            // disabled.
            if (index >= 3)
            {
                index = 3;
                upgradeButton.GetComponent<Button>().interactable = false;
            }

            // Deactivates bags
            DeactivateOthers();

            // Upgrades bag automatically
            for (int i = 0; i < bags.Length; i++)
                bags[i].SetActive(false);
            bags[index].SetActive(true);

            // Bars light up cumulatively, one for every level reached, so level 2 shows bars 0, 1
            // and 2.
            for (int i = 0; i <= index; i++)
                bars[i].SetActive(true);

            for (int i = 0; i < coins.Length; i++)
                coins[i].SetActive(false);

            if (index > coins.Length - 1)
                return;
            coins[index].SetActive(true);

            // Update bag capacity
            PlayerPrefs.SetInt("BagCapacity", capacities[index]);
        }
    }

    void DeactivateOthers()
    {
        for (int i = 0; i < others.Length; i++)
            others[i].SetActive(false);
    }

    void Update()
    {
        // Shown one-based, so level -1 reads "0 / 4" and level 3 reads "4 / 4".
        levelText.text = (index + 1) + " / 4";
        capacityText.text = quantity + " / " + PlayerPrefs.GetInt("BagCapacity");
    }

    public void Upgrade()
    {
        int current = PlayerPrefs.GetInt("BagCapacity");

        // For the four listed capacities this deducts the price GetRequiredCoins reports; any
        // other capacity deducts nothing.
        if (current == 7)
            PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") - 600);
        else if (current == 15)
            PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") - 900);
        else if (current == 20)
            PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") - 1500);
        else if (current == 50)
            PlayerPrefs.SetInt("TOTAL_COIN_KEY", PlayerPrefs.GetInt("TOTAL_COIN_KEY") - 2000);

        index++;

        if (index >= 3)
        {
            index = 3;
            upgradeButton.GetComponent<Button>().interactable = false;
        }

        // Saved so that Start restores this level on the next load.
        PlayerPrefs.SetInt("Index", index);

        DeactivateOthers();

        // Next Bag
        for (int i = 0; i < bags.Length; i++)
            bags[i].SetActive(false);
        bags[index].SetActive(true);

        // Next Bullets
        for (int i = 0; i <= index; i++)
            bars[i].SetActive(true);

        // Next coins
        for (int i = 0; i < coins.Length; i++)
            coins[i].SetActive(false);

        if (index > coins.Length - 1)
            return;
        coins[index].SetActive(true);

        // Update bag capacity
        PlayerPrefs.SetInt("BagCapacity", capacities[index]);
    }

    public void AddCartridge()
    {
        int stock = PlayerPrefs.GetInt("BulletStock");

        // The limit is 7 before any upgrade and capacities[index] after it; for example, at level
        // 1 with capacities[1] set to 15 and 15 loaded, the bag is full. A full bag opens
        // StockLimitPopup once 100 or more are loaded, and UpgradeBagPopup otherwise.
        if (quantity >= (index == -1 ? 7 : capacities[index]))
        {
            GameObject popupGameObject = ScreenManager.GetChild("Canvas", quantity >= 100 ? "StockLimitPopup" : "UpgradeBagPopup");
            popupGameObject.SetActive(true);
            return;
        }
        // Checked after the capacity, so a full bag reports that even when the stock is also
        // empty.
        if (stock <= 0)
        {
            GameObject popupGameObject = ScreenManager.GetChild("Canvas", "BuyCartridgesPopup");
            popupGameObject.SetActive(true);
            return;
        }

        // One cartridge leaves BulletStock and enters Bag, so the sum of the two is kept.
        quantity++;
        PlayerPrefs.SetInt("BulletStock", PlayerPrefs.GetInt("BulletStock") - 1);
        PlayerPrefs.SetInt("Bag", quantity);
    }
}
