// Stands in for Unity Ads (UnityEngine.Advertisements): ready once initialised, and a shown video
// is watched to the end at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>Whether the ad network has a video to give; EMPTY_AD_NETWORKS or a test turns it off.</summary>
        public static bool available = !Engine.AdsEmpty("unityads");

        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("Unity Ads: initialised");
        }

        public static bool IsReady()
        {
            return initialized && available;
        }

        public static void Show()
        {
            Debug.Log(IsReady() ? "Unity Ads: video shown" : "Unity Ads: no video");
        }

        public static void Show(string placementId, ShowOptions options)
        {
            bool ready = IsReady();
            Debug.Log(ready ? "Unity Ads: video " + placementId + " watched" : "Unity Ads: no video");
            if (options != null && options.resultCallback != null)
                options.resultCallback(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
