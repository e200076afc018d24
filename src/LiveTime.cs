using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Persistent singleton that refills energy on a timer, including time passed while the app was
/// closed.
/// </summary>
public class LiveTime : MonoBehaviour
{
    public Text text;
    public int refillTime;
    private float elapsed;

    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
    }

    void Start()
    {
        elapsed = refillTime;

        DateTime now = DateTime.Now;

        // Time holds DateTime.ToBinary of the moment the running refill period began. A first
        // start has none saved and counts as a long absence.
        Int64 temp = Convert.ToInt64(PlayerPrefs.GetString("Time", "0"));

        DateTime past = DateTime.FromBinary(temp);

        TimeSpan difference = now.Subtract(past);

        double secondsElapsed = difference.TotalSeconds;

        int totalLife = 10;
        int current = PlayerPrefs.GetInt("Energy");
        int r = totalLife - current;
        // Whole refill periods elapsed, capped so energy does not exceed 10; e.g. 250 s with
        // refillTime 100 at energy 8 gives +2.
        int i = (int)(secondsElapsed / refillTime);
        if (i > r)
            i = r;
        int finalValue = current + i;

        if (finalValue < 0)
            return;
            
        // 3000 s or more away fills energy regardless of refillTime.
        if (secondsElapsed >= 3000)
        {
            PlayerPrefs.SetInt("Energy", 10);
        }
        else
        {
            PlayerPrefs.SetInt("Energy", finalValue);
            elapsed -= (float)(secondsElapsed % refillTime);
        }

        if (PlayerPrefs.GetInt("Energy") <= 0)
        {
            PlayerPrefs.SetInt("Energy", 0);
        }
    }

    void Update()
    {
        if (PlayerPrefs.GetInt("Energy") < 10)
        {
            elapsed -= Time.deltaTime;

            if (elapsed <= 0)
            {
                elapsed = refillTime;
                int life = PlayerPrefs.GetInt("Energy");
                life++;
                if (life >= 10) life = 10;
                PlayerPrefs.SetInt("Energy", life);
            }
        }

        if (text)
        {
            text.text = ((int)(elapsed / 60)).ToString("00") + " : " + ((int)(elapsed % 60)).ToString("00");
        }
    }

    void OnApplicationQuit()
    {
        SaveTime();
    }


    /// <summary>
    /// Saves when the running refill period began, not the quit time.
    /// </summary>
    void SaveTime()
    {
        DateTime now = DateTime.Now;
        DateTime began = now.AddSeconds(elapsed - refillTime);

        PlayerPrefs.SetString("Time", began.ToBinary().ToString());
    }

    public static LiveTime Instance = null;
}
