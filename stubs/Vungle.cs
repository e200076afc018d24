// Stands in for the Vungle video ads plugin: an ad is available once initialised, and a played
// ad is watched to the end at once.
using System;
using UnityEngine;

public static class Vungle
{
    /// <summary>Whether the ad network has a video to give; EMPTY_AD_NETWORKS or a test turns it off.</summary>
    public static bool available = !Engine.AdsEmpty("vungle");

    static bool initialized;

    /// <summary>Raised when an ad closes, with whether it was watched to the end.</summary>
    public static event Action<bool> onAdFinishedEvent;

    public static void init(string appId)
    {
        initialized = true;
        Debug.Log("Vungle: initialised");
    }

    public static bool isAdvertAvailable()
    {
        return initialized && available;
    }

    public static void playAd()
    {
        if (!isAdvertAvailable())
        {
            Debug.Log("Vungle: no video");
            return;
        }

        Debug.Log("Vungle: video watched");
        if (onAdFinishedEvent != null)
            onAdFinishedEvent(true);
    }
}
