/*
 * Drives one board position's look as it moves between empty, occupied, selected and optional,
 * using DOTween fades, moves and scales on its images. The current state decides what SetEmpty has
 * to undo, so each setter records it after starting its tweens. Reset runs from Start and is the
 * only place the ring's image array is filled, so it must run before the selection methods.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Screen51GamePositionScript : MonoBehaviour
{
    public Image SelectionCircleImage;
    public Image SelectoinOptionImage;
    public Image SelectoinCoinImage;

    /// <summary>
    /// The selection ring's images, gathered in Reset; they fade together as one ring.
    /// </summary>
    private Image[] mCircleImages;
    /// <summary>
    /// Kept so a new option fade can kill the running one and not fight over the alpha.
    /// </summary>
    private Tween mOptionImageTween;
    private StateEnum mState;
    public StateEnum State { get { return mState; } }

    public enum StateEnum
    {
        Empty=0,
        Occupied=1,
        Selected=2,
        Optional=3,
    }

    void Start()
    {
        Reset();    
    }

    public void SetSelected()
    {
        for(int i = 0; i < mCircleImages.Length; i++)
        {
            // Duration scales with how much alpha is left to gain, measured on
            // SelectionCircleImage: alpha 0 gives 0.3 s and alpha 0.5 gives 0.15 s, so an
            // interrupted fade finishes at the same rate.
            mCircleImages[i].DOFade(1.0f, (1.0f - SelectionCircleImage.color.a) * 0.3f);
        }

        mState = StateEnum.Selected;
    }

    public void SetOptional(float delay)
    {
        if (mOptionImageTween != null)
        {
            mOptionImageTween.Kill();
        }

        // Duration is gauged on the option image's own alpha, as the ring's fades are on the ring.
        mOptionImageTween = SelectoinOptionImage.DOFade(1.0f, (1.0f - SelectoinOptionImage.color.a) * 0.3f)
            .SetDelay(delay);

        mState = StateEnum.Optional;
    }

    public void SetOccupied(Vector2 originPosition, Vector2 middlePosition)
    {
        float duration = 0.5f;

        // Moving the position to the end of its siblings draws it on top of the other positions
        // while it travels.
        this.gameObject.transform.SetAsLastSibling();
        // Read before the jump to originPosition, so the hop can return here.
        Vector2 lastPosition = (this.gameObject.transform as RectTransform).anchoredPosition;

        SelectoinCoinImage.enabled = true;
        (this.gameObject.transform as RectTransform).anchoredPosition = originPosition;

        Sequence sequnce = DOTween.Sequence();
        // Two half-duration legs of 0.25 s each: origin to middle, then back to the saved
        // position.
        sequnce.Append((this.gameObject.transform as RectTransform).DOAnchorPos(middlePosition, duration / 2, false));
        sequnce.Append((this.gameObject.transform as RectTransform).DOAnchorPos(lastPosition, duration / 2, false));

        sequnce = DOTween.Sequence();
        // Two pulses of the coin to 1.3 scale, each step 0.125 s, filling the same 0.5 s as the
        // hop.
        sequnce.Append(SelectoinCoinImage.rectTransform.DOScale(1.3f, duration / 4));
        sequnce.Append(SelectoinCoinImage.rectTransform.DOScale(1.0f, duration / 4));
        sequnce.Append(SelectoinCoinImage.rectTransform.DOScale(1.3f, duration / 4));
        sequnce.Append(SelectoinCoinImage.rectTransform.DOScale(1.0f, duration / 4));

        mState = StateEnum.Occupied;
    }

    public void SetEmpty(float delay)
    {
        // Only what the current state showed is faded or hidden. An Empty position just keeps its
        // state, and delay is used only for the option fade.
        if (mState == StateEnum.Selected)
        {
            for (int i = 0; i < mCircleImages.Length; i++)
            {
                // Duration is proportional to the current alpha, e.g. 0.6 gives 0.18 s.
                mCircleImages[i].DOFade(0.0f, SelectionCircleImage.color.a * 0.3f);
            }
        }
        else if (mState == StateEnum.Optional)
        {
            if (mOptionImageTween != null)
            {
                mOptionImageTween.Kill();
            }

            mOptionImageTween = SelectoinOptionImage.DOFade(0.0f, SelectoinOptionImage.color.a * 0.3f)
                .SetDelay(delay);
        }
        else if (mState == StateEnum.Occupied)
        {
            SelectoinCoinImage.enabled = false;
        }

        mState = StateEnum.Empty;
    }

    public Vector2 GetPosition()
    {
        return (this.gameObject.transform as RectTransform).anchoredPosition;
    }

    public void MakeBlinkWinEffect()
    {
        // Blinks the option image three times, then fades it out over 1.5 s. The position's state
        // is left unchanged.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(SelectoinOptionImage.DOFade(1.0f, 0.1f));
        sequence.Append(SelectoinOptionImage.DOFade(0.0f, 0.1f)
            .SetDelay(0.1f));
        sequence.Append(SelectoinOptionImage.DOFade(1.0f, 0.1f)
            .SetDelay(0.1f));
        sequence.Append(SelectoinOptionImage.DOFade(0.0f, 0.1f)
            .SetDelay(0.1f));
        sequence.Append(SelectoinOptionImage.DOFade(1.0f, 0.1f)
            .SetDelay(0.1f));
        sequence.Append(SelectoinOptionImage.DOFade(0.0f, 1.5f)
            .SetDelay(0.1f));

        AudioManager.Instance.PlaySound(AudioManager.Sound_s51_sky_1_game_win);
    }

    public void Reset()
    {
        mState = StateEnum.Empty;

        SelectoinOptionImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        
        SelectoinCoinImage.enabled = false;

        // Fills the array used by SetSelected and SetEmpty. GetComponentsInChildren also returns
        // the ring's own Image.
        mCircleImages = SelectionCircleImage.GetComponentsInChildren<Image>();
        for (int i = 0; i < mCircleImages.Length; i++)
        {
            mCircleImages[i].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
    }
}
