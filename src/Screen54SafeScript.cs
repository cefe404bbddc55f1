/*
 * Runs a four-number combination-lock popup. The player holds the left or right arrow to spin a
 * wheel, and each release snaps the wheel to the nearest 30-degree notch, stores that notch as the
 * next digit and lights one safe light. After the fourth digit the entry is compared with the
 * stored code and a win or lose light sequence plays. The popup then scales out, destroys itself
 * and reports the result through the delegate given to SetOnClosed; the close button skips
 * straight to scaling out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;

using GAF.Core;

public class Screen54SafeScript : MonoBehaviour {

    /// <summary>
    /// SetOnClosed must be called before the popup finishes closing, since OnPopupOutFinished
    /// invokes this directly.
    /// </summary>
    private Screen54Manager.SafeClosedDelegate mSafeClosedDelegate;

    public RectTransform mWheelImage;
    public RectTransform mGameContainer;

    /// <summary>
    /// Needs at least four entries, because CheckEndOfTurn lights the entry at mCodeIndex for
    /// indexes 0 to 3.
    /// </summary>
    public Image[] mSafeLights;

    /// <summary>
    /// Stays false unless ShowWinSequence runs to its end, so closing by button or after a wrong
    /// code reports false.
    /// </summary>
    private bool mDidWin;

    private int mCodeIndex;
    /// <summary>
    /// -1 marks a digit not yet entered; entered digits are notches from 0 to 12.
    /// </summary>
    private int[] mCodeByUser = new int[4] { -1, -1, -1, -1 };
    private int[] mCodeCorrect = new int[4] { 4, 3, 6, 3 };

    private bool mLeftArrowDown;
    private bool mRightArrowDown;

    void Start() {
        for(int i = 0; i < mSafeLights.Length; i++) {
            mSafeLights[i].enabled = false;
        }

        mCodeIndex = 0;

        mGameContainer.transform.localScale = Vector2.zero;

        PopupIn();
    }


    /// <summary>
    /// Rotate takes degrees, so a held arrow turns the wheel 65 degrees per second; if both arrows
    /// are down, right wins.
    /// </summary>
    void Update() {
        if (mRightArrowDown) {
            mWheelImage.Rotate(Vector3.forward, Time.deltaTime * 65);
        } else if (mLeftArrowDown) {
            mWheelImage.Rotate(Vector3.forward, -Time.deltaTime * 65);
        }
    }



    private void PopupIn() {
        mGameContainer.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);

    }
    private void PopOut() {
        mGameContainer.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack).OnComplete(OnPopupOutFinished);
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so the delegate still runs after it.
    /// </summary>
    private void OnPopupOutFinished(){
        Destroy(gameObject);
        mSafeClosedDelegate(mDidWin);
    }


    public void SetOnClosed(Screen54Manager.SafeClosedDelegate safeClosedDelegate){
        mSafeClosedDelegate = safeClosedDelegate;
    }






    public void CheckEndOfTurn() {
        // Once four numbers are in, the popup is showing its result and takes no more.
        if (mCodeIndex == mCodeByUser.Length) {
            return;
        }

        // eulerAngles.z lies in [0, 360), so this yields 0 to 12 notches: 95 degrees gives 3.17,
        // rounded to 3, snapped to 90; 350 gives 11.67, rounded to 12, snapped to 360 and stored
        // as 12, not 0.
        float wheelAngle = mWheelImage.transform.eulerAngles.z;
        float wheelSteps = wheelAngle / 30;
        int safeRotationNumber = (int)Mathf.Round(wheelSteps);
        Debug.Log("safeNum: " + safeRotationNumber);

        mWheelImage.transform.eulerAngles = new Vector3(0, 0, 30 * safeRotationNumber);

        mCodeByUser[mCodeIndex] = safeRotationNumber;

        mSafeLights[mCodeIndex].enabled = true;
        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_3_light_single);

        mCodeIndex++;

        if (mCodeIndex == mCodeByUser.Length) {//entered 4 numbers


            if (mCodeByUser[0] == mCodeCorrect[0] &&
                mCodeByUser[1] == mCodeCorrect[1] &&
                mCodeByUser[2] == mCodeCorrect[2] &&
                mCodeByUser[3] == mCodeCorrect[3]) {
                StartCoroutine(ShowWinSequence());
            } else {
                StartCoroutine(ShowLoseSequence());
            }
             
        }

    }



    /// <summary>
    /// Blinks the lights three times over about one second, each wait at least as long as its 0.1 s
    /// fade, then marks the win and closes.
    /// </summary>
    IEnumerator ShowWinSequence() {

        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_3_win);

        for(int i = 0; i < mSafeLights.Length; i++) {
            mSafeLights[i].DOFade(0, 0.1f);
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < mSafeLights.Length; i++) {
            mSafeLights[i].DOFade(1, 0.1f);
        }
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < mSafeLights.Length; i++) {
            mSafeLights[i].DOFade(0, 0.1f);
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < mSafeLights.Length; i++) {
            mSafeLights[i].DOFade(1, 0.1f);
        }
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < mSafeLights.Length; i++) {
            mSafeLights[i].DOFade(0, 0.1f);
        }
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < mSafeLights.Length; i++) {
            mSafeLights[i].DOFade(1, 0.1f);
        }
        yield return new WaitForSeconds(0.3f);


        mDidWin = true;
        PopOut();
    }




    /// <summary>
    /// Waits 0.3 s, fades every light out over 0.1 s, then closes after 0.5 s with mDidWin still
    /// false.
    /// </summary>
    IEnumerator ShowLoseSequence() {

        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_3_wrong);

        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < mSafeLights.Length; i++) {
            mSafeLights[i].DOFade(0, 0.1f);
        }
        yield return new WaitForSeconds(0.5f);

        PopOut();
    }







    public void OnUICloseButtonPressed() {
        PopOut();
    }


    /// <summary>
    /// Every release enters a digit, even a tap that left the wheel in place, which records the
    /// current notch.
    /// </summary>
    public void OnUILeftArrowUp() {
        mLeftArrowDown = false;
        Singleton<AudioManager>.Instance.StopSound2();
        CheckEndOfTurn();
    }

    public void OnUILeftArrowDown() {
        mLeftArrowDown = true;
        Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s54_sky_3_roll_loop, true, 0, 0.3f, 1.0f);
    }


    public void OnUIRightArrowUp() {
        mRightArrowDown = false;
        Singleton<AudioManager>.Instance.StopSound2();
        CheckEndOfTurn();
    }
    public void OnUIRightArrowDown() {
        mRightArrowDown = true;
        Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s54_sky_3_roll_loop, true, 0, 0.3f, 1.0f);
   }




}
