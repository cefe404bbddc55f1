using UnityEngine;

/// <summary>
/// The hint shop, opened when no hint of the pressed kind is left; its result goes out with the
/// event__buyPanelClosed event.
/// </summary>
public class HintsBuyCanvasScript : PopupBaseScript
{
    public enum CloseResultEnum { JustClose, HintsBought }

    void Start()
    {
        mPopupStartTime = Time.time;
        Singleton<GameManager>.Instance.popupsManager.HintBuyPopupOpen = true;
    }

    public static void ShowPopup(PauseMenuScript.HintTypeEnum hintType)
    {
        Instantiate(Resources.Load("HintsBuyCanvas", typeof(GameObject)));
    }

    private void Close(CloseResultEnum result)
    {
        Singleton<GameManager>.Instance.popupsManager.HintBuyPopupOpen = false;
        Destroy(gameObject);
        Singleton<EventManagerScript>.Instance.TriggerEvent("event__buyPanelClosed", result);
    }

    public void OnUIBuyButtonPressed()
    {
        Singleton<MyIAPManager>.Instance.BuyProduct(MyIAPManager.PRODUCT_HINTS, paid =>
        {
            if (paid)
            {
                Close(CloseResultEnum.HintsBought);
            }
        });
    }

    public void OnUICloseButtonPressed()
    {
        Close(CloseResultEnum.JustClose);
    }
}
