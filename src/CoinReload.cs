using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors the saved coins, score and energy into whichever labels are assigned, every frame while
/// active.
/// </summary>
public class CoinReload : MonoBehaviour
{
    public Text coinText;
    public Text scoreText;
    public Text energyText;
    public GameObject energyPlusButton;

    private bool reload = true;

    void Update ()
    {
        if (gameObject.activeSelf)
        {
            if (coinText)
                coinText.text = PlayerPrefs.GetInt("TOTAL_COIN_KEY").ToString();
            
            if (scoreText)
                scoreText.text = PlayerPrefs.GetInt("TOTAL_SCORE_KEY").ToString();

            if (energyText)
            {
                energyText.text = PlayerPrefs.GetInt("Energy") + " / " + 7;

                // The plus button shows only while energy is below 7, and the activeSelf checks
                // call SetActive only when that changes. Whenever energyText is assigned,
                // energyPlusButton must be assigned too.
                if (PlayerPrefs.GetInt("Energy") >= 7)
                {
                    if (energyPlusButton.activeSelf)
                    {
                        energyPlusButton.SetActive(false);
                    }
                }
                else
                {
                    if (!energyPlusButton.activeSelf)
                    {
                        energyPlusButton.SetActive(true);
                    }
                }
            }
        }
	}
}
