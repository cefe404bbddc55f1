// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): no service here; each event is logged.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class GameAnalytics : MonoBehaviour
    {
        /// <summary>
        /// The receipt and cart type are ignored here; the real SDK sends them with the purchase
        /// event.
        /// </summary>
        public static void SetCustomId(string customId) => Debug.Log("GameAnalytics user: " + customId);
        public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics event: " + eventName);
        public static void NewDesignEvent(string eventName, float eventValue) => Debug.Log("GameAnalytics event: " + eventName + " " + eventValue);
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt) =>
            Debug.Log("GameAnalytics business: " + currency + " " + amount + " " + itemType + " " + itemId);
    }
}
