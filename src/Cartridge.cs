/*
 * Builds a pending cartridge purchase. Add and Subtract change a count and its coin price without
 * touching PlayerPrefs, and both labels are refreshed after every change. GetCoins and
 * GetBulletsPurchased expose the totals, and Reset clears them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cartridge : MonoBehaviour
{
    public Text cartridgeText;
    public Text coinsText;
    public int coinsPerBullet;
    private int quantity;
    private int price;
    private bool reload = true;

    public void Reset()
    {
        quantity = 0;
        price = 0;
        cartridgeText.text = GetBulletsPurchased().ToString();
        coinsText.text = GetCoins().ToString();
    }

	public void Add()
    {
        int current = PlayerPrefs.GetInt("BulletStock");
        int add = current + quantity;
        // The saved stock plus the pending count may not pass 120: with 115 in stock, the fifth
        // add reaches 120 and the sixth opens StockLimitPopup.
        if(add >= 120)
        {
            GameObject popupGameObject = ScreenManager.GetChild("Canvas", "StockLimitPopup");
            popupGameObject.SetActive(true);
            return;
        }
	    quantity++;
	    price += coinsPerBullet;
        cartridgeText.text = GetBulletsPurchased().ToString();
        coinsText.text = GetCoins().ToString();
    }

    public void Subtract()
    {
        if (quantity <= 0)
            return;

        quantity--;
        price -= coinsPerBullet;
        cartridgeText.text = GetBulletsPurchased().ToString();
        coinsText.text = GetCoins().ToString();
    }

    public int GetCoins()
    {
        return price;
    }

    public int GetBulletsPurchased()
    {
        return quantity;
    }
}
