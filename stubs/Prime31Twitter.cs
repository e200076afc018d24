// Stands in for the Prime31 Twitter plugin for Android (TwitterAndroid, TwitterManager): the
// login succeeds and a posted status is shown as text.
using System;
using UnityEngine;

namespace Prime31
{
    public static class TwitterAndroid
    {
        public static void init(string consumerKey, string consumerSecret, string callbackUrlScheme)
        {
            Debug.Log("Twitter: init");
        }

        public static void showLoginDialog(bool useExternalBrowser)
        {
            Debug.Log("Twitter: logged in");
            TwitterManager.LoginSucceeded("player");
        }

        public static void postStatusUpdate(string status)
        {
            Debug.Log("Twitter: posted \"" + status + "\"");
        }
    }

    public static class TwitterManager
    {
        public static event Action<string> loginSucceededEvent;
        public static event Action<string> loginFailedEvent;

        internal static void LoginSucceeded(string username)
        {
            if (loginSucceededEvent != null)
                loginSucceededEvent(username);
        }
    }
}
