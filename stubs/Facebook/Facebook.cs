// Stand-in for the Facebook SDK (Facebook.Unity, Facebook.MiniJSON): no service here; the player is
// not logged in, shares are not posted, and each call is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.MiniJSON
{
    public static class Json { }
}

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("Facebook initialized");
            onInitComplete?.Invoke();
        }
        public static void ActivateApp() => Debug.Log("Facebook app activated");
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Debug.Log("Facebook event: " + logEvent + (valueToSum.HasValue ? " " + valueToSum : ""));
        public static void ShareLink(Uri contentURL) => Debug.Log("Facebook share: " + contentURL + " (not logged in, nothing posted)");
    }
}
