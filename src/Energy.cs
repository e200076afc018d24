/*
 * Builds a pending energy purchase on top of the saved "Energy". Reload makes the next active
 * frame start the count at the saved value with a price of 0, and Add and Subtract then step the
 * count and the price.
 */
using UnityEngine;
using UnityEngine.UI;

public class Energy : MonoBehaviour
{
    public Text energyText;
    public Text coinsText;
    public int pricePerEnergy;
    private int quantity;
    private int price;
    private bool reload = true;

    public void Reload()
    {
        reload = true;
    }

	/// <summary>
	/// Clears the count and price without redrawing the labels.
	/// </summary>
	public void Reset()
    {
        quantity = 0;
        price = 0;
    }

    void Update()
    {
        if (gameObject.activeSelf && reload)
        {
            int energy = PlayerPrefs.GetInt("Energy");
            quantity = energy;
            price = 0;
            energyText.text = energy + " / 7";
            coinsText.text = "0";
            reload = false;
        }
    }

    public void Add()
    {
        // Capped at 7, and Subtract never goes below the saved value, so only bought units come
        // off: with 4 saved and pricePerEnergy 50, three adds reach 7 for 150 coins.
        if (quantity >= 7)
            return;
        quantity++;
        price += pricePerEnergy;
        energyText.text = GetEnergiesPurchased() + " / " + 7;
        coinsText.text = GetCoins().ToString();
    }

    public void Subtract()
    {
        if(quantity <= PlayerPrefs.GetInt("Energy"))
            return;
        quantity--;
        price -= pricePerEnergy;
        energyText.text = GetEnergiesPurchased() + " / " + 7;
        coinsText.text = GetCoins().ToString();
    }

    public int GetCoins()
    {
        return price;
    }

    public int GetEnergiesPurchased()
    {
        return quantity;
    }
}
