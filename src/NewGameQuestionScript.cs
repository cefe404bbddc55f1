using UnityEngine;

/// <summary>
/// Asks before a new game or a chapter restart; the answer goes out as the bool of the
/// event_newGameQuestion event.
/// </summary>
public class NewGameQuestionScript : PopupBaseScript
{
    void Start()
    {
        mPopupStartTime = Time.time;
        Singleton<GameManager>.Instance.popupsManager.NewGameQuestionPopupOpen = true;
    }

    public static void ShowPopup()
    {
        Instantiate(Resources.Load("NewGameQuestionCanvas", typeof(GameObject)));
    }

    private void Close(bool answer)
    {
        Singleton<GameManager>.Instance.popupsManager.NewGameQuestionPopupOpen = false;
        Singleton<AnalyticsUtils>.Instance.SendScreenTiming(gameObject.name, (long)(Time.time - mPopupStartTime));
        Destroy(gameObject);
        Singleton<EventManagerScript>.Instance.TriggerEvent("event_newGameQuestion", answer);
    }

    public void OnUIYesButtonPressed()
    {
        Close(true);
    }

    public void OnUINoButtonPressed()
    {
        Close(false);
    }
}
