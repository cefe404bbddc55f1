using UnityEngine;

/// <summary>
/// The paywall of a chapter. A paid chapter opens and event__ucPart2P goes out; closing leaves
/// the chapter locked.
/// </summary>
public class BuyMoreContentCanvasScript : PopupBaseScript
{
    public enum ChapterTypeEnum { Chapter2, Chapter3 }

    public ChapterTypeEnum mChapter;

    public void OnUIBuyButtonPressed()
    {
        Singleton<MyIAPManager>.Instance.BuyProduct(MyIAPManager.PRODUCT_CHAPTER2, paid =>
        {
            if (paid && mChapter == ChapterTypeEnum.Chapter2)
            {
                Singleton<GameManager>.Instance.playerData.payment.part2Open = true;
                Singleton<GameManager>.Instance.SaveData();
                Destroy(gameObject);
                Singleton<EventManagerScript>.Instance.TriggerEvent("event__ucPart2P", null);
            }
        });
    }

    public void OnUICloseButtonPressed()
    {
        Destroy(gameObject);
    }
}
