/*
 * Loads the PictureHintCanvas prefab, gives its Image the sprite "PicHints/PicHint" plus the
 * index, and marks the picture-hint popup open in Start. The close button clears that flag,
 * destroys the popup and only then raises event__pictureHintPopupClosed, so listeners already see
 * the popup closed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the picture hint of the given id ("PicHints/PicHintN").
/// </summary>
public class PictureHintCanvasScript : PopupBaseScript
{
    public static void ShowPopup(int picHintIndex)
    {
        GameObject popup = Instantiate(Resources.Load("PictureHintCanvas", typeof(GameObject))) as GameObject;
        popup.GetComponent<Image>().sprite = Resources.Load<Sprite>("PicHints/PicHint" + picHintIndex);
        Debug.Log("Picture hint shown: " + picHintIndex);
    }

    void Start()
    {
        mPopupStartTime = Time.time;
        Singleton<GameManager>.Instance.popupsManager.PictureHintPopupOpen = true;
    }

    public void OnUICloseButtonPressed()
    {
        Singleton<GameManager>.Instance.popupsManager.PictureHintPopupOpen = false;
        Destroy(gameObject);
        Singleton<EventManagerScript>.Instance.TriggerEvent("event__pictureHintPopupClosed", null);
    }
}
