using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The game's Facebook calls: start-up, the play-time event and sharing.
/// </summary>
public class FBUtils : Singleton<FBUtils>
{
    // Set when the game was opened from a Facebook deep link, until the main menu acts on it.
    public bool deepLinkActivated = false;

    protected FBUtils() {}

    public void Initialize()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(FB.ActivateApp);
        }
        else
        {
            FB.ActivateApp();
        }
    }

    public bool IsInitialized()
    {
        return FB.IsInitialized;
    }

    public void SendUserPlayedMinTimeEvent(float minTimeSec)
    {
        FB.LogAppEvent("UserPlayedMinTime", minTimeSec);
    }

    public void MakeShare()
    {
        FB.ShareLink(new System.Uri(AppConfigurationScript.FACEBOOK_LIKE_URL));
    }
}
