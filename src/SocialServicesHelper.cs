/*
 * Wraps PlayGamesPlatform. SignIn stores whether authentication succeeded as the player's auto
 * sign-in choice, saves the data and then raises event_socialSigninComplete with that result, so
 * listeners run after the save. The other calls pass straight through, and the result of reporting
 * achievement progress is discarded.
 */
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Google Play Games: sign-in and achievements.
/// </summary>
public class SocialServicesHelper : Singleton<SocialServicesHelper>
{
    protected SocialServicesHelper() {}

    public void SignIn(bool silent)
    {
        PlayGamesPlatform.Instance.Authenticate(success =>
        {
            GameManager.Instance.playerData.general.autoSigninGoogle = success;
            GameManager.Instance.SaveData();
            EventManagerScript.Instance.TriggerEvent("event_socialSigninComplete", success);
        }, silent);
    }

    public bool IsAuthenticated()
    {
        return PlayGamesPlatform.Instance.IsAuthenticated();
    }

    public void ShowAchievements()
    {
        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    public void MarkAchievment(string achievementId, double progress)
    {
        PlayGamesPlatform.Instance.ReportProgress(achievementId, progress, success => {});
    }
}
