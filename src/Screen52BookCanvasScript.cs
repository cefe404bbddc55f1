/*
 * Shows a four-page picture book as a popup. Start finds its parts by name and tweens the book in.
 * The arrow handlers move a page index from 0 to 3, load the matching sprite, and enable or
 * disable the buttons at each end. Closing tweens the book out, then destroys this object and
 * calls the stored delegate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Screen52BookCanvasScript : MonoBehaviour {

    private GameObject mBookContainer;
    private Image mBookCurrentImage;
    private int mCurrentPageIndex = 0;

    public Button LeftButton;
    public Button RightButton;

    private Screen52Manager.BookClosedDelegate mBookCloseDelegate;

    void Start() {
        mBookContainer = GameObject.Find("BookContainer");
        mBookCurrentImage = GameObject.Find("BookCurrentImage").GetComponent<Image>();

        // The book starts at zero scale so that PopupIn can grow it to 1.7.
        mBookContainer.transform.localScale = Vector2.zero;

        LeftButton.interactable = false;

        PopupIn();
    }

    void PopupIn() {
        mBookContainer.transform.DOScale(1.7f, 0.3f).SetEase(Ease.OutBack);
    }

    void PopOut() {
        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s52_sky_2_book_closeBook);

        mBookContainer.transform.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(OnPopupOutFinished);
    }

    void OnPopupOutFinished() {
        Destroy(gameObject);

        // This delegate must be set through SetOnBookClosed first, or the call throws.
        mBookCloseDelegate();
    }

    public void OnUIBookRightArrowPress() {
        // Index 3 is the fourth and last page.
        if (mCurrentPageIndex < 3) {
            mCurrentPageIndex++;
            if (mCurrentPageIndex == 3) {
                RightButton.interactable = false;
            }
            ShowCurrentPage();
        }

        LeftButton.interactable = true;
    }

    public void OnUIBookLefttArrowPress() {
        if (mCurrentPageIndex > 0) {
            mCurrentPageIndex--;
            if (mCurrentPageIndex == 0) {
                LeftButton.interactable = false;
            }
            ShowCurrentPage();
        }

        RightButton.interactable = true;
    }
    
    void ShowCurrentPage() {
        // Index 2 loads "book52/pages0003".
        mBookCurrentImage.sprite = Resources.Load<Sprite>("book52/pages000" + (mCurrentPageIndex + 1).ToString());

        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s52_sky_2_book_turnPage);
    }

    public void OnUIBookClosePress() {
        PopOut();
    }

    public void SetOnBookClosed(Screen52Manager.BookClosedDelegate bookCloseDelegate) {
        mBookCloseDelegate = bookCloseDelegate;
    }
}
