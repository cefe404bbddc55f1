/*
 * Runs the in-game HUD overlay that survives scene loads: a pause panel that freezes time and
 * audio, a sound toggle, binocular and picture hint buttons spent from the player's hint counts, a
 * hint tutorial highlight, a selfie camera button and a loading picture chosen per screen. Start
 * finds each UI element by name, applies state that callers set before it ran, and subscribes to
 * language updates. Whenever a popup covers the HUD (pause, hint purchase, picture hint), the
 * hint-button visibility is saved into the mNeedToReturn flags and restored when that popup
 * closes. Update fades the hint buttons from countdown timers that the Set...HintActive methods
 * restart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using GAF.Events;


public class PauseMenuScript : MonoBehaviour
{
    public enum HintTypeEnum
    {
        Binocular,
        Picture
    }

    /// <summary>
    /// Hint kind that opened the purchase popup; OnBuyPanelClosed reads it to decide which count a
    /// purchase adds to.
    /// </summary>
    private HintTypeEnum mHintType;

    private GameObject mPausePanel;

    private Text mSoundText;
    private Image mSoundImage;
    private Image mWaitingImage;
    private GameObject mWaitingImagePanel;


    private GameObject mPausePressImage;

    private Sprite mSoundOnSprite;
    private Sprite mSoundOffSprite;

    private Text mBHintText;
    private Text mPicHintText;
    private Image mPicHintImage;
    private Image mBHintImage;

    private GameObject mSelfieImage;

    private string mSoundOnText;
    private string mSoundOffText;

    /// <summary>
    /// Whether each hint button is usable; only SetPicHintActive and SetBinocularHintActive change
    /// these, and the press handlers do nothing while they are false.
    /// </summary>
    private bool mPicHintActivated = false;
    private bool mBHintActivated = false;
    private Vector2 mOriginalPicHintPosition;
    private Vector2 mOriginalBHintPosition;

    private bool mHintBButtonVisible;
    private bool mHintPicButtonVisible;

    /// <summary>
    /// Seconds left in a hint button's fade, counted down in Update; zero means no fade is running.
    /// </summary>
    private float mPicHintTimer = 0;
    private float mBHintTimer = 0;

    /// <summary>
    /// Visibility saved when a popup hides the hint buttons, so the matching close handler can put
    /// them back exactly as they were.
    /// </summary>
    private bool mNeedToReturnBHintButton = false;
    private bool mNeedToReturnPicHintButton = false;

    /// <summary>
    /// Holds a PauseButtonEnabled request made before Start has found the pause image; Start
    /// applies it.
    /// </summary>
    private bool mPauseImageInitialStateEnabled;

    private Image mBehindHintsPanel;
    private Image mHintCircleImage;
    private Text mHintReminderText;
    private Image mHintReminderImage;

    private Animator mAnimator;

    /// <summary>
    /// Set when a picture hint is shown during the tutorial highlight, so closing that popup raises
    /// the tutorial-finished event once.
    /// </summary>
    private bool mNeedToSendTutorialFinishEvent = false;

    /// <summary>
    /// Set by each language update and cleared on pause, so the pause panel texts are refreshed
    /// again before the panel is shown.
    /// </summary>
    private bool mlanguageHasChanged = false;

    /// <summary>
    /// Selfie index from the last EnableSelfieImage call that showed the camera;
    /// OnUISelfieImagePressed passes it to the share popup.
    /// </summary>
    private int mSelfieIndex;

    /// <summary>
    /// Next forest loading picture; ShowWaitingImage cycles it through 8, 9, 10 and 11, and its
    /// value is kept between calls.
    /// </summary>
    private int mForestPicIndexCounter = 8;



    void Awake()
    {   
        // The overlay is kept alive across scene loads, so Start runs and the language listener is
        // registered only once.
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {
        mAnimator = GetComponent<Animator>();

      	mBHintText = GameObject.Find("BHintText").GetComponent<Text>();
        mPicHintText = GameObject.Find("PicHintText").GetComponent<Text>();
        mPausePressImage = GameObject.Find("PausePressImage");
		// Applies any state PauseButtonEnabled stored while this reference was still null.
		mPausePressImage.SetActive(mPauseImageInitialStateEnabled);
		// Counters show the saved hint counts at startup; the press, buy and Set...Active handlers
		// keep them up to date afterwards.
		mBHintText.text = Singleton<GameManager>.Instance.playerData.payment.bHintCount.ToString();
		mPicHintText.text = Singleton<GameManager>.Instance.playerData.payment.picHintCount.ToString();

		mSelfieImage = GameObject.Find("SelfieImage");

		mBHintImage = GameObject.Find("BHintImage").GetComponent<Image>();
		mPicHintImage = GameObject.Find("PicHintImage").GetComponent<Image>();
		mPicHintImage.sprite = Resources.Load<Sprite>("PicHintWithXOn");

		// Selfie camera children start hidden; EnableSelfieImage turns them on.
		GeneralUtilsScript.ActivateChildren(mSelfieImage, false);

		mOriginalPicHintPosition = (mPicHintImage.gameObject.transform as RectTransform).anchoredPosition;
		mOriginalBHintPosition = (mBHintImage.gameObject.transform as RectTransform).anchoredPosition;

		// The binocular button and its counter start disabled, and nothing in this class enables
		// them again.
		mBHintImage.enabled = false;
		mBHintText.enabled = false;
		// Uses a picture-hint visibility that ShowHintButtons may have stored before Start.
		mPicHintText.enabled = mHintPicButtonVisible;

        mSoundOnSprite = Resources.Load<Sprite>("sound_on");
        mSoundOffSprite = Resources.Load<Sprite>("sound_off");
      
        mPausePanel = GameObject.Find("PausePanel");  

        mSoundText = GameObject.Find("SoundText").GetComponent<Text>();
        mSoundImage = GameObject.Find("SoundImage").GetComponent<Image>();

        mWaitingImage = GameObject.Find("WaitingImage").GetComponent<Image>();
        mWaitingImagePanel = GameObject.Find("WaitingImagePanel");
        mWaitingImagePanel.SetActive(false);


        // The sound icon matches the saved setting; its label is set in OnLanguageUpdated below
        // once the localized strings are loaded.
        mSoundImage.sprite = !Singleton<GameManager>.Instance.playerData.general.soundsEnabled ? mSoundOffSprite : mSoundOnSprite;

        mBehindHintsPanel = GameObject.Find("BehideHintsPanel").GetComponent<Image>();
        mBehindHintsPanel.enabled = false;


        mHintCircleImage = GameObject.Find("HintCircleImage").GetComponent<Image>();
        mHintCircleImage.enabled = false;

        mHintReminderImage = GameObject.Find("HintReminderImage").GetComponent<Image>();
        mHintReminderImage.enabled = false;

        mHintReminderText = GameObject.Find("HintReminderText").GetComponent<Text>();
        mHintReminderText.enabled = false;

        mPausePanel.SetActive(false);

		// Both hint buttons start hidden unless ShowHintButtons asked for the picture hint before
		// Start. Callers show them later through ShowHintButtons or the tutorial.
		ShowHintButtons(false, mHintPicButtonVisible);   

        // Loads all localized texts right away, which also sets mlanguageHasChanged, so the first
        // pause refreshes them once more.
        OnLanguageUpdated(null);

        Singleton<EventManagerScript>.Instance.StartListening("event_languageUpdated", OnLanguageUpdated);
    }

    /// <summary>
    /// Reloads the sound labels and replaces the localized texts by element name; used both as the
    /// event_languageUpdated handler and directly, with a null argument.
    /// </summary>
    void OnLanguageUpdated(object obj)
    {
        mlanguageHasChanged = true;
        mSoundOnText = LangScript.getString("PAUSE_MENU__SOUND_ON");
        mSoundOffText = LangScript.getString("PAUSE_MENU__SOUND_OFF");

        GeneralUtilsScript.ReplaceLocalizedText("MenuText", LangScript.getString("PAUSE_MENU__MAIN_MENU"));
        GeneralUtilsScript.ReplaceLocalizedText("ProgressNotSavedText", LangScript.getString("PAUSE_MENU__SOME_CHANGES_MAY_NOT_BE_SAVED"));
        GeneralUtilsScript.ReplaceLocalizedText("ContinueText", LangScript.getString("PAUSE_MENU__CONTINUE"));
        GeneralUtilsScript.ReplaceLocalizedText("HintReminderText", LangScript.getString("PAUSE_MENU__DONT_FORGET_HINTS"));
        GeneralUtilsScript.ReplaceLocalizedText("SelfieText", LangScript.getString("FB_SHARE__SELFIE"));

        mSoundText.text = !Singleton<GameManager>.Instance.playerData.general.soundsEnabled ? mSoundOffText : mSoundOnText;
    }

    
    // Update is called once per frame
    void Update()
    {
        

        // Escape acts as a pause toggle in every scene except "Scene1": it closes an open pause
        // panel, and otherwise opens it only when none of the listed popups is showing.
        if (Input.GetKeyDown(KeyCode.Escape) && SceneManager.GetActiveScene().name != "Scene1")
        {
            if (Singleton<GameManager>.Instance.popupsManager.PausePopupOpen)
            {
                OnContinuePressed();
            }
            else if (!Singleton<GameManager>.Instance.popupsManager.HintBuyPopupOpen &&
                !Singleton<GameManager>.Instance.popupsManager.PictureHintPopupOpen && 
                !Singleton<GameManager>.Instance.popupsManager.FBSharePopupOpen && 
                !Singleton<GameManager>.Instance.popupsManager.RateUsPopupOpen &&
                !Singleton<GameManager>.Instance.popupsManager.PCTmpEndGamePopupOpen)
                OnPuasePressed();
        }
        

        // Fades the binocular button over HINT_ICONS_SHOW_TIME. Because Time.deltaTime is scaled,
        // the fade stops while Time.timeScale is 0 during pause.
        if (mBHintTimer > 0)
        {
            mBHintTimer -= Time.deltaTime;
            if (mBHintTimer <= 0)
            {
                mBHintTimer = 0;
            }

            // Ratio runs from 1 down to 0. When activated, alpha = 1 - ratio/2 rises from 0.5 to
            // 1; when deactivated, 0.5 + ratio/2 falls from 1 to 0.5. At halfway (ratio 0.5) this
            // gives 0.75 in both cases, and on the frame the timer is clamped to 0 the end value
            // is set exactly.
            float opasityDiff = mBHintTimer / AppConfigurationScript.HINT_ICONS_SHOW_TIME;
            if (mBHintActivated)
            {
                mBHintImage.color = new Color(mBHintImage.color.r, mBHintImage.color.g, mBHintImage.color.b, 1 - opasityDiff / 2);
                mBHintText.color = new Color(mBHintText.color.r, mBHintText.color.g, mBHintText.color.b, 1 - opasityDiff / 2);
            }
            else
            {
                mBHintImage.color = new Color(mBHintImage.color.r, mBHintImage.color.g, mBHintImage.color.b, 0.5f + opasityDiff / 2);
                mBHintText.color = new Color(mBHintText.color.r, mBHintText.color.g, mBHintText.color.b, 0.5f + opasityDiff / 2);
            }
        }

        // Same fade as above for the picture hint button and its counter.
        if (mPicHintTimer > 0)
        {
            mPicHintTimer -= Time.deltaTime;
            if (mPicHintTimer <= 0)
            {
                mPicHintTimer = 0;
            }


            float opasityDiff = mPicHintTimer / AppConfigurationScript.HINT_ICONS_SHOW_TIME;
            if (mPicHintActivated)
            {
                mPicHintImage.color = new Color(mPicHintImage.color.r, mPicHintImage.color.g, mPicHintImage.color.b, 1 - opasityDiff / 2);
                mPicHintText.color = new Color(mPicHintText.color.r, mPicHintText.color.g, mPicHintText.color.b, 1 - opasityDiff / 2);
            }
            else
            {
                mPicHintImage.color = new Color(mPicHintImage.color.r, mPicHintImage.color.g, mPicHintImage.color.b, 0.5f + opasityDiff / 2);
                mPicHintText.color = new Color(mPicHintText.color.r, mPicHintText.color.g, mPicHintText.color.b, 0.5f + opasityDiff / 2);
            }
        }
    }

    /// <summary>
    /// Hint visibility is saved before the buttons are hidden; OnContinuePressed restores it.
    /// Time.timeScale 0 also freezes the Update fade timers until the game resumes.
    /// </summary>
    public void OnPuasePressed()
    {
        mNeedToReturnBHintButton = mHintBButtonVisible;
        mNeedToReturnPicHintButton = mHintPicButtonVisible;
        ShowHintButtons(false, false);
       
        Singleton<GameManager>.Instance.popupsManager.PausePopupOpen = true;
        mPausePanel.SetActive(true);
        Singleton<AudioManager>.Instance.PauseAllSounds();
        Time.timeScale = 0;

        // Texts that changed while the panel was hidden are reapplied now that it is active.
        if(mlanguageHasChanged)
        {
            OnLanguageUpdated(null);
            mlanguageHasChanged = false;
        }
    }


    /// <summary>
    /// Flips and saves the sound setting. Turning sound off pauses all sounds and stops the music;
    /// turning it on only resumes background music.
    /// </summary>
    public void OnSoundPressed()
    {
        Singleton<GameManager>.Instance.playerData.general.soundsEnabled = !Singleton<GameManager>.Instance.playerData.general.soundsEnabled;
        Singleton<GameManager>.Instance.SaveData();
        if (!Singleton<GameManager>.Instance.playerData.general.soundsEnabled)
        {
            Singleton<AudioManager>.Instance.PauseAllSounds();
            Singleton<AudioManager>.Instance.StopBackgroundMusic();
        }
        else
        {
            Singleton<AudioManager>.Instance.ContinueBackgroundMusicScreen();
        }

        mSoundText.text = !Singleton<GameManager>.Instance.playerData.general.soundsEnabled ? mSoundOffText : mSoundOnText;
        mSoundImage.sprite = !Singleton<GameManager>.Instance.playerData.general.soundsEnabled ? mSoundOffSprite : mSoundOnSprite;
    }

    /// <summary>
    /// Leaves the game for the main menu: time is unfrozen, but paused sounds are not resumed and
    /// the hint buttons are not restored.
    /// </summary>
    public void OnMenuPressed()
    {
        Singleton<GameManager>.Instance.popupsManager.PausePopupOpen = false;
        Time.timeScale = 1;
        mPausePanel.SetActive(false);
        Singleton<ScreensManager>.Instance.GoToMainMenu();
    }

    /// <summary>
    /// Undoes OnPuasePressed: unfreezes time, resumes audio and brings back the hint buttons saved
    /// at pause.
    /// </summary>
    public void OnContinuePressed()
    {
        Singleton<GameManager>.Instance.popupsManager.PausePopupOpen = false;
        Time.timeScale = 1;
        mPausePanel.SetActive(false);
        
        Singleton<AudioManager>.Instance.ContinueAllSounds();

        ShowHintButtons(mNeedToReturnBHintButton, mNeedToReturnPicHintButton);
    }

    

    /// <summary>
    /// Starts the hint tutorial: shows and activates the picture hint button, sets the overlay
    /// pieces to transparent, enables them and fades them in. The reminder arrow and text fade in
    /// after a 0.5 s delay, and the text fade's completion starts the arrow animation.
    /// </summary>
    public void OnShowHintsTutorial()
    {
        ShowHintButtons(false, true);
        SetPicHintActive(true);

        float hintArrowImageInitialX = (mHintReminderImage.transform as RectTransform).anchoredPosition.x;
        float hintReminderTextInitialX = (mHintReminderText.transform as RectTransform).anchoredPosition.x;

        mBehindHintsPanel.color = GeneralUtilsScript.GetColorTransparent(mBehindHintsPanel.color);
        mHintCircleImage.color = GeneralUtilsScript.GetColorTransparent(mHintCircleImage.color);
        mHintReminderImage.color = GeneralUtilsScript.GetColorTransparent(mHintReminderImage.color);
        mHintReminderText.color = GeneralUtilsScript.GetColorTransparent(mHintReminderText.color);

        mBehindHintsPanel.enabled = true;
        mHintCircleImage.enabled = true;
        mHintReminderImage.enabled = true;
        mHintReminderText.enabled = true;
        mBehindHintsPanel.DOFade(.6f, 0.3f).SetEase(Ease.Linear);
        mHintCircleImage.DOFade(0.3f, 0.3f).SetEase(Ease.Linear);
        mHintReminderImage.DOFade(1, 0.2f).SetEase(Ease.Linear).SetDelay(0.5f);
        mHintReminderText.DOFade(1, 0.2f).SetEase(Ease.Linear).SetDelay(0.5f).OnComplete(OnStartMovingHintArrow);
    }



    /// <summary>
    /// Moves the reminder arrow 30 units right and back from its current x; each pass takes 1 s and
    /// runs 20 times, so about 20 s in all.
    /// </summary>
    void OnStartMovingHintArrow()
    {
        float hintArrowImageInitialX = (mHintReminderImage.transform as RectTransform).anchoredPosition.x;

        Sequence seq = DOTween.Sequence();
        seq.SetLoops(20);
        seq.Append(mHintReminderImage.rectTransform.DOAnchorPosX(hintArrowImageInitialX + 30, .5f).SetEase(Ease.InSine));
        seq.Append(mHintReminderImage.rectTransform.DOAnchorPosX(hintArrowImageInitialX, 0.5f).SetEase(Ease.InSine));
    }

    /// <summary>
    /// While the tutorial circle is enabled the picture hint is free. Otherwise one hint is spent
    /// and saved if any are left; with none left, the HUD is hidden and the purchase popup opens,
    /// with OnBuyPanelClosed listening for its close.
    /// </summary>
    public void OnPicHintPressed()
    {
        if (mPicHintActivated)
        {
            Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON_PIC_HINT);

            // Example: with picHintCount 0 outside the tutorial, this test fails and the purchase
            // branch runs; with the circle showing, the hint opens and the count stays at 0.
            if (Singleton<GameManager>.Instance.playerData.payment.picHintCount > 0 || mHintCircleImage.enabled)
            {
                if (!mHintCircleImage.enabled)
                {
                    Singleton<GameManager>.Instance.playerData.payment.picHintCount--;
                    Debug.Log("Player used one b hint, total left: " + Singleton<GameManager>.Instance.playerData.payment.picHintCount);

                    Singleton<GameManager>.Instance.SaveData();
                    mPicHintText.text = Singleton<GameManager>.Instance.playerData.payment.picHintCount.ToString();
                }
                Singleton<ScreensManager>.Instance.OnPicHintPressed();
            }
            else
            {
                mHintType = HintTypeEnum.Picture;

                mPausePressImage.SetActive(false);
                mNeedToReturnBHintButton = mHintBButtonVisible;
                mNeedToReturnPicHintButton = mHintPicButtonVisible;
                ShowHintButtons(false, false);
                Singleton<EventManagerScript>.Instance.StartListening("event__buyPanelClosed", OnBuyPanelClosed);
                HintsBuyCanvasScript.ShowPopup(mHintType);
            }
        }
    }
    /// <summary>
    /// Refreshes the counter on every call but restarts the fade only when the state actually
    /// flips, so a repeated call with the same value does not restart the fade. Calls made before
    /// Start are ignored, since the text reference is still null.
    /// </summary>
    public void SetPicHintActive(bool isActive)
    {
        if (mPicHintText != null)
        {
            mPicHintText.text = Singleton<GameManager>.Instance.playerData.payment.picHintCount.ToString();

            if (isActive && !mPicHintActivated)
            {
                mPicHintActivated = true;

                mPicHintTimer = AppConfigurationScript.HINT_ICONS_SHOW_TIME;
            }
            else if (!isActive && mPicHintActivated)
            {
                mPicHintActivated = false;

                mPicHintTimer = AppConfigurationScript.HINT_ICONS_SHOW_TIME;
            }
        }
    }

    /// <summary>
    /// Hides the hint buttons while the picture hint popup is open and listens for its close. If
    /// the tutorial overlay is showing, it is faded out and the close handler is told to report the
    /// tutorial as finished.
    /// </summary>
    public void ShowPicHint(string screenName, int picHintIndex)
    {
        Singleton<EventManagerScript>.Instance.StartListening("event__pictureHintPopupClosed", OnPictureHintPopupClosed);

        mNeedToReturnBHintButton = mHintBButtonVisible;
        mNeedToReturnPicHintButton = mHintPicButtonVisible;
        ShowHintButtons(false, false);
        
       
        if(mBehindHintsPanel.enabled)
        {
            
            mBehindHintsPanel.DOFade(0f, 0.3f).SetEase(Ease.Linear);
            mHintCircleImage.DOFade(0f, 0.3f).SetEase(Ease.Linear).OnComplete(OnTutorialEffectFinished);
            mHintReminderImage.DOFade(0f, 0.3f).SetEase(Ease.Linear);
            mHintReminderText.DOFade(0f, 0.3f).SetEase(Ease.Linear);

            mNeedToSendTutorialFinishEvent = true;
        }

        PictureHintCanvasScript.ShowPopup(picHintIndex);
    }

    /// <summary>
    /// The listener is removed before doing anything else, so this handler runs once for each
    /// ShowPicHint call.
    /// </summary>
    void OnPictureHintPopupClosed(object obj)
    {
        Singleton<EventManagerScript>.Instance.StopListening("event__pictureHintPopupClosed", OnPictureHintPopupClosed);
        
        ShowHintButtons(mNeedToReturnBHintButton, mNeedToReturnPicHintButton);

        if(mNeedToSendTutorialFinishEvent)
        {
            mNeedToSendTutorialFinishEvent = false;
            Singleton<EventManagerScript>.Instance.TriggerEvent("event_hintTutorialFinished", null);
        }
    }

    /// <summary>
    /// Called after the circle fade-out; disables the dimming panel and circle so they stop
    /// drawing. The reminder image and text stay enabled at zero alpha.
    /// </summary>
    void OnTutorialEffectFinished()
    {
        mBehindHintsPanel.enabled = false;
        mHintCircleImage.enabled = false;
    }
  


    /// <summary>
    /// Only the picture button's visibility is stored and applied; the binocular argument is not
    /// used here. Before Start the value is only stored, and Start applies it.
    /// </summary>
    public void ShowHintButtons(bool bShowBHint, bool bShowPicHint)
	{
        mHintPicButtonVisible = bShowPicHint;

        if (mPicHintImage != null)
		{
            mPicHintImage.enabled = mHintPicButtonVisible;
            mPicHintText.enabled = mHintPicButtonVisible;
        }
       
	}

    /// <summary>
    /// Restarts each active button's notice animation from its start (normalized time 0) on its own
    /// animator layer: 4 for the picture hint and 3 for the binocular hint.
    /// </summary>
    public void BlinkHints()
    {
        if(mPicHintActivated)
            mAnimator.Play("HintPicNoticeAnimation", 4, 0);

        if (mBHintActivated)
            mAnimator.Play("HintBNoticeAnimation", 3, 0);

    }

	/// <summary>
	/// Spends and saves one binocular hint if any are left and shows it; with none left, it hides
	/// the HUD and opens the purchase popup, the same way as the picture hint.
	/// </summary>
	public void OnBinocularHintPressed()
    {
        if (mBHintActivated)
        {
            Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON_B_HINT);
            
            if (Singleton<GameManager>.Instance.playerData.payment.bHintCount > 0)
            {
                

                Singleton<GameManager>.Instance.playerData.payment.bHintCount--;
                Debug.Log("Player used one b hint, total left: " + Singleton<GameManager>.Instance.playerData.payment.bHintCount);

                Singleton<GameManager>.Instance.SaveData();
                mBHintText.text = Singleton<GameManager>.Instance.playerData.payment.bHintCount.ToString();
                Singleton<ScreensManager>.Instance.ShowBinocularHint();
            }
            else
            {
                mHintType = HintTypeEnum.Binocular;

                mPausePressImage.SetActive(false);
                mNeedToReturnBHintButton = mHintBButtonVisible;
                mNeedToReturnPicHintButton = mHintPicButtonVisible;
                ShowHintButtons(false, false);
                Singleton<EventManagerScript>.Instance.StartListening("event__buyPanelClosed", OnBuyPanelClosed);
                HintsBuyCanvasScript.ShowPopup(mHintType);
            }
        }
    }

    /// <summary>
    /// Mirrors SetPicHintActive: refreshes the counter and restarts the fade only on a real change
    /// of state; does nothing before Start.
    /// </summary>
    public void SetBinocularHintActive(bool isActive)
    {
        if (mBHintText != null)
        {
            mBHintText.text = Singleton<GameManager>.Instance.playerData.payment.bHintCount.ToString();

            if (isActive && !mBHintActivated)
            {
                mBHintActivated = true;

                mBHintTimer = AppConfigurationScript.HINT_ICONS_SHOW_TIME;         
            }
            else if (!isActive && mBHintActivated)
            {
                mBHintActivated = false;

                mBHintTimer = AppConfigurationScript.HINT_ICONS_SHOW_TIME;
            }
        }
    }

    /// <summary>
    /// Works before Start too: the request is stored and applied when Start finds the pause image.
    /// </summary>
    public void PauseButtonEnabled(bool bEnabled)
    {
		if (mPausePressImage != null)
		{
            mPausePressImage.SetActive(bEnabled);
		}
		else
		{
            mPauseImageInitialStateEnabled = bEnabled;
		}
    }

    /// <summary>
    /// Handles the purchase popup closing: stops listening, brings back the pause image and hint
    /// buttons, then reads the result passed as the event argument. JustClose only refreshes both
    /// counters; HintsBought adds one hint of the kind saved in mHintType and saves it; any other
    /// result changes nothing more.
    /// </summary>
    void OnBuyPanelClosed(object obj)
    {
        Singleton<EventManagerScript>.Instance.StopListening("event__buyPanelClosed", OnBuyPanelClosed);

        mPausePressImage.SetActive(true);
        ShowHintButtons(mNeedToReturnBHintButton, mNeedToReturnPicHintButton);

        HintsBuyCanvasScript.CloseResultEnum closeResult = (HintsBuyCanvasScript.CloseResultEnum)obj;
        if(closeResult == HintsBuyCanvasScript.CloseResultEnum.JustClose)
        {

            mBHintText.text = Singleton<GameManager>.Instance.playerData.payment.bHintCount.ToString();
            mPicHintText.text = Singleton<GameManager>.Instance.playerData.payment.picHintCount.ToString();

        }
        else if (closeResult == HintsBuyCanvasScript.CloseResultEnum.HintsBought)
		{
			if (mHintType == HintTypeEnum.Binocular)
			{
				Singleton<GameManager>.Instance.playerData.payment.bHintCount++;
                Singleton<GameManager>.Instance.SaveData();
                mBHintText.text = Singleton<GameManager>.Instance.playerData.payment.bHintCount.ToString();
            }
            else if (mHintType == HintTypeEnum.Picture)
            {
                Singleton<GameManager>.Instance.playerData.payment.picHintCount++;
                Singleton<GameManager>.Instance.SaveData();
                mPicHintText.text = Singleton<GameManager>.Instance.playerData.payment.picHintCount.ToString();
            }
		}

    }


    // Selfies
    public void OnUISelfieImagePressed()
    {

        // Does nothing while the share popup is already open, so repeated taps do not open it
        // twice.
        if(!Singleton<GameManager>.Instance.popupsManager.FBSharePopupOpen)
        {
            FBShareCanvasScript.ShowPopup(mSelfieIndex);
            Singleton<AnalyticsUtils>.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON_CAMERA);
            Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_camera_sound, false);
        }
    }

    /// <summary>
    /// Acts only when FBUtils is initialized and the requested state differs from the selfie
    /// object's active state. The camera children are shown only if the player's configuration
    /// allows it, and only then is the index stored and the show animation started on layer 6.
    /// </summary>
    public void EnableSelfieImage(bool bEnable, int selfieIndex = -1)
    {
        if (Singleton<FBUtils>.Instance.IsInitialized() && mSelfieImage != null && mSelfieImage.activeSelf != bEnable)
        {
            GeneralUtilsScript.ActivateChildren(mSelfieImage.gameObject, bEnable && Singleton<GameManager>.Instance.playerData.configuration.showSelfieCamera);

            if (bEnable && Singleton<GameManager>.Instance.playerData.configuration.showSelfieCamera)
            {
                mSelfieIndex = selfieIndex;
                mAnimator.Play("SelfieShowAnimation", 6, 0);
            }
        }
    }

    /// <summary>
    /// Picks a loading picture for the screen being entered; 0 means no picture and hides the
    /// panel. Branches are tested in order, so earlier exact matches win over later ranges: screen
    /// 8 gives 2 rather than a random 4 to 7, and screen 44 gives 15 rather than a random 17 to 19.
    /// </summary>
    public void ShowWaitingImage(bool bShow, int screenIndex = -1)
    {
        if(mWaitingImage != null)
        {
            if(bShow)
            {
                // Select waiting image
                int loadingImageIndex = 0;
                if (screenIndex == 4)
                {
                    loadingImageIndex = 1;
                }
                else if (screenIndex == 6)
                {
                    loadingImageIndex = 3;
                }
                else if (screenIndex == 8)
                {
                    loadingImageIndex = 2;
                }
                else if (screenIndex >= 8 && screenIndex < 28)
                {
                    // Random.Range with ints excludes its upper bound, so this picks 4 to 7.
                    loadingImageIndex = Random.Range(4, 8);
                }
                else if (screenIndex >= 28 && screenIndex < 37)
                {
                    // Forest screens take pictures in turn: for example, four calls give 8, 9, 10
                    // and 11, and the fifth gives 8 again.
                    loadingImageIndex = mForestPicIndexCounter;
                    ++mForestPicIndexCounter;
                    if (mForestPicIndexCounter == 12)
                    {
                        mForestPicIndexCounter = 8;
                    }
                }
                else if (screenIndex >= 37 && screenIndex < 41)
                {
                    // The pool always contains 12, so Random.Range(0, Count) always has at least
                    // one index to choose; the other pictures join the pool only once the matching
                    // screen progress flags are set.
                    List<int> availableChapter3PictureIndices = new List<int>();
                    availableChapter3PictureIndices.Add(12);
                    if (Singleton<GameManager>.Instance.screen36State.cassetteInVCR)
                    {
                        availableChapter3PictureIndices.Add(14);
                    }
                    if (Singleton<GameManager>.Instance.screen38State.wonTVGame)
                    {
                        availableChapter3PictureIndices.Add(13);
                    }
                    if (!Singleton<GameManager>.Instance.screen38State.firstTimeOnScreen)
                    {
                        availableChapter3PictureIndices.Add(15);
                    }
                    if (Singleton<GameManager>.Instance.screen37State.tookMask)
                    {
                        availableChapter3PictureIndices.Add(16);
                    }
                    loadingImageIndex = availableChapter3PictureIndices[Random.Range(0, availableChapter3PictureIndices.Count)];
                }
                else if (screenIndex == 44)
                {
                    loadingImageIndex = 15;
                }
                else if ((screenIndex >= 42) && (screenIndex <= 51))
                {
                    // Picks 17 to 19, since the upper bound is excluded.
                    loadingImageIndex = Random.Range(17, 20);
                }
                else if ((screenIndex == 52) && (Singleton<GameManager>.Instance.screen51State.firstTimeOnScreen))
                {
                    loadingImageIndex = 20;
                }
                else if (screenIndex <= 40)
                {
                    // The menu, chapter 1's first screens and no screen at all have no picture.
                    loadingImageIndex = 0;
                }
                else if (Singleton<GameManager>.Instance.screen52State.firstTimeOnScreen && !Singleton<GameManager>.Instance.screen52State.workerTookABreak)
                {
                    // Picks 16 to 23 here and 16 to 24 in the else below, so 24 can appear only
                    // after the screen 52 condition no longer holds.
                    loadingImageIndex = Random.Range(16, 24);
                }
                else
                {
                    loadingImageIndex = Random.Range(16, 25);
                }

                // Load and show waiting image
                if (loadingImageIndex != 0)
                {
                    // D2 pads to two digits: for example, 5 gives "Chapters/loading_0005" and 12
                    // gives "Chapters/loading_0012".
                    string indexString = loadingImageIndex.ToString("D2");
                    string imageName = "Chapters/loading_00" + indexString;
                    mWaitingImage.sprite = Resources.Load<Sprite>(imageName);
                    mWaitingImagePanel.SetActive(true);
                    GeneralUtilsScript.ReplaceLocalizedText("LoadingText", LangScript.getString("PAUSE_MENU__LOADING"));
                }
                else
                {
                    mWaitingImagePanel.SetActive(false);
                }
            }
            else
            {
                mWaitingImagePanel.SetActive(false);
            }
         }
    }
}
