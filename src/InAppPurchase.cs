/*
 * Keeps one persistent instance that starts Google Play billing with the key, listens to the
 * billing events and applies successful purchases to PlayerPrefs. When billing is reported as
 * supported, the known SKUs are queried. A coin purchase adds its amount to TOTAL_COIN_KEY, saves,
 * and consumes the product so it can be bought again. remove_ads sets no_ads to 1, hides the
 * banner and hides a main menu button. Purchase starts the store flow for a given SKU.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class InAppPurchase : MonoBehaviour
{
	public static InAppPurchase Instance = null;
	public string key;
	
	private void Awake ()
	{
		if (Instance) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			Instance = this;
			
			// no_ads is set to 0 only when the key is missing, so a stored 1 from an earlier
			// purchase is kept.
			if (!PlayerPrefs.HasKey ("no_ads")) {
				PlayerPrefs.SetInt ("no_ads", 0);
				PlayerPrefs.Save ();
			}
		}
	}
	
	private void Start ()
	{		
		GoogleIAB.init (key);
			
		// Listen for all events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	private void billingSupportedEvent ()
	{ 
		string[] skulist = new string[] {"coins_3000", "coins_7500", "coins_15000", "coins_28000", "coins_35000", "coins_75000", "remove_ads"};
		GoogleIAB.queryInventory (skulist);
	}

	private void queryInventorySucceededEvent (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		
	}

	/// <summary>
	/// Each coin SKU adds the number in its name to TOTAL_COIN_KEY, e.g. coins_7500 on 1000 stored
	/// gives 8500. The total is saved before the product is consumed, and an unknown SKU changes
	/// nothing.
	/// </summary>
	private void purchaseSucceededEvent (GooglePurchase purchase)
	{
		if (purchase.productId == "coins_3000") {
			PlayerPrefs.SetInt ("TOTAL_COIN_KEY", PlayerPrefs.GetInt ("TOTAL_COIN_KEY") + 3000);
			PlayerPrefs.Save ();
			GoogleIAB.consumeProduct (purchase.productId);
		} else if (purchase.productId == "coins_7500") {
			PlayerPrefs.SetInt ("TOTAL_COIN_KEY", PlayerPrefs.GetInt ("TOTAL_COIN_KEY") + 7500);
			PlayerPrefs.Save ();
			GoogleIAB.consumeProduct (purchase.productId);
		} else if (purchase.productId == "coins_15000") {
			PlayerPrefs.SetInt ("TOTAL_COIN_KEY", PlayerPrefs.GetInt ("TOTAL_COIN_KEY") + 15000);
			PlayerPrefs.Save ();
			GoogleIAB.consumeProduct (purchase.productId);
		} else if (purchase.productId == "coins_28000") {
			PlayerPrefs.SetInt ("TOTAL_COIN_KEY", PlayerPrefs.GetInt ("TOTAL_COIN_KEY") + 28000);
			PlayerPrefs.Save ();
			GoogleIAB.consumeProduct (purchase.productId);
		} else if (purchase.productId == "coins_35000") {
			PlayerPrefs.SetInt ("TOTAL_COIN_KEY", PlayerPrefs.GetInt ("TOTAL_COIN_KEY") + 35000);
			PlayerPrefs.Save ();
			GoogleIAB.consumeProduct (purchase.productId);
		} else if (purchase.productId == "coins_75000") {
			PlayerPrefs.SetInt ("TOTAL_COIN_KEY", PlayerPrefs.GetInt ("TOTAL_COIN_KEY") + 75000);
			PlayerPrefs.Save ();
			GoogleIAB.consumeProduct (purchase.productId);
		} else if (purchase.productId == "remove_ads") {
			PlayerPrefs.SetInt ("no_ads", 1);
			PlayerPrefs.Save ();
			AdsIntegration.Instance.HideBanner ();
			// Hides child 9 of the main menu's second child; these indexes depend on the hierarchy
			// order.
			ScreenManager.GetChild ("Canvas", "MainMenuPanel").transform.GetChild (1)
						.GetChild (9).gameObject.SetActive (false);
		}
	}

	private void consumePurchaseSucceededEvent (GooglePurchase purchase)
	{		
	}

	private void purchaseFailedEvent (string error, int response)
	{
		
	}

	public static void Purchase (string sku)
	{
		GoogleIAB.purchaseProduct (sku);
	}
}
