/*
 * Runs the game's opening menu. Start caches the menu's buttons, images and canvases by name, and
 * OnStartScreen shows either Play or Continue and New Game depending on saved progress, sets the
 * sound toggle and subscribes to the movie and event-manager callbacks that OnPrepareToCloseScreen
 * removes again. Moving between the main, About and chapter canvases always goes through the
 * opening movie: a handler records mCloseScreenReason and plays the "close" sequence, and
 * OnOpeningMovieStop swaps canvases and plays "open". Chapter buttons turn lastScreenPlayed into a
 * screen index, preset puzzle state for some indices and pass the index to
 * SendScreenFinishedEvent, with mLoadingNewScene blocking a second load. Restarts are confirmed
 * through a yes/no popup whose answer comes back as an event, and a hidden settings panel jumps
 * straight to fixed screens.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OpeningScreenManager : ScreenBaseScript {
    /// <summary>
    /// Tells OnOpeningMovieStop which canvas to show once the "close" sequence ends.
    /// IgnoreBecauseOfGameStart makes it leave the canvases alone because a scene load is under
    /// way.
    /// </summary>
    private enum CloseScreenReasonEnum {
        AboutScreen,
        ChaptersScreen,
        MainScreen,
        IgnoreBecauseOfGameStart,
    };
    private CloseScreenReasonEnum mCloseScreenReason;

    /// <summary>
    /// Records which button opened the new-game popup, so that OnNewGameQuestionClosed knows which
    /// screen a "yes" should load.
    /// </summary>
    private enum AskNewGameReasonEnum {
        StartNewGame,
        RestartChapter1,
        RestartChapter2,
        RestartChapter3
    };
    private AskNewGameReasonEnum mAskNewGameReason;

    private GameObject mPlayButton;
    private GameObject mContinueButton;
    private GameObject mNewGameButton;
    private GameObject mSoundOnPressImage;
    private GameObject mSoundOffPressImage;
    private GameObject mAboutCanvas;
    private GameObject mChaptersCanvas;
    private GameObject mOpeningCanvas;
    private GameObject mSettingsPanel;
    private GameObject mSettingsCanvas;
    private GameObject mGPGSignInButton;
    private GameObject mGPGAcheivmentsButton;
    private SettingsCanvasScript mSettingsCanvasScript;

    /// <summary>
    /// Set by every path that starts a scene load and never reset in this class, so later Play,
    /// Continue, New Game and dev-panel presses are ignored.
    /// </summary>
    private bool mLoadingNewScene;
    /// <summary>
    /// Counts settings presses since Start. OnUIShowSettings opens the dev panel only once this
    /// count passes 4.
    /// </summary>
    private uint mDevSettingsCounter;

    private Sprite mChapter2Sprite;
    private Sprite mChapter3Sprite;
    /// <summary>
    /// Scene-assigned objects for the fourth chapter button. PrepareChaptersScreenContent shows
    /// exactly one of them, following the same condition it uses for chapter 3.
    /// </summary>
    public GameObject Chapter4ButtonLock;
    public GameObject Chapter4ButtonOpen;

	// Use this for initialization
	void Start () {
        // Sets the inherited screen index and hint flag before StartCommon runs.
        mScreenIndex = 0;
        DoNotShowHints = true;

        Destroy(GameObject.Find("PublisherTitle"));
        Destroy(GameObject.Find("PublisherName"));
        Destroy(GameObject.Find("LanguageChangeButton"));

        mDevSettingsCounter = 0;

        // GetComponentsInChildren without includeInactive returns only components on active
        // objects, so any button that is inactive at this point stays unassigned. UpdateGPGButtons
        // checks the sign-in reference for null for this reason.
        Button[] lButtonsComponent = GetComponentsInChildren<Button>();
        foreach (Button lButton in lButtonsComponent) {
            if (lButton.gameObject.name == "PlayButton") {
                mPlayButton = lButton.gameObject;
            }
            else if (lButton.gameObject.name == "ContinueButton") {
                mContinueButton = lButton.gameObject;
            }
            else if (lButton.gameObject.name == "NewGameButton") {
                mNewGameButton = lButton.gameObject;
            }
            else if (lButton.gameObject.name == "GPGSignIn") {
                mGPGSignInButton = lButton.gameObject;
            }
            else if (lButton.gameObject.name == "GPGSignAcheivements") {
                mGPGAcheivmentsButton = lButton.gameObject;
            }
        }

        Image[] lImageComponents = GetComponentsInChildren<Image>();
        foreach (Image lImageComponent in lImageComponents) {
            if (lImageComponent.gameObject.name == "SoundOnImage") {
                // Keeps the parent of each sound image, so toggling it hides or shows the whole
                // pressable button and not just its picture.
                mSoundOnPressImage = lImageComponent.gameObject.transform.parent.gameObject;
            }
            else if (lImageComponent.gameObject.name == "SoundOffImage") {
                mSoundOffPressImage = lImageComponent.gameObject.transform.parent.gameObject;
            }
            else if (lImageComponent.gameObject.name == "Chapter2Button") {
                // The unlocked chapter artwork is saved here because PrepareChaptersScreenContent
                // may replace the button sprite with a lock image and later needs the original
                // back.
                mChapter2Sprite = lImageComponent.sprite;
            }
            else if (lImageComponent.gameObject.name == "Chapter3Button") {
                mChapter3Sprite = lImageComponent.sprite;
            }
        }

        Text[] lTextComponents = GetComponentsInChildren<Text>();
        foreach (Text lTextComponent in lTextComponents) {
            if (lTextComponent.gameObject.name == "VersionNumberText") {
                // The label is built as the localized prefix, a space, and Application.version.
                lTextComponent.text = LangScript.getString("OPEN_SCREEN__VERSION") + " " + Application.version;                
            }
        }

        // GameObject.Find only finds active objects. The canvases are therefore looked up and
        // cached before they are deactivated, because later code reactivates them through these
        // references.
        mAboutCanvas = GameObject.Find("AboutCanvas");
        mAboutCanvas.SetActive(false);
        mChaptersCanvas = GameObject.Find("ChaptersCanvas");
        mChaptersCanvas.SetActive(false);

        mOpeningCanvas = GameObject.Find("OpeningCanvas");

        mSettingsCanvas = GameObject.Find("SettingsCanvas");
        mSettingsCanvasScript = mSettingsCanvas.GetComponent<SettingsCanvasScript>();

        mSettingsPanel = GameObject.Find("SettingsPanel");
        mSettingsPanel.SetActive(false);

        // The base-class setup runs only after every reference above has been cached.
        StartCommon();
	}

    // Update is called once per frame
    void Update () {
        // The checks are ordered. An open popup swallows the key, an open About or chapter canvas
        // goes back to the main menu, and only then is the quit confirmation offered.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (GameManager.Instance.popupsManager.NewGameQuestionPopupOpen) {
                return;
            }

            if (GameManager.Instance.popupsManager.PrivacyPolicyPopupOpen) {
                return;
            }

            if (GameManager.Instance.popupsManager.PromotionalIAP) {
                return;
            }

            if (mAboutCanvas.activeInHierarchy || mChaptersCanvas.activeInHierarchy) {
                OnUIBackPressed();
                return;
            }

            // The RUSureExitPopupOpen check stops repeated Escape presses from stacking more
            // subscriptions and popups while one confirmation is already showing.
            if (!mSettingsCanvasScript.SettingsAreOpen && !GameManager.Instance.popupsManager.RUSureExitPopupOpen) {
                EventManagerScript.Instance.StartListening("event__quitAfterClose", OnRUSurePopupClosed);
                RUSureQuitMessageCanvasScript.ShowPopup();
            }
        }
    }

    void OnRUSurePopupClosed(object obj) {
        // The handler unsubscribes before it acts, so the next quit prompt starts with a fresh
        // subscription. The payload is unboxed to bool, and any other type would throw.
        EventManagerScript.Instance.StopListening("event__quitAfterClose", OnRUSurePopupClosed);

        bool lYes = (bool)obj;
        if (lYes) {
            Application.Quit();
        }
    }

    override public void OnStartScreen() {
        AnalyticsUtils.Instance.SendScreenEvent(gameObject.name);
        // Applies the current language right away. Later changes arrive through the
        // event_languageUpdated subscription at the end of this method.
        OnLanguageUpdated(null);

        mSettingsPanel.SetActive(false);
        mAboutCanvas.SetActive(false);
        mChaptersCanvas.SetActive(false);

        // A lastScreenPlayed of 0 means no saved progress, so only Play remains. Any other value
        // hides Play and leaves Continue and New Game visible.
        if (GameManager.Instance.playerData.general.lastScreenPlayed == 0) {
            Debug.Log("Show only play option");
            mContinueButton.SetActive(false);
            mNewGameButton.SetActive(false);
        }
        else {
            mPlayButton.SetActive(false);
        }

        AudioManager.Instance.PlayBackgroundMusicScreen(-1);

        if (AppConfigurationScript.DEV_SETTINGS_VISIBLE && mSettingsPanel.activeSelf) {
            PrepareDevSettings();
        }

        // music
        mSoundOnPressImage.SetActive(GameManager.Instance.playerData.general.soundsEnabled);
        mSoundOffPressImage.SetActive(!GameManager.Instance.playerData.general.soundsEnabled);

        // Every subscription added here has a matching removal in OnPrepareToCloseScreen. Without
        // it, the handlers would keep firing after the menu is left, and each return to the menu
        // would add a duplicate.
        ScreensManager.Instance.mOpeningMovie.on_stop_play += OnOpeningMovieStop;

        UpdateGPGButtons();

        EventManagerScript.Instance.StartListening("event_socialSigninComplete", OnSocialSigninComplete);
        EventManagerScript.Instance.StartListening("event_deepLinkActivated", OnDeepLinkActivated);
        EventManagerScript.Instance.StartListening("event_chapter2Discount", OnChapter2Discount);
        EventManagerScript.Instance.StartListening("event_chapter3Discount", OnChapter3Discount);

        // A deep link or discount flagged before this screen started would have raised its event
        // with nothing subscribed, so the pending flags are checked and their handlers are called
        // directly.
        if (FBUtils.Instance.deepLinkActivated) {
            OnDeepLinkActivated(null);
        }

        if (GameManager.Instance.playerData.payment.markDiscountOnChapter2) {
            OnChapter2Discount(null);
        }

        if (GameManager.Instance.playerData.payment.markDiscountOnChapter3) {
            OnChapter3Discount(null);
        }

        EventManagerScript.Instance.StartListening("event_languageUpdated", OnLanguageUpdated);
    }

    void OnLanguageUpdated(object obj) {
        // Each label is found by its object name and given the string for the current language.
        // The same method serves both the first display and later language changes.
        GeneralUtilsScript.ReplaceLocalizedText("PlayButtonText", LangScript.getString("OPEN_SCREEN__PLAY"));
        GeneralUtilsScript.ReplaceLocalizedText("ContinueButtonText", LangScript.getString("OPEN_SCREEN__CONTINUE_GAME"));
        GeneralUtilsScript.ReplaceLocalizedText("NewButtonText", LangScript.getString("OPEN_SCREEN__NEW_GAME"));
        GeneralUtilsScript.ReplaceLocalizedText("AboutBack", LangScript.getString("OPEN_SCREEN__BACK"));
        GeneralUtilsScript.ReplaceLocalizedText("DevelopmentTitle", LangScript.getString("OPEN_SCREEN__DEVELOPER_TITLE"));
        GeneralUtilsScript.ReplaceLocalizedText("MusicTitle", LangScript.getString("OPEN_SCREEN__MUSIC_TITLE"));
        GeneralUtilsScript.ReplaceLocalizedText("ArtTitle", LangScript.getString("OPEN_SCREEN__ART_TITLE"));
        GeneralUtilsScript.ReplaceLocalizedText("PublisherTitle", LangScript.getString("OPEN_SCREEN__PUBLISHER_TITLE"));

        GeneralUtilsScript.ReplaceLocalizedText("PrivacyPolicyButtonText", LangScript.getString("PRIVACY_POLICY__PRIVACY_BUTTON"));
        GeneralUtilsScript.ReplaceLocalizedText("LicenseAgreementButtonText", LangScript.getString("PRIVACY_POLICY__LICENSE_BUTTON"));
        
    }

    /// <summary>
    /// Shows exactly one of the sign-in and achievements buttons, depending on whether the player
    /// is authenticated. It runs on screen start, after the sign-in-complete event and when the app
    /// resumes, and it assumes that the achievements button exists whenever the sign-in button
    /// does.
    /// </summary>
    void UpdateGPGButtons() {

        if (mGPGSignInButton != null) {
            if (SocialServicesHelper.Instance.IsAuthenticated()) {
                mGPGSignInButton.SetActive(false);
                mGPGAcheivmentsButton.SetActive(true);
            }
            else {
                mGPGSignInButton.SetActive(true);
                mGPGAcheivmentsButton.SetActive(false);
            }
        }
    }

    override public void OnPrepareToCloseScreen() {
        Debug.Log("Preparing to close opening screen");
        // Clears the last payment id and removes every movie and event subscription made in
        // OnStartScreen, then lets the base class finish closing.
        MyIAPManager.Instance.mLastPaymentId = null;
        ScreensManager.Instance.mOpeningMovie.on_stop_play -= OnOpeningMovieStop;
        EventManagerScript.Instance.StopListening("event_socialSigninComplete", OnSocialSigninComplete);
        EventManagerScript.Instance.StopListening("event_deepLinkActivated", OnDeepLinkActivated);
        EventManagerScript.Instance.StopListening("event_chapter2Discount", OnChapter2Discount);
        EventManagerScript.Instance.StopListening("event_chapter3Discount", OnChapter3Discount);
        EventManagerScript.Instance.StopListening("event_languageUpdated", OnLanguageUpdated);

        base.OnPrepareToCloseScreen();
    }

    public void OnUIPlayPressed() {
        if (mLoadingNewScene) {
            return;
        }

        // NeedToShowChaptersScreen returns true, so this branch runs. It records the chapters
        // reason and plays "close", and the chapter canvas appears in OnOpeningMovieStop when that
        // sequence ends.
        if (NeedToShowChaptersScreen()) {
            mCloseScreenReason = CloseScreenReasonEnum.ChaptersScreen;
            ScreensManager.Instance.mOpeningMovie.setSequence("close", true);
            return;
        }

        mLoadingNewScene = true;
        TurnOffAllMarks();
        float lScreenTime = Time.time - GameManager.Instance.screenTimeCounter;
        AnalyticsUtils.Instance.SendScreenTiming(gameObject.name, (long)lScreenTime);
        AnalyticsUtils.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__PLAY);
        SendScreenFinishedEvent(false);

        int lAnalyticsTag = AnalyticsUtils.OPENING_SCREEN__NEW_GAME;
        long lDataFromPrev = 0;

        SendGameFlowEventWithCheck(lAnalyticsTag, lDataFromPrev);
    }

    public void OnUIContinuePressed() {
        if (!mLoadingNewScene) {
            // Same routing as Play. The chapter canvas appears after the "close" sequence
            // finishes.
            if (NeedToShowChaptersScreen()) {
                mCloseScreenReason = CloseScreenReasonEnum.ChaptersScreen;
                ScreensManager.Instance.mOpeningMovie.setSequence("close", true);
            }
            else {
                mLoadingNewScene = true;
                TurnOffAllMarks();
                float lScreenTime = Time.time - GameManager.Instance.screenTimeCounter;
                AnalyticsUtils.Instance.SendScreenTiming(gameObject.name, (long)lScreenTime);

                // The saved screen index picks which preset state to restore before loading. For
                // example, a saved value of 27 runs RetrieveScreen26SaveState and a saved value of
                // 10 runs RetrieveScreen9SaveState.
                if (GameManager.Instance.playerData.general.lastScreenPlayed == 46) {
                    RetrieveScreen46SaveState();
                }
                else if (GameManager.Instance.playerData.general.lastScreenPlayed == 45) {
                    RetrieveScreen45SaveState();
                }
                else if (GameManager.Instance.playerData.general.lastScreenPlayed == 27) {
                    RetrieveScreen26SaveState();
                }
                else if (GameManager.Instance.playerData.general.lastScreenPlayed == 10) {
                    RetrieveScreen9SaveState();
                }

                SendScreenFinishedEvent(false, GameManager.Instance.playerData.general.lastScreenPlayed, false);
            }
        }

        // This click is reported outside the mLoadingNewScene check, so it is sent even when the
        // press does nothing else.
        AnalyticsUtils.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__CONTINUE);
    }

    public void OnUINewGamePressed() {
        if (mLoadingNewScene) {
            return;
        }

        // The listener is registered before the popup opens, so the answer cannot arrive unheard.
        // The reason is stored alongside it so the handler knows which screen to load.
        EventManagerScript.Instance.StartListening("event_newGameQuestion", OnNewGameQuestionClosed);

        mAskNewGameReason = AskNewGameReasonEnum.StartNewGame;
        NewGameQuestionScript.ShowPopup();
    }

    /// <summary>
    /// Sets the lock artwork, button state and labels of the chapter canvas. It is called only
    /// after that canvas is active, because the GameObject.Find lookups here only see active
    /// objects.
    /// </summary>
    void PrepareChaptersScreenContent() {
        // Both parts are marked open and saved before the lock checks below read these flags.
        GameManager.Instance.playerData.payment.part2Open = true;
        GameManager.Instance.playerData.payment.part3Open = true;
        GameManager.Instance.SaveData();

        // The chapter 2 button is locked only when part 2 is closed and the player is not on
        // screen 8. Otherwise the cached sprite is restored and the button is re-enabled.
        if (!GameManager.Instance.playerData.payment.part2Open && GameManager.Instance.playerData.general.lastScreenPlayed != 8) {
            GameObject.Find("Chapter2Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("chapter_lock");
            GameObject.Find("Chapter2Button").GetComponent<Button>().enabled = false;
        }
        else {
            GameObject.Find("Chapter2Button").GetComponent<Image>().sprite = mChapter2Sprite;
            GameObject.Find("Chapter2Button").GetComponent<Button>().enabled = true;
        }

        // Chapter 3 follows the same rule with screen 44, and the chapter 4 lock and open objects
        // change together with it.
        if (!GameManager.Instance.playerData.payment.part3Open && GameManager.Instance.playerData.general.lastScreenPlayed != 44) {
            GameObject.Find("Chapter3Button").GetComponent<Image>().sprite = Resources.Load<Sprite>("chapter_lock");
            GameObject.Find("Chapter3Button").GetComponent<Button>().enabled = false;

            Chapter4ButtonLock.SetActive(true);
            Chapter4ButtonOpen.SetActive(false);
        }
        else {
            GameObject.Find("Chapter3Button").GetComponent<Image>().sprite = mChapter3Sprite;
            GameObject.Find("Chapter3Button").GetComponent<Button>().enabled = true;

            Chapter4ButtonLock.SetActive(false);
            Chapter4ButtonOpen.SetActive(true);
        }

        string lChapterText = LangScript.getString("OPEN_SCREEN__CHAPTER");
        // The chapter labels are the localized word plus a number, for example "Chapter" + " 2".
        GeneralUtilsScript.ReplaceLocalizedText("Chapter1Text", lChapterText + " 1");
        GeneralUtilsScript.ReplaceLocalizedText("Chapter2Text", lChapterText + " 2");
        GeneralUtilsScript.ReplaceLocalizedText("Chapter3Text", lChapterText + " 3");
        GeneralUtilsScript.ReplaceLocalizedText("Chapter4Text1", lChapterText + " 4");

        GeneralUtilsScript.ReplaceLocalizedText("Chapter4Text2", lChapterText + " 4");

        GeneralUtilsScript.ReplaceLocalizedText("Chapter4FreeText1", LangScript.getString("OPEN_SCREEN__FREE"));
        GeneralUtilsScript.ReplaceLocalizedText("Chapter4FreeText2", LangScript.getString("OPEN_SCREEN__FREE"));
    }

    bool NeedToShowChaptersScreen() {
        return true;
    }

    /// <summary>
    /// Chapter 1 covers saved screens below 8. Any saved value of 8 or more asks before restarting,
    /// and 0, meaning no progress, loads screen 1. For example, 5 loads 5, 0 loads 1, and 12 opens
    /// the popup.
    /// </summary>
    public void OnUIChapter1Selected() {
        int lScreenToLoad = GameManager.Instance.playerData.general.lastScreenPlayed;

        if (lScreenToLoad >= 8) {
            EventManagerScript.Instance.StartListening("event_newGameQuestion", OnNewGameQuestionClosed);

            mAskNewGameReason = AskNewGameReasonEnum.RestartChapter1;
            NewGameQuestionScript.ShowPopup();
            return;
        }

        if (lScreenToLoad == 0) {
            lScreenToLoad = 1;
        }

        mLoadingNewScene = true;
        TurnOffAllMarks();
        float lScreenTime = Time.time - GameManager.Instance.screenTimeCounter;
        AnalyticsUtils.Instance.SendScreenTiming(gameObject.name, (long)lScreenTime);
        // Marks the load so that a "close" sequence ending during the transition leaves the
        // canvases alone.
        mCloseScreenReason = CloseScreenReasonEnum.IgnoreBecauseOfGameStart;
        SendScreenFinishedEvent(false, lScreenToLoad, false);
    }

    /// <summary>
    /// Chapter 2 loads at least screen 8 and asks before restarting from screen 44 on. For example,
    /// 3 loads 8, 30 loads 30, and 27 first runs RetrieveScreen26SaveState and then loads 27.
    /// </summary>
    public void OnUIChapter2Selected() {
        int lScreenToLoad = GameManager.Instance.playerData.general.lastScreenPlayed;

        if (lScreenToLoad >= 44) {
            EventManagerScript.Instance.StartListening("event_newGameQuestion", OnNewGameQuestionClosed);

            mAskNewGameReason = AskNewGameReasonEnum.RestartChapter2;
            NewGameQuestionScript.ShowPopup();
            return;
        }

        if (lScreenToLoad < 8) {
            lScreenToLoad = 8;
        }

        mLoadingNewScene = true;
        TurnOffAllMarks();
        float lScreenTime = Time.time - GameManager.Instance.screenTimeCounter;
        AnalyticsUtils.Instance.SendScreenTiming(gameObject.name, (long)lScreenTime);
        mCloseScreenReason = CloseScreenReasonEnum.IgnoreBecauseOfGameStart;

        if (lScreenToLoad == 27) {
            RetrieveScreen26SaveState();
        }
        else if (lScreenToLoad == 10) {
            RetrieveScreen9SaveState();
        }
        else if (lScreenToLoad == 39) {
            RetrieveScreen39SaveState();
        }

        SendScreenFinishedEvent(false, lScreenToLoad, false);
    }

    /// <summary>
    /// Chapter 3 loads at least screen 44 and asks from screen 51 on. For example, 20 loads 44, and
    /// 46 restores that screen's preset state before loading.
    /// </summary>
    public void OnUIChapter3Selected() {
        int lScreenToLoad = GameManager.Instance.playerData.general.lastScreenPlayed;

        if (lScreenToLoad >= 51) {
            EventManagerScript.Instance.StartListening("event_newGameQuestion", OnNewGameQuestionClosed);

            mAskNewGameReason = AskNewGameReasonEnum.RestartChapter3;
            NewGameQuestionScript.ShowPopup();
            return;
        }

        if (lScreenToLoad < 44) {
            lScreenToLoad = 44;
        }

        mLoadingNewScene = true;
        TurnOffAllMarks();
        float lScreenTime = Time.time - GameManager.Instance.screenTimeCounter;
        AnalyticsUtils.Instance.SendScreenTiming(gameObject.name, (long)lScreenTime);
        mCloseScreenReason = CloseScreenReasonEnum.IgnoreBecauseOfGameStart;

        if (lScreenToLoad == 46) {
            RetrieveScreen46SaveState();
        }
        else if (lScreenToLoad == 45) {
            RetrieveScreen45SaveState();
        }

        SendScreenFinishedEvent(false, lScreenToLoad, false);
    }

    /// <summary>
    /// Chapter 4 has no restart popup and only raises the index to at least 51. For example, 40
    /// loads 51, 60 loads 60, and 56 first runs RetrieveScreen56SaveState.
    /// </summary>
    public void OnUIChapter4Selected() {
        int lScreenToLoad = GameManager.Instance.playerData.general.lastScreenPlayed;

        if (lScreenToLoad < 51) {
            lScreenToLoad = 51;
        }

        mLoadingNewScene = true;
        TurnOffAllMarks();
        float lScreenTime = Time.time - GameManager.Instance.screenTimeCounter;
        AnalyticsUtils.Instance.SendScreenTiming(gameObject.name, (long)lScreenTime);
        mCloseScreenReason = CloseScreenReasonEnum.IgnoreBecauseOfGameStart;

        if (lScreenToLoad == 56) {
            RetrieveScreen56SaveState();
        }

        SendScreenFinishedEvent(false, lScreenToLoad, false);
    }

    /// <summary>
    /// These restore methods write fixed puzzle and item state into GameManager's per-screen
    /// records. That lets a load that jumps straight to a later screen find the earlier steps
    /// already done. This one also gives the player the bicycle item.
    /// </summary>
    private void RetrieveScreen46SaveState() {
        GameManager.Instance.screen41State.baterryIsIn = true;
        GameManager.Instance.screen41State.numbersGameWon = true;

        GameManager.Instance.screen40State.birdGameWon = true;

        GameManager.Instance.screen44State.firstTimeOnScreen = false;
        GameManager.Instance.screen44State.areGuysFighting = true;
        GameManager.Instance.screen44State.coverOnFloor = true;
        GameManager.Instance.screen44State.elephantOnScreen = true;
        GameManager.Instance.screen44State.firstTimeOnScreen = false;
        GameManager.Instance.screen44State.flowerisOut = true;
        GameManager.Instance.screen44State.pipeIsConnected = true;
        GameManager.Instance.screen44State.pipeIsOut = true;
        GameManager.Instance.screen44State.stickOnFloor = false;

        GameManager.Instance.screen46State.tookWheel = true;

        ItemsManager.Instance.AddItem(ItemsManager.GAME_ITEMS.S46_Bycicle);
    }

    private void RetrieveScreen56SaveState() {
        GameManager.Instance.screen54State.cartDocking = false;
        GameManager.Instance.screen54State.cartEnteredFirstTime = true;
        GameManager.Instance.screen54State.firstTimeOnScreen = false;
        GameManager.Instance.screen54State.isDoorOpen = true;
        GameManager.Instance.screen54State.solvedSafe = true;
        GameManager.Instance.screen54State.tookCoin1 = true;
        GameManager.Instance.screen54State.tookCoin2 = true;
        GameManager.Instance.screen54State.tookManuela = true;
        GameManager.Instance.screen55State.firstTimeOnScreen = false;
    }

    /// <summary>
    /// Sets only the screen 41 flags, which are a subset of what RetrieveScreen46SaveState sets.
    /// </summary>
    private void RetrieveScreen45SaveState() {
        GameManager.Instance.screen41State.baterryIsIn = true;
        GameManager.Instance.screen41State.numbersGameWon = true;
    }

    /// <summary>
    /// Sets the same screen 7 to 10 flags as RetrieveScreen9SaveState and also marks screen 26 as
    /// already visited.
    /// </summary>
    private void RetrieveScreen26SaveState(){

        GameManager.Instance.screen26State.firstTimeOnScreen = false;

        GameManager.Instance.screen10State.FirstTimeOnScreen = false;

        GameManager.Instance.screen9State.FirstTimeOnScreen = false;

        GameManager.Instance.screen8State.WaterIsOpen = true;
        GameManager.Instance.screen8State.HatchIsOpen = true;
        GameManager.Instance.screen8State.InPipe = true;
        GameManager.Instance.screen8State.FirstTimeOnScreen = false;

        GameManager.Instance.screen7State.IsLeftDoorOpen = true;
        GameManager.Instance.screen7State.FirstTimeOnScreen = false;
        GameManager.Instance.screen7State.AlreadyGotScrewDriver = true;

    }

    private void RetrieveScreen9SaveState() {
        GameManager.Instance.screen10State.FirstTimeOnScreen = false;

        GameManager.Instance.screen9State.FirstTimeOnScreen = false;

        GameManager.Instance.screen8State.WaterIsOpen = true;
        GameManager.Instance.screen8State.HatchIsOpen = true;
        GameManager.Instance.screen8State.InPipe = true;
        GameManager.Instance.screen8State.FirstTimeOnScreen = false;

        GameManager.Instance.screen7State.IsLeftDoorOpen = true;
        GameManager.Instance.screen7State.FirstTimeOnScreen = false;
        GameManager.Instance.screen7State.AlreadyGotScrewDriver = true;
    }

    /// <summary>
    /// Screens 35 and 36 take their cable and game results from savingPointInfo, while screen 37
    /// uses fixed values. The cable item check reads the values assigned just above, so it must
    /// come after them. The cable is given back only if it was taken but not yet connected on
    /// screen 36.
    /// </summary>
    private void RetrieveScreen39SaveState() {
        GameManager.Instance.screen35State.cableIsConnected = GameManager.Instance.playerData.savingPointInfo.screen35CableIsConnected;
        GameManager.Instance.screen35State.firstTimeOnScreen = false;
        GameManager.Instance.screen35State.tookCable = GameManager.Instance.playerData.savingPointInfo.screen35TookCable;
        GameManager.Instance.screen35State.wonTVGame = GameManager.Instance.playerData.savingPointInfo.screen35WonMemoryGame;

        GameManager.Instance.screen36State.cableIsConnected = GameManager.Instance.playerData.savingPointInfo.screen36CableIsConnected;
        GameManager.Instance.screen36State.firstTimeOnScreen = false;
        GameManager.Instance.screen36State.wonSimonGame = GameManager.Instance.playerData.savingPointInfo.screen36WonSimonGame;

        GameManager.Instance.screen37State.cableIsConnected = true;
        GameManager.Instance.screen37State.firstTimeOnScreen = false;
        GameManager.Instance.screen37State.fishermanInWater = false;
        GameManager.Instance.screen37State.tookMask = true;

        ItemsManager.Instance.AddItem(ItemsManager.GAME_ITEMS.S37_Mask);

        if (GameManager.Instance.screen35State.tookCable && !GameManager.Instance.screen36State.cableIsConnected) {
            ItemsManager.Instance.AddItem(ItemsManager.GAME_ITEMS.S35_Cable);
        }
    }

    void OnNewGameQuestionClosed(object obj) {
        // The handler unsubscribes first, so every popup gets one subscription. A "no" leaves
        // everything unchanged and mLoadingNewScene stays false, so the menu remains usable.
        EventManagerScript.Instance.StopListening("event_newGameQuestion", OnNewGameQuestionClosed);

        bool lYes = (bool)obj;
        if (lYes) {
             mLoadingNewScene = true;
            mCloseScreenReason = CloseScreenReasonEnum.IgnoreBecauseOfGameStart;
            TurnOffAllMarks();
            float lScreenTime = Time.time - GameManager.Instance.screenTimeCounter;
            AnalyticsUtils.Instance.SendScreenTiming(gameObject.name, (long)lScreenTime);

            // New Game and the chapter 1 restart both load through StartNewGame.
            switch (mAskNewGameReason) {
                case AskNewGameReasonEnum.StartNewGame:
                case AskNewGameReasonEnum.RestartChapter1:
                    StartNewGame();
                    break;
                case AskNewGameReasonEnum.RestartChapter2:
                    int lScreenToLoadChapter2 = GameManager.Instance.playerData.general.lastScreenPlayed;
                    // Anything outside 8 to 42 becomes 8. For example, a saved 50 restarts chapter
                    // 2 at screen 8.
                    if (lScreenToLoadChapter2 >= 43 || lScreenToLoadChapter2 < 8) {
                        lScreenToLoadChapter2 = 8;
                    }
                    if (lScreenToLoadChapter2 == 27) {
                        RetrieveScreen26SaveState();
                    }
                    else if (lScreenToLoadChapter2 == 10) {
                        RetrieveScreen9SaveState();
                    }
                    else if (lScreenToLoadChapter2 == 39) {
                        RetrieveScreen39SaveState();
                    }

                    SendScreenFinishedEvent(false, lScreenToLoadChapter2, false);
                    break;
                case AskNewGameReasonEnum.RestartChapter3:
                    int lScreenToLoadChapter3 = GameManager.Instance.playerData.general.lastScreenPlayed;
                    // Anything outside 44 to 48 becomes 44. For example, a saved 55 restarts
                    // chapter 3 at screen 44.
                    if (lScreenToLoadChapter3 >= 49 || lScreenToLoadChapter3 < 44) {
                        lScreenToLoadChapter3 = 44;
                    }
                    if (lScreenToLoadChapter3 == 46) {
                        RetrieveScreen46SaveState();
                    }
                    else if (lScreenToLoadChapter3 == 45) {
                        RetrieveScreen45SaveState();
                    }

                    SendScreenFinishedEvent(false, lScreenToLoadChapter3, false);
                    break;
            }
        }
    }

    /// <summary>
    /// Calls SendScreenFinishedEvent without a screen index, so the base class chooses the target.
    /// The New Game click is reported after the load has been requested.
    /// </summary>
    void StartNewGame() {
        mLoadingNewScene = true;
        TurnOffAllMarks();
        float lScreenTime = Time.time - GameManager.Instance.screenTimeCounter;
        AnalyticsUtils.Instance.SendScreenTiming(gameObject.name, (long)lScreenTime);
        SendScreenFinishedEvent(false);
        AnalyticsUtils.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__NEW_GAME);
    }

    /// <summary>
    /// The visible image shows the current state, so pressing the "on" image switches sound off,
    /// saves the setting and stops the music. OnUISoundOffPressed does the reverse.
    /// </summary>
    public void OnUISoundOnPressed() {
        mSoundOnPressImage.SetActive(false);
        mSoundOffPressImage.SetActive(true);
        GameManager.Instance.playerData.general.soundsEnabled = false;
        GameManager.Instance.SaveData();
        AudioManager.Instance.StopBackgroundMusic();
    }

    public void OnUISoundOffPressed() {
        mSoundOnPressImage.SetActive(true);
        mSoundOffPressImage.SetActive(false);
        GameManager.Instance.playerData.general.soundsEnabled = true;
        GameManager.Instance.SaveData();
        AudioManager.Instance.PlayBackgroundMusicScreen(-1);
    }

    /// <summary>
    /// Shows the About canvas the same way as the chapter canvas. The reason is recorded here, and
    /// the swap happens when the "close" sequence ends.
    /// </summary>
    public void OnUIAboutPressed() {
        AnalyticsUtils.Instance.SendScreenEvent("About");
        mCloseScreenReason = CloseScreenReasonEnum.AboutScreen;

        ScreensManager.Instance.mOpeningMovie.setSequence("close", true);
    }

    /// <summary>
    /// Returns to the main canvas through the same close-then-open sequence. It is also called from
    /// Update when Escape is pressed on a sub-canvas.
    /// </summary>
    public void OnUIBackPressed() {
        mCloseScreenReason = CloseScreenReasonEnum.MainScreen;

        ScreensManager.Instance.mOpeningMovie.setSequence("close", true);
    }

    /// <summary>
    /// This runs when any movie sequence stops, but only the end of "close" causes a change. It
    /// then activates exactly one of the About, main and chapter canvases, and the settings canvas
    /// follows the main one. For example, AboutScreen shows only the About canvas and hides the
    /// main and settings canvases before "open" plays.
    /// </summary>
    void OnOpeningMovieStop(GAFInternal.Core.IGAFMovieClip movieClip) {
        string lCurrentSequence = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());
        if (lCurrentSequence == "close") {
            if (mCloseScreenReason != CloseScreenReasonEnum.IgnoreBecauseOfGameStart) {
                mAboutCanvas.SetActive(mCloseScreenReason == CloseScreenReasonEnum.AboutScreen);
                mOpeningCanvas.SetActive(mCloseScreenReason == CloseScreenReasonEnum.MainScreen);
                mChaptersCanvas.SetActive(mCloseScreenReason == CloseScreenReasonEnum.ChaptersScreen);
                mSettingsCanvas.SetActive(mCloseScreenReason == CloseScreenReasonEnum.MainScreen);

                if (mCloseScreenReason == CloseScreenReasonEnum.ChaptersScreen) {
                    PrepareChaptersScreenContent();
                }

                ScreensManager.Instance.mOpeningMovie.setSequence("open", true);
            }
        }
    }

    /// <summary>
    /// The counter goes up on every press, and allowScreenSelection turns the dev flag on. The
    /// panel opens from the fifth press onward, because the counter starts at 0 and 5 is the first
    /// value above 4.
    /// </summary>
    public void OnUIShowSettings() {
        ++mDevSettingsCounter;

        if (GameManager.Instance.playerData.general.allowScreenSelection) {
            AppConfigurationScript.DEV_SETTINGS_VISIBLE = true;
        }

        if (AppConfigurationScript.DEV_SETTINGS_VISIBLE && mDevSettingsCounter > 4) {

            mSettingsPanel.SetActive(true);

            // These lookups run after the panel is activated because GameObject.Find cannot see
            // objects that are inactive. The buy buttons appear only for parts that are still
            // closed.
            Toggle lGameUIToogle = GameObject.Find("GameUIToggle").GetComponent<Toggle>();
            lGameUIToogle.isOn = AppConfigurationScript.SHOW_UI_MARKS;

            GameObject lBuyPart2Object = GameObject.Find("BuyPart2");
            if (lBuyPart2Object != null) {                
                lBuyPart2Object.SetActive(!GameManager.Instance.playerData.payment.part2Open);
            }

            GameObject lBuyPart3Object = GameObject.Find("BuyPart3");
            if (lBuyPart3Object != null) {
                lBuyPart3Object.SetActive(!GameManager.Instance.playerData.payment.part3Open);
            }

            PrepareDevSettings();
        }
    }

    public void OnUILicenseAgreementButtonPressed() {
        AnalyticsUtils.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__LICENSE_AGREEMENT);
        // Opens the configured agreement link in the system browser after the click is reported.
        // The privacy policy handler below works the same way.
        Application.OpenURL(AppConfigurationScript.LICENCE_AGREEMENT_URL);
    }

    public void OnUIPrivayPolicyButtonPressed() {
        AnalyticsUtils.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__PRIVACY_POLICY);
        Application.OpenURL(AppConfigurationScript.PRIVACY_POLICY_UTL);
    }

    /// <summary>
    /// Copies the dev toggle into the global SHOW_UI_MARKS flag. The toggle must be active for the
    /// lookup to find it.
    /// </summary>
    public void OnUIGameUIToogle() {
        Toggle lComp = GameObject.Find("GameUIToggle").GetComponent<Toggle>();
        AppConfigurationScript.SHOW_UI_MARKS = lComp.isOn;
    }

    /// <summary>
    /// Wires every dev button to a fixed screen index, and some first run the matching restore
    /// method so the jump lands in a consistent state. AddListener appends on each call, and the
    /// mLoadingNewScene check in PrepareDevScreenHelper makes only the first resulting load
    /// proceed.
    /// </summary>
    void PrepareDevSettings() {
        Button lButton1Comp = GameObject.Find("SettingsButton1").GetComponent<Button>();
        lButton1Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(2);
        });

        Button lButton2Comp = GameObject.Find("SettingsButton2").GetComponent<Button>();
        lButton2Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(3);
        });

        Button lButton3Comp = GameObject.Find("SettingsButton3").GetComponent<Button>();
        lButton3Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(4);
        });

        Button lButton4Comp = GameObject.Find("SettingsButton4").GetComponent<Button>();
        lButton4Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(5);
        });

        Button lButton5Comp = GameObject.Find("SettingsButton5").GetComponent<Button>();
        lButton5Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(6);
        });

        Button lButton6Comp = GameObject.Find("SettingsButton6").GetComponent<Button>();
        lButton6Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(8);
        });



        Button lButton7Comp = GameObject.Find("SettingsButton7").GetComponent<Button>();
        lButton7Comp.onClick.AddListener(() => {
            RetrieveScreen9SaveState();
            PrepareDevScreenHelper(10);
        });

        Button lButton8Comp = GameObject.Find("SettingsButton8").GetComponent<Button>();
        lButton8Comp.onClick.AddListener(() => {
            RetrieveScreen26SaveState();
            PrepareDevScreenHelper(27);
        });

        Button lButton9Comp = GameObject.Find("SettingsButton9").GetComponent<Button>();
        lButton9Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(28);
        });

        Button lButton10Comp = GameObject.Find("SettingsButton10").GetComponent<Button>();
        lButton10Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(34);
        });

        Button lButton11Comp = GameObject.Find("SettingsButton11").GetComponent<Button>();
        lButton11Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(36);
        });

        Button lButton12Comp = GameObject.Find("SettingsButton12").GetComponent<Button>();
        lButton12Comp.onClick.AddListener(() => {
            RetrieveScreen39SaveState();
            PrepareDevScreenHelper(39);
        });


        Button lButton13Comp = GameObject.Find("SettingsButton13").GetComponent<Button>();
        lButton13Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(44);
        });

        Button lButton14Comp = GameObject.Find("SettingsButton14").GetComponent<Button>();
        lButton14Comp.onClick.AddListener(() => {
            RetrieveScreen45SaveState();
            PrepareDevScreenHelper(45);
        });

        Button lButton15Comp = GameObject.Find("SettingsButton15").GetComponent<Button>();
        lButton15Comp.onClick.AddListener(() => {
            RetrieveScreen46SaveState();
            PrepareDevScreenHelper(46);
        });

        Button lButton16Comp = GameObject.Find("SettingsButton16").GetComponent<Button>();
        lButton16Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(51);
        });

        Button lButton17Comp = GameObject.Find("SettingsButton17").GetComponent<Button>();
        lButton17Comp.onClick.AddListener(() => {
            PrepareDevScreenHelper(52);
        });

        Button lButton18Comp = GameObject.Find("SettingsButton18").GetComponent<Button>();
        lButton18Comp.onClick.AddListener(() => {
            RetrieveScreen56SaveState();
            PrepareDevScreenHelper(56);
        });

		Button lButton19Comp = GameObject.Find("SettingsButton19").GetComponent<Button>();
		lButton19Comp.onClick.AddListener(() => {
			PrepareDevScreenHelper(60);
		});

		Button lButton20Comp = GameObject.Find("SettingsButton20").GetComponent<Button>();
		lButton20Comp.onClick.AddListener(() => {
			PrepareDevScreenHelper(63);
		});
    }


    /// <summary>
    /// Ignored once a load has started. Otherwise it sets the flag, hides the panel and requests
    /// the given screen directly.
    /// </summary>
    void PrepareDevScreenHelper(int screenIndex) {
        if (mLoadingNewScene) {
            return;
        }

        mLoadingNewScene = true;
        mSettingsPanel.SetActive(false);
        SendScreenFinishedEvent(false, screenIndex, false);
    }

    /// <summary>
    /// Dev-panel shortcuts that mark a part as open and save the change right away.
    /// </summary>
    public void OnBuyPart2() {
        GameManager.Instance.playerData.payment.part2Open = true;
        GameManager.Instance.SaveData();
    }

    public void OnBuyPart3() {
        GameManager.Instance.playerData.payment.part3Open = true;
        GameManager.Instance.SaveData();
    }

    public void OnMainLikeUsButtonPressed() {
        Application.OpenURL(AppConfigurationScript.FACEBOOK_LIKE_URL);
        AnalyticsUtils.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__LIKE_US_FB);
    }

    public void OnMainGPGSignInButtonPressed() {
        // Starts sign-in, and the click is reported right after. Completion comes back through
        // event_socialSigninComplete, which refreshes the buttons.
        SocialServicesHelper.Instance.SignIn(false);
        AnalyticsUtils.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__GOOGLE_PLAY_GAMES);
    }

    void OnSocialSigninComplete(object obj) {
        UpdateGPGButtons();
    }

    void OnDeepLinkActivated(object obj) {
        // The jump is delayed through a coroutine tied to this component. If the object is
        // disabled or destroyed within the two seconds, Unity stops the coroutine and the jump
        // never happens.
        StartCoroutine(OnDeepLinkActivatedDelayed());
    }

    IEnumerator OnDeepLinkActivatedDelayed() {
        yield return new WaitForSeconds(2.0f);
        // The flag is cleared before the jump, so OnStartScreen will not act on the same deep link
        // again. The load then targets screen 8.
        FBUtils.Instance.deepLinkActivated = false;
        SendScreenFinishedEvent(false, 8);
    }

    void OnChapter2Discount(object obj) {
        StartCoroutine(OnChapter2DiscountDelayed());
    }

    void OnChapter3Discount(object obj) {
        StartCoroutine(OnChapter3DiscountDelayed());
    }

    IEnumerator OnChapter2DiscountDelayed() {
        yield return new WaitForSeconds(2.0f);

        // Writes the chapter 2 discount mark to player data and then loads screen 8, the point
        // where chapter 2 loads begin.
        GameManager.Instance.playerData.payment.markDiscountOnChapter2 = true;
        SendScreenFinishedEvent(false, 8);
    }

    IEnumerator OnChapter3DiscountDelayed() {
        yield return new WaitForSeconds(2.0f);

        // Same as the chapter 2 case, but it writes the chapter 3 mark and loads screen 44.
        GameManager.Instance.playerData.payment.markDiscountOnChapter3 = true;
        SendScreenFinishedEvent(false, 44);
    }

    public void OnMainGPGAcheivementsButtonPressed() {
        SocialServicesHelper.Instance.ShowAchievements();
    }

    void OnApplicationPause(bool isPaused) {
        // Unity calls this with false when the app resumes, and the sign-in buttons are refreshed
        // then.
        if (!isPaused) {
            UpdateGPGButtons();
        }
    }

    public void OnUIAnazonStorePressed() {
        // Opens the configured store link and reports the click.
        Application.OpenURL(AppConfigurationScript.AMAZON_STORE_URL);
        AnalyticsUtils.Instance.SendButtonClicked(gameObject.name, AnalyticsUtils.BUTTON__AMAZON_STORE);
    }

}
