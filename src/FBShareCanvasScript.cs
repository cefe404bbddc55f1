/*
 * A share popup: ShowPopup instantiates the FBShareCanvas prefab, Start marks it open with
 * GameManager's popups manager and sets its text, and either button clears that mark and destroys
 * it, with the share button calling MakeShare first.
 */
using UnityEngine;

/// <summary>
/// Offers to share the selfie of the given index.
/// </summary>
public class FBShareCanvasScript : PopupBaseScript
{
    public static void ShowPopup(int selfieIndex)
    {
        Instantiate(Resources.Load("FBShareCanvas", typeof(GameObject)));
    }

    void Start()
    {
        mPopupStartTime = Time.time;
        Singleton<GameManager>.Instance.popupsManager.FBSharePopupOpen = true;
        GeneralUtilsScript.ReplaceLocalizedText("FBShareText", LangScript.getString("FB_SHARE__SELFIE"));
    }

    private void Close()
    {
        Singleton<GameManager>.Instance.popupsManager.FBSharePopupOpen = false;
        Destroy(gameObject);
    }

    public void OnUIShareButtonPressed()
    {
        Singleton<FBUtils>.Instance.MakeShare();
        Close();
    }

    public void OnUICloseButtonPressed()
    {
        Close();
    }
}
