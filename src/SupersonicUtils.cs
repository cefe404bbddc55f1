/*
 * Initialize only logs whether Unity Ads reports an ad ready; it shows no ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The game's ads.
/// </summary>
public class SupersonicUtils : Singleton<SupersonicUtils>
{
    protected SupersonicUtils() {}

    public void Initialize()
    {
        Debug.Log("Ads ready: " + Advertisement.IsReady());
    }
}
