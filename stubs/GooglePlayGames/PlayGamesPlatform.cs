// Stand-in for Google Play Games (GooglePlayGames): no sign-in service here; the player is never signed in.
using System;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() { Debug.Log("PlayGamesPlatform activated"); return Instance; }
        public bool IsAuthenticated() => false;
        /// <summary>
        /// The silent flag is ignored and the callback gets false at once; the real platform tries
        /// a sign-in first.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            Debug.Log("PlayGamesPlatform sign-in: not signed in");
            callback(false);
        }
        public void ShowAchievementsUI() => Debug.Log("PlayGamesPlatform achievements: not signed in");
        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Debug.Log("PlayGamesPlatform achievement " + achievementId + ": not signed in");
            callback(false);
        }
    }
}
