// Stands in for the Prime31 Google Play Games plugin (PlayGameServices, GPGManager): sign-in
// always succeeds, the best submitted score per leaderboard is kept, a board is shown as text.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class PlayGameServices
    {
        static bool signedIn;
        /// <summary>
        /// Scores live only in this static dictionary and are lost when the process ends, unlike
        /// Play Games, which keeps leaderboards on its servers.
        /// </summary>
        static Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void authenticate()
        {
            signedIn = true;
            Debug.Log("Play Games: signed in");
            GPGManager.AuthenticationSucceeded("player");
        }

        public static bool isSignedIn()
        {
            return signedIn;
        }

        public static void submitScore(string leaderboardId, long score, string scoreTag)
        {
            long best;
            if (!scores.TryGetValue(leaderboardId, out best) || score > best)
                scores[leaderboardId] = best = score;

            Debug.Log("Play Games: score " + score + " submitted to " + leaderboardId);
            Dictionary<string, object> result = new Dictionary<string, object>();
            result["leaderboardId"] = leaderboardId;
            result["score"] = best;
            GPGManager.SubmitScoreSucceeded(leaderboardId, result);
        }

        public static void showLeaderboard(string leaderboardId)
        {
            long best;
            scores.TryGetValue(leaderboardId, out best);
            Debug.Log("Leaderboard " + leaderboardId + ": " + best);
        }
    }

    public static class GPGManager
    {
        public static event Action<string> authenticationSucceededEvent;
        public static event Action<string> authenticationFailedEvent;
        public static event Action<string, string> submitScoreFailedEvent;
        public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;

        internal static void AuthenticationSucceeded(string playerId)
        {
            if (authenticationSucceededEvent != null)
                authenticationSucceededEvent(playerId);
        }

        internal static void SubmitScoreSucceeded(string leaderboardId, Dictionary<string, object> result)
        {
            if (submitScoreSucceededEvent != null)
                submitScoreSucceededEvent(leaderboardId, result);
        }
    }
}
