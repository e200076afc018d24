/*
 * Refills "Energy" up to 10 over time, one unit per refillTime seconds, and keeps a single
 * instance alive across scenes. Start credits the time since the saved period began, Update counts
 * down the running period, and quitting saves when that period began.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class LiveTime : MonoBehaviour
{
    public Text text;
    public int refillTime;
    private float timeLeft;

    void Awake()
    {
        // Any later copy destroys itself, so only the first instance keeps counting.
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
        timeLeft = refillTime;

        DateTime now = DateTime.Now;

        // Time holds DateTime.ToBinary of the moment the running refill period began. A first
        // start has none saved and counts as a long absence.
        Int64 saved = Convert.ToInt64(PlayerPrefs.GetString("Time", "0"));

        DateTime past = DateTime.FromBinary(saved);

        TimeSpan difference = now.Subtract(past);

        double secondsElapsed = difference.TotalSeconds;

        int totalLife = 10;
        int current = PlayerPrefs.GetInt("Energy");
        int missing = totalLife - current;
        // Counts whole periods elapsed, capped at the missing amount: with refillTime 300, energy
        // 6 and 700 seconds away, 2 units are added and 100 seconds come off the current period.
        int refills = (int)(secondsElapsed / refillTime);
        if (refills > missing)
            refills = missing;
        int finalValue = current + refills;

        // A clock set back gives negative seconds and negative refills; if these would take the
        // total below zero, nothing is saved.
        if (finalValue < 0)
            return;
            
        // An absence of 3000 seconds or more fills energy to 10 whatever refillTime is, and the
        // countdown is left at a full period.
        if (secondsElapsed >= 3000)
        {
            PlayerPrefs.SetInt("Energy", 10);
        }
        else
        {
            PlayerPrefs.SetInt("Energy", finalValue);
            timeLeft -= (float)(secondsElapsed % refillTime);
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
            timeLeft -= Time.deltaTime;

            if (timeLeft <= 0)
            {
                timeLeft = refillTime;
                int life = PlayerPrefs.GetInt("Energy");
                life++;
                if (life >= 10) life = 10;
                PlayerPrefs.SetInt("Energy", life);
            }
        }

        if (text)
        {
            text.text = ((int)(timeLeft / 60)).ToString("00") + " : " + ((int)(timeLeft % 60)).ToString("00");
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
        DateTime began = now.AddSeconds(timeLeft - refillTime);

        PlayerPrefs.SetString("Time", began.ToBinary().ToString());
    }

    public static LiveTime Instance = null;
}
