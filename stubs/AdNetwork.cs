// Stands in for the banner and interstitial ad network that AdsIntegration drives: a banner is
// shown or hidden, an interstitial loads at once and closes as soon as it is shown.
using System;
using UnityEngine;

namespace AdNetwork
{
    public static class Banner
    {
        public static void Show(string adUnitId)
        {
            Debug.Log("Banner shown");
        }

        public static void Hide()
        {
            Debug.Log("Banner hidden");
        }
    }

    public static class Interstitial
    {
        /// <summary>Whether the network has an ad to give; EMPTY_AD_NETWORKS or a test turns it off ("no fill").</summary>
        public static bool fill = !Engine.AdsEmpty("interstitial");

        static bool loaded;

        public static void Load(string adUnitId)
        {
            loaded = fill;
            Debug.Log(loaded ? "Interstitial loaded" : "Interstitial: no fill");
        }

        public static bool IsLoaded()
        {
            return loaded;
        }

        public static void Show(Action onClosed)
        {
            if (!loaded)
                return;

            loaded = false;
            Debug.Log("Interstitial shown");
            if (onClosed != null)
                onClosed();
        }
    }
}
