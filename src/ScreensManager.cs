/*
 * Drives a Unity game as a chain of numbered screens spread over many scenes, with one persistent
 * manager owning the transitions between them. Initialize sets up language, services and audio
 * once; screens then report in through ScreenInitFinished, and when every screen of the loaded
 * scene has reported, PrepareNewScene picks a starting index and calls SetScreen. A finished
 * screen calls OnScreenFinished, which saves progress and plays the "close" sequence of the
 * opening movie; when that sequence stops, OnOpeningMovieStop calls SetScreen for the stored next
 * index. If the target screen lives in another scene, SetScreen hands off to the LoadNewScene
 * coroutine, which destroys the old scene's screens, loads the new scene and waits for its screens
 * to report before the cycle repeats. The flags mDuringScreen, mDuringLoadingScene and
 * mScreenIsPendingStart coordinate these asynchronous steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreensManager : Singleton<ScreensManager>
{
    /// <summary>
    /// Movie clip used as the transition curtain: its "close" sequence ends a screen and its "open"
    /// sequence reveals the next one.
    /// </summary>
    public GAF.Core.GAFBakedMovieClip mOpeningMovie;
    /// <summary>
    /// Screen objects indexed by global screen index (0 to 63 are used by the scene mapping); a
    /// slot is filled by ScreenInitFinished and cleared to null when its scene is unloaded.
    /// </summary>
    GameObject[] mScreens = new GameObject[65];
    /// <summary>
    /// Global index of the active screen, or -1 when none is showing, such as at startup or while a
    /// new scene loads.
    /// </summary>
    public int currentScreen = -1;

    //Number of screens array
    int[] mNumOfScreensInSceneThatNeedToBeInitializedInScene = { 2, 2, 2, 2, 2, 7, 11, 3, 3, 2, 2, 3, 1, 1, 1, 1, 1, 1, 1, 1, 2, 1, 1, 1, 1, 2, 0, 1, 3, 1, 1, 1 };

    /// <summary>
    /// Screen to start once the next loaded scene is ready; -1 lets PrepareNewScene fall back to
    /// the scene's first screen.
    /// </summary>
    int mPendingScreenIndexToShowAfterSceneLoad = -1;
    /// <summary>
    /// True from the moment a screen starts until OnScreenFinished; while true, a stop of the
    /// "close" movie sequence does not trigger a screen change.
    /// </summary>
    private bool mDuringScreen;
    private bool mBInitialized;
    /// <summary>
    /// The next three fields carry OnScreenFinished's arguments across the asynchronous close
    /// animation and any scene load, until SetScreen consumes them.
    /// </summary>
    private int mNextScreenIndex;
    private bool mKeepBackgroundMusicNextScreenIndex;
    private bool mGameWasSaved;
    public GameObject mGameMenuCanvas;
    public PauseMenuScript mGameMenuCanvasScript;
    private Animator mGameMenuCanvasAnimator;
    private GameObject mBadClickImage;
    private GameObject mGoodUICircleImage;
    private float mTotalScreenTimeCounter;
    private ScreenBaseScript mCurrentScreenScript;
    private GameObject mAllGameObject;
    /// <summary>
    /// Count of screens that have reported in the current scene; reset to 0 at the start of every
    /// scene load.
    /// </summary>
    int mNumOfScreensInSceneThatAreInitialized = 0;
    /// <summary>
    /// Set when all screens reported before the manager was initialized or while a scene was still
    /// loading, so that Initialize or LoadNewScene starts the scene later.
    /// </summary>
    bool mScreenIsPendingStart = false;
    /// <summary>
    /// When true, the next screen started waits one second before StartScreen runs.
    /// </summary>
    bool mFirstScreenInScene = false;
    /// <summary>
    /// True while LoadNewScene waits for the async load; blocks ScreenInitFinished from starting
    /// the scene early.
    /// </summary>
    private bool mDuringLoadingScene;
    private GameObject mNeedAndroidPermissionCanvas;
    
    /// <summary>
    /// A protected constructor keeps outside code from creating the manager with new.
    /// </summary>
    protected ScreensManager() {}

    /// <summary>
    /// Safe to call more than once: orientation, permission check and permission canvas handling
    /// run every time, but the setup block runs only until mBInitialized is set.
    /// </summary>
    public void Initialize()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        bool isWritePermissionOk = UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE);
        Debug.Log("isWritePermissionOk: " + isWritePermissionOk);
        
        mNeedAndroidPermissionCanvas = GameObject.Find("NeedPermissionCanvas");
        // Without write permission, setup stops here and the permission canvas stays in place;
        // nothing below runs until a later call finds permission granted.
        if (isWritePermissionOk == false)
        {
            Debug.Log("Asking for permission");
            return;
        }
        
        Debug.Log("ScreenManager - Initialize");
        if (mNeedAndroidPermissionCanvas != null)
        {
            Destroy(mNeedAndroidPermissionCanvas);
            mNeedAndroidPermissionCanvas = null;
        }

        // Started in a scene other than Scene1, so the first screen gets the one-second delay in
        // SetScreen.
        if (SceneManager.GetActiveScene().name != "Scene1")
        {
            //the game took longer to load than showing the first pop up
            mFirstScreenInScene = true;
        }

        if (mBInitialized == false)
        {
            //init movie
            mOpeningMovie = ((GameObject)Instantiate(Resources.Load("open_close_baked", typeof(GameObject)))).GetComponent<GAF.Core.GAFBakedMovieClip>();
            mOpeningMovie.on_stop_play += OnOpeningMovieStop;
            
            // Seeds Unity's random generator with the millisecond part of the clock, a value from
            // 0 to 999.
            UnityEngine.Random.InitState(DateTime.Now.Millisecond);
            
            string currentLanguage;
            // A saved language choice wins over the device language.
            if (PlayerPrefs.HasKey("selectedLanguage"))
            {
                currentLanguage = PlayerPrefs.GetString("selectedLanguage");
            }
            else
            {
                currentLanguage = Application.systemLanguage.ToString();
            }

            Debug.Log("Current language: " + currentLanguage);
            // The device reports simplified Chinese as "ChineseSimplified", while the language
            // setter is given "Chinese".
            if (currentLanguage == "ChineseSimplified")
            {
                Debug.Log("Using regular Chinese translation");
                currentLanguage = "Chinese";
            }
            LangScript.setLanguage(currentLanguage);
            
            GameManager.Instance.Initialize();
            AnalyticsUtils.Instance.Initialize();
            
            GooglePlayGames.PlayGamesPlatform.Activate();

            if (GameManager.Instance.playerData.general.autoSigninGoogle)
            {
                SocialServicesHelper.Instance.SignIn(false);
            }
            
            FBUtils.Instance.Initialize();
            SupersonicUtils.Instance.Initialize();
            
            AudioManager.Instance.Initialize();

            // Captured before the flag is cleared below, so both the language analytics and the
            // Firebase initialization see the first-run value.
            bool isFirstTime = GameManager.Instance.playerData.general.isFirstTime;
            if (isFirstTime)
            {
                AnalyticsUtils.Instance.SendDeviceLanguage(Application.systemLanguage.ToString());
            }
            
            EventManagerScript.Instance.StartListening("event__serverTransactionFinished", OnServerTransactionFinished);
            FirebaseUtils.Instance.Initialize(currentLanguage, isFirstTime);
            MyIAPManager.Instance.Initialize();

            // Clears the first-run flag and saves immediately so these first-run steps happen only
            // on the first launch that gets this far.
            if (GameManager.Instance.playerData.general.isFirstTime)
            {
                GameManager.Instance.playerData.general.isFirstTime = false;
                GameManager.Instance.SaveData();
                AnalyticsUtils.Instance.SendABTestingInit(GameManager.Instance.playerData.general.ABNumber);
            }
            
            // In Scene1 the menu canvas is created later by PrepareNewScene; starting elsewhere
            // needs it now.
            if (SceneManager.GetActiveScene().name != "Scene1")
            {
                Debug.Log("We are on scene (" + SceneManager.GetActiveScene().name + "), this is only for debug purpose!!!");
                mGameMenuCanvas = (GameObject)Instantiate(Resources.Load("GameMenuCanvas", typeof(GameObject)));
                mGameMenuCanvasScript = mGameMenuCanvas.GetComponent<PauseMenuScript>();
                mGameMenuCanvasAnimator = mGameMenuCanvas.GetComponent<Animator>();
            }

            mBInitialized = true;
            
            // Screens finished reporting before initialization completed, so the scene start that
            // ScreenInitFinished deferred is done here.
            if (mScreenIsPendingStart == true)
            {
                PrepareNewScene();
            }
        }
    }

    /// <summary>
    /// Handles a single privacy popup close: it unsubscribes itself first, then records agreement
    /// and saves.
    /// </summary>
    private void OnPrivacyPolicyClosed(object obj)
    {
        EventManagerScript.Instance.StopListening("event_privacyPopupClosed", OnPrivacyPolicyClosed);
        GameManager.Instance.playerData.general.privacyPolicyAgreed = true;
        GameManager.Instance.SaveData();
    }

    /// <summary>
    /// True only while a screen script is set and the current screen index is 8 or higher; during a
    /// scene load currentScreen is -1, so it returns false.
    /// </summary>
    public bool IsCurrentScreenAfterDLC()
    {
        if (mCurrentScreenScript != null && currentScreen >= 8)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unsubscribes first so only the first server transaction result is handled; if the player
    /// data marks the user as blocked, a blocking canvas is created showing the stored message.
    /// </summary>
    private void OnServerTransactionFinished(object obj)
    {
        EventManagerScript.Instance.StopListening("event__serverTransactionFinished", OnServerTransactionFinished);
        
        if (GameManager.Instance.playerData.blockUser.blockUser)
        {
            Debug.Log("Blocking user with reason: " + GameManager.Instance.playerData.blockUser.blockMessage);
            GameObject newCanvas = (GameObject)Instantiate(Resources.Load("BlockUserCanvas", typeof(GameObject)));
            BlockUserCanvasScript script = newCanvas.GetComponent<BlockUserCanvasScript>();
            script.SetMessage(GameManager.Instance.playerData.blockUser.blockMessage);
        }
    }

    /// <summary>
    /// Reacts only when the "close" sequence stops after a screen has finished; mGameWasSaved is
    /// passed as the checkpoint flag, so a saving transition shows the checkpoint animation.
    /// </summary>
    private void OnOpeningMovieStop(GAFInternal.Core.IGAFMovieClip movieClip)
    {
        string sequenceName = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());
        if (mDuringScreen == false && sequenceName == "close")
        {
            SetScreen(mNextScreenIndex, mKeepBackgroundMusicNextScreenIndex, mGameWasSaved);
        }
    }

    /// <summary>
    /// Called by each screen of a newly loaded scene as it finishes its own setup; the screen is
    /// stored under its global index and the count is compared with the per-scene table.
    /// </summary>
    public void ScreenInitFinished(int screenIndex, GameObject screenGameObject)
    {
        mNumOfScreensInSceneThatAreInitialized++;
        mScreens[screenIndex] = screenGameObject;

        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
        int numOfScreensInSceneThatNeedToBeInitializedInScene = mNumOfScreensInSceneThatNeedToBeInitializedInScene[currentSceneIndex];
        Debug.Log("screens inited: " + mNumOfScreensInSceneThatAreInitialized + " out of " + numOfScreensInSceneThatNeedToBeInitializedInScene);
        // Only the exact count starts the scene; for example with an entry of 7, the seventh
        // report triggers it and further reports do not.
        if (mNumOfScreensInSceneThatAreInitialized == numOfScreensInSceneThatNeedToBeInitializedInScene)
        {
            Debug.Log("All screens are initialized (" + mNumOfScreensInSceneThatAreInitialized + "), preparing new scene");
            // Starts immediately only when setup is done and no load is in progress; otherwise the
            // flag defers the start to Initialize or to the end of LoadNewScene.
            if (mBInitialized && !mDuringLoadingScene)
            {
                PrepareNewScene();
            }
            else
            {
                mScreenIsPendingStart = true;
            }
        }
    }

    /// <summary>
    /// Ends the current screen: adds the time spent to total play time, picks the next index, saves
    /// and starts the close animation, whose end drives OnOpeningMovieStop.
    /// </summary>
    public void OnScreenFinished(bool needToSaveGame, int nextScreenIndex, bool keepBackgroundMusic)
    {
        float screenTime = Time.time - mTotalScreenTimeCounter;
        GameManager.Instance.playerData.general.totalGameTimePlayed += screenTime;
        // Rounds to two decimals, e.g. 123.456 becomes round(12345.6) / 100 = 123.46.
        GameManager.Instance.playerData.general.totalGameTimePlayed = (Mathf.Round(GameManager.Instance.playerData.general.totalGameTimePlayed * 100f) / 100f);
        Debug.Log("Screen " + (currentScreen+1) + " finished, Total game play time: " + GameManager.Instance.playerData.general.totalGameTimePlayed + " sec ");
        // Runs before SaveData below, so a newly set event-sent flag is saved in the same write.
        CheckTotalGamePlayTime();

        EnableSelfieImage(false);

        // -1 means the screen after this one, e.g. currentScreen 7 gives 8.
        if (nextScreenIndex != -1)
        {
            mNextScreenIndex = nextScreenIndex;
        }
        else
        {
            mNextScreenIndex = currentScreen + 1;
        }

        // The resume point is updated only for saving transitions, but the data is saved either
        // way to keep the play time.
        if (needToSaveGame)
        {
            GameManager.Instance.playerData.general.lastScreenPlayed = mNextScreenIndex;
        }

        GameManager.Instance.SaveData();

        mKeepBackgroundMusicNextScreenIndex = keepBackgroundMusic;
        mGameWasSaved = needToSaveGame;
        // Cleared before the close sequence starts, so OnOpeningMovieStop acts on its stop.
        mDuringScreen = false;
        mOpeningMovie.setSequence("close", true);
    }

    /// <summary>
    /// Detaches the manager's handler from the screen's finish event before destroying it; a null
    /// slot is skipped.
    /// </summary>
    private void UnloadScreen(GameObject screen)
    {
        if (screen != null)
        {
            Debug.Log("Unloading screen: " + screen.name);
            ScreenBaseScript screenScript = screen.GetComponent<ScreenBaseScript>();
            if (screenScript != null)
            {
                screenScript.on_screen_finish -= OnScreenFinished;
            }
            Destroy(screen);
        }
    }
    
    /// <summary>
    /// Destroys every screen belonging to the active scene and clears their slots, using the same
    /// index groups that SetScreen maps to scenes; Scene27 has no screens, so its branch does
    /// nothing.
    /// </summary>
    private void PrepareToUnloadScene()
    {
        Scene currentScene = SceneManager.GetActiveScene();
        if (currentScene.name == "Scene1")
        {
            UnloadScreen(mScreens[0]);
            UnloadScreen(mScreens[1]);
            mScreens[0] = null;
            mScreens[1] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene2")
        {
            UnloadScreen(mScreens[2]);
            UnloadScreen(mScreens[3]);
            mScreens[2] = null;
            mScreens[3] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene3")
        {
            UnloadScreen(mScreens[4]);
            UnloadScreen(mScreens[5]);
            mScreens[4] = null;
            mScreens[5] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene4")
        {
            UnloadScreen(mScreens[6]);
            UnloadScreen(mScreens[7]);
            mScreens[6] = null;
            mScreens[7] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene5")
        {
            UnloadScreen(mScreens[8]);
            UnloadScreen(mScreens[9]);
            mScreens[8] = null;
            mScreens[9] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene6")
        {
            UnloadScreen(mScreens[10]);
            UnloadScreen(mScreens[11]);
            UnloadScreen(mScreens[12]);
            UnloadScreen(mScreens[13]);
            UnloadScreen(mScreens[14]);
            UnloadScreen(mScreens[15]);
            UnloadScreen(mScreens[16]);
            mScreens[10] = null;
            mScreens[11] = null;
            mScreens[12] = null;
            mScreens[13] = null;
            mScreens[14] = null;
            mScreens[15] = null;
            mScreens[16] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene7")
        {
            UnloadScreen(mScreens[17]);
            UnloadScreen(mScreens[18]);
            UnloadScreen(mScreens[19]);
            UnloadScreen(mScreens[20]);
            UnloadScreen(mScreens[21]);
            UnloadScreen(mScreens[22]);
            UnloadScreen(mScreens[23]);
            UnloadScreen(mScreens[24]);
            UnloadScreen(mScreens[25]);
            UnloadScreen(mScreens[26]);
            UnloadScreen(mScreens[27]);
            mScreens[17] = null;
            mScreens[18] = null;
            mScreens[19] = null;
            mScreens[20] = null;
            mScreens[21] = null;
            mScreens[22] = null;
            mScreens[23] = null;
            mScreens[24] = null;
            mScreens[25] = null;
            mScreens[26] = null;
            mScreens[27] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene8")
        {
            UnloadScreen(mScreens[28]);
            UnloadScreen(mScreens[29]);
            UnloadScreen(mScreens[30]);
            mScreens[28] = null;
            mScreens[29] = null;
            mScreens[30] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene9")
        {
            UnloadScreen(mScreens[31]);
            UnloadScreen(mScreens[32]);
            UnloadScreen(mScreens[33]);
            mScreens[31] = null;
            mScreens[32] = null;
            mScreens[33] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene10")
        {
            UnloadScreen(mScreens[34]);
            UnloadScreen(mScreens[35]);
            mScreens[34] = null;
            mScreens[35] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene11")
        {
            UnloadScreen(mScreens[36]);
            UnloadScreen(mScreens[37]);
            mScreens[36] = null;
            mScreens[37] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene12")
        {
            UnloadScreen(mScreens[38]);
            UnloadScreen(mScreens[39]);
            UnloadScreen(mScreens[40]);
            mScreens[38] = null;
            mScreens[39] = null;
            mScreens[40] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene13")
        {
            UnloadScreen(mScreens[41]);
            mScreens[41] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene14")
        {
            UnloadScreen(mScreens[42]);
            mScreens[42] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene15")
        {
            UnloadScreen(mScreens[43]);
            mScreens[43] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene16")
        {
            UnloadScreen(mScreens[44]);
            mScreens[44] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene17")
        {
            UnloadScreen(mScreens[45]);
            mScreens[45] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene18")
        {
            UnloadScreen(mScreens[46]);
            mScreens[46] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene19")
        {
            UnloadScreen(mScreens[47]);
            mScreens[47] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene20")
        {
            UnloadScreen(mScreens[48]);
            mScreens[48] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene21")
        {
            UnloadScreen(mScreens[49]);
            UnloadScreen(mScreens[50]);
            mScreens[49] = null;
            mScreens[50] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene22")
        {
            UnloadScreen(mScreens[51]);
            mScreens[51] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene23")
        {
            UnloadScreen(mScreens[52]);
            mScreens[52] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene24")
        {
            UnloadScreen(mScreens[53]);
            mScreens[53] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene25")
        {
            UnloadScreen(mScreens[54]);
            mScreens[54] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene26")
        {
            UnloadScreen(mScreens[55]);
            UnloadScreen(mScreens[56]);
            mScreens[55] = null;
            mScreens[56] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene27")
        {
        }
        else if (SceneManager.GetActiveScene().name == "Scene28")
        {
            UnloadScreen(mScreens[57]);
            mScreens[57] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene29")
        {
            UnloadScreen(mScreens[58]);
            UnloadScreen(mScreens[59]);
            UnloadScreen(mScreens[60]);
            mScreens[58] = null;
            mScreens[59] = null;
            mScreens[60] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene30")
        {
            UnloadScreen(mScreens[61]);
            mScreens[61] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene31")
        {
            UnloadScreen(mScreens[62]);
            mScreens[62] = null;
        }
        else if (SceneManager.GetActiveScene().name == "Scene32")
        {
            UnloadScreen(mScreens[63]);
            mScreens[63] = null;
        }
    }

    /// <summary>
    /// Switches to screen newScreenindex. If that screen's scene is not active, it starts
    /// LoadNewScene and returns, and PrepareNewScene calls this method again after the load;
    /// otherwise it sets up audio, activates the screen and starts it.
    /// </summary>
    public void SetScreen(int newScreenindex, bool keepBackgroundMusicNextScreenIndex = false, bool needToShowCheckpointAnimation = false)
    {
        Debug.Log("Screen changed from: " + currentScreen + " to: " + newScreenindex);
        GC.Collect();
        
        //show ongoing animation
        ShowOnGoingAnimation();

        // The old screen gets its close callback and is hidden before any scene change, so it is
        // inactive even when the method returns early to load a scene.
        if (currentScreen != -1)
        {
            ScreenBaseScript old_screen_script = mScreens[currentScreen].GetComponent<ScreenBaseScript>();
            old_screen_script.OnPrepareToCloseScreen();
            mScreens[currentScreen].SetActive(false);
        }

        // Maps the index to its scene, e.g. 20 falls in 17–27 and needs Scene7; if Scene3 is
        // active, Scene7 is loaded and this call ends. No range maps to Scene27, and an index
        // outside every range goes straight on to mScreens.
        if (newScreenindex == 0 || newScreenindex == 1)
        {
            if (SceneManager.GetActiveScene().name != "Scene1")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene1"));
                return;
            }
        }
        else if (newScreenindex == 2 || newScreenindex == 3)
        {
            if (SceneManager.GetActiveScene().name != "Scene2")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene2"));
                return;
            }
        }
        else if (newScreenindex == 4 || newScreenindex == 5)
        {
            if (SceneManager.GetActiveScene().name != "Scene3")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene3"));
                return;
            }
        }
        else if (newScreenindex == 6 || newScreenindex == 7)
        {
            if (SceneManager.GetActiveScene().name != "Scene4")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene4"));
                return;
            }
        }
        else if (newScreenindex == 8 || newScreenindex == 9)
        {
            if (SceneManager.GetActiveScene().name != "Scene5")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene5"));
                return;
            }
        }
        else if (newScreenindex >= 10 && newScreenindex <= 16)
        {
            if (SceneManager.GetActiveScene().name != "Scene6")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene6"));
                return;
            }
        }
        else if (newScreenindex >= 17 && newScreenindex <= 27)
        {
            if (SceneManager.GetActiveScene().name != "Scene7")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene7"));
                return;
            }
        }
        else if (newScreenindex >= 28 && newScreenindex <= 30)
        {
            if (SceneManager.GetActiveScene().name != "Scene8")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene8"));
                return;
            }
        }
        else if (newScreenindex >= 31 && newScreenindex <= 33)
        {
            if (SceneManager.GetActiveScene().name != "Scene9")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene9"));
                return;
            }
        }
        else if (newScreenindex >= 34 && newScreenindex <= 35)
        {
            if (SceneManager.GetActiveScene().name != "Scene10")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene10"));
                return;
            }
        }
        else if (newScreenindex >= 36 && newScreenindex <= 37)
        {
            if (SceneManager.GetActiveScene().name != "Scene11")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene11"));
                return;
            }
        }
        else if (newScreenindex >= 38 && newScreenindex <= 40)
        {
            if (SceneManager.GetActiveScene().name != "Scene12")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene12"));
                return;
            }
        }
        else if (newScreenindex >= 41 && newScreenindex <= 41)
        {
            if (SceneManager.GetActiveScene().name != "Scene13")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene13"));
                return;
            }
        }
        else if (newScreenindex >= 42 && newScreenindex <= 42)
        {
            if (SceneManager.GetActiveScene().name != "Scene14")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene14"));
                return;
            }
        }
        else if (newScreenindex >= 43 && newScreenindex <= 43)
        {
            if (SceneManager.GetActiveScene().name != "Scene15")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene15"));
                return;
            }
        }
        else if (newScreenindex >= 44 && newScreenindex <= 44)
        {
            if (SceneManager.GetActiveScene().name != "Scene16")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene16"));
                return;
            }
        }
        else if (newScreenindex >= 45 && newScreenindex <= 45)
        {
            if (SceneManager.GetActiveScene().name != "Scene17")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene17"));
                return;
            }
        }
        else if (newScreenindex >= 46 && newScreenindex <= 46)
        {
            if (SceneManager.GetActiveScene().name != "Scene18")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene18"));
                return;
            }
        }
        else if (newScreenindex >= 47 && newScreenindex <= 47)
        {
            if (SceneManager.GetActiveScene().name != "Scene19")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene19"));
                return;
            }
        }
        else if (newScreenindex >= 48 && newScreenindex <= 48)
        {
            if (SceneManager.GetActiveScene().name != "Scene20")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene20"));
                return;
            }
        }
        else if (newScreenindex >= 49 && newScreenindex <= 50)
        {
            if (SceneManager.GetActiveScene().name != "Scene21")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene21"));
                return;
            }
        }
        else if (newScreenindex >= 51 && newScreenindex <= 51)
        {
            if (SceneManager.GetActiveScene().name != "Scene22")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene22"));
                return;
            }
        }
        else if (newScreenindex >= 52 && newScreenindex <= 52)
        {
            if (SceneManager.GetActiveScene().name != "Scene23")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene23"));
                return;
            }
        }
        else if (newScreenindex >= 53 && newScreenindex <= 53)
        {
            if (SceneManager.GetActiveScene().name != "Scene24")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene24"));
                return;
            }
        }
        else if (newScreenindex >= 54 && newScreenindex <= 54)
        {
            if (SceneManager.GetActiveScene().name != "Scene25")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene25"));
                return;
            }
        }
        else if (newScreenindex >= 55 && newScreenindex <= 56)
        {
            if (SceneManager.GetActiveScene().name != "Scene26")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene26"));
                return;
            }
        }
        else if (newScreenindex >= 57 && newScreenindex <= 57)
        {
            if (SceneManager.GetActiveScene().name != "Scene28")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene28"));
                return;
            }
        }
        else if (newScreenindex >= 58 && newScreenindex <= 60)
        {
            if (SceneManager.GetActiveScene().name != "Scene29")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene29"));
                return;
            }
        }
        else if (newScreenindex >= 61 && newScreenindex <= 61)
        {
            if (SceneManager.GetActiveScene().name != "Scene30")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene30"));
                return;
            }
        }
        else if (newScreenindex >= 62 && newScreenindex <= 62)
        {
            if (SceneManager.GetActiveScene().name != "Scene31")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene31"));
                return;
            }
        }
        else if (newScreenindex >= 63 && newScreenindex <= 63)
        {
            if (SceneManager.GetActiveScene().name != "Scene32")
            {
                StartCoroutine(LoadNewScene(newScreenindex, "Scene32"));
                return;
            }
        }
        
        // Pipe audio is loaded for screens 10 to 27 and released on entering screen 9 or 28, the
        // screens on either side of that range.
        if (newScreenindex >= 10 && newScreenindex <= 27) //Scene 6, 7
        {
            AudioManager.Instance.PreparePipesAudio();
        }
        else if (newScreenindex == 9 || newScreenindex == 28) //Scene 5, 8
        {
            AudioManager.Instance.UnLoadPipesAudio();
        }
        
        // After a scene load currentScreen is -1, so music and sounds are not stopped here on that
        // path.
        if (currentScreen != -1)
        {
            if (!keepBackgroundMusicNextScreenIndex)
            {
                AudioManager.Instance.StopBackgroundMusic();
            }
            AudioManager.Instance.StopAllSound();

        }

        AudioManager.Instance.PrepareAudioForScreen(newScreenindex, keepBackgroundMusicNextScreenIndex);

        Debug.Log("Starting screen: "+newScreenindex);

        // Start time for the play-time sum taken in OnScreenFinished.
        mTotalScreenTimeCounter = Time.time;

        SetPicHintActive(false);
        SetBinocularHintActive(false);
        mCurrentScreenScript = mScreens[newScreenindex].GetComponent<ScreenBaseScript>();
        // Resets the scene's "All" root found by PrepareNewScene to the origin, clearing any
        // offset left by the previous screen.
        mAllGameObject.transform.position = Vector2.zero;
        currentScreen = newScreenindex;

        mGameMenuCanvasScript.ShowWaitingImage(false, -1);
        // The curtain sequence is set to "open" with the flag false while the screen is activated,
        // and set again with true only once the screen actually starts.
        mOpeningMovie.setSequence("open", false);
        mScreens[newScreenindex].SetActive(true);

        // The first screen after Initialize found a scene other than Scene1 waits one second
        // through StartScreenDelayed; all others start at once.
        if (mFirstScreenInScene == true) //waiting for pre animation
        {
            mFirstScreenInScene = false;
            StartCoroutine(StartScreenDelayed());
        }
        else
        {
            mCurrentScreenScript.StartScreen();
            HideOnGoingAnimation();
            mOpeningMovie.setSequence("open", true);
            // From here the "close" movie stop is ignored until OnScreenFinished clears this flag.
            mDuringScreen = true;
        }

        if (needToShowCheckpointAnimation)
        {
            ShowCheckpointAnimation();
        }

        // The pause button stays off in the scene with build index 0.
        if (SceneManager.GetActiveScene().buildIndex != 0) 
        {
            mGameMenuCanvasScript.PauseButtonEnabled(true);
        }

        HandleThiefs(newScreenindex);
    }

    public void PauseButtonEnabled(bool bEnabled)
    {
        mGameMenuCanvasScript.PauseButtonEnabled(bEnabled);                    
    }
    
    private void HandleThiefs(int screenIndex)
    {
    }

    /// <summary>
    /// Same start steps as the immediate branch in SetScreen, run after one second.
    /// </summary>
    IEnumerator StartScreenDelayed()
    {
        yield return new WaitForSeconds(1f);
        mCurrentScreenScript.StartScreen();
        HideOnGoingAnimation();
        mOpeningMovie.setSequence("open", true);
        mDuringScreen = true;
    }
    public void BlinkHints()
    {
        mGameMenuCanvasScript.BlinkHints();
    }

    /// <summary>
    /// Coroutine for cross-scene moves: unloads current screens, remembers the target index, loads
    /// the scene asynchronously and, if the new screens already reported during the load, starts
    /// the scene.
    /// </summary>
    IEnumerator LoadNewScene(int screenIndex, string sceneName)
    {
        PrepareToUnloadScene();
        
        mPendingScreenIndexToShowAfterSceneLoad = screenIndex;
        mDuringLoadingScene = true;
        // Marks no active screen so SetScreen skips deactivation and audio stops on the next call.
        currentScreen = -1;
        mGameMenuCanvasScript.PauseButtonEnabled(false);

        // The new scene's screens count up from zero through ScreenInitFinished.
        mNumOfScreensInSceneThatAreInitialized = 0;

        DateTime loadingSceneStartTime = DateTime.Now;
        Debug.Log("Loading new scene: " + sceneName);

        GameManager.Instance.popupsManager.Clear();
        // Items are read before clearing and added back after the load, so the item set is carried
        // across the scene change.
        ItemsManager.GAME_ITEMS[] gameItems = ItemsManager.Instance.GetAllItems();
        ItemsManager.Instance.ClearItems();
        // Cleared before loading so only reports from the new scene's screens can set it again.
        mScreenIsPendingStart = false;
        
        mGameMenuCanvasScript.ShowWaitingImage(true, screenIndex);
        AsyncOperation asyncLoadLevel = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        
        // Polls once per frame until the single-mode load, which replaces the current scene,
        // completes.
        while (!asyncLoadLevel.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        TimeSpan loadingSceneTime = DateTime.Now - loadingSceneStartTime;
        
        Debug.Log("Loading scene finished (" + loadingSceneTime.Seconds + " sec) . screenIndex: " + screenIndex + ", sceneName: " + sceneName);
        ItemsManager.Instance.AddItems(gameItems);

        // From here ScreenInitFinished may start the scene itself; if all screens already reported
        // during the load, the flag below makes this coroutine do it.
        mDuringLoadingScene = false;
        if (mScreenIsPendingStart == true)
        {
            PrepareNewScene();
        }
    }

    /// <summary>
    /// Starts the loaded scene: finds the "All" root, creates the menu canvas if it does not exist,
    /// hides the hint buttons and shows the ongoing animation, then calls SetScreen with the
    /// pending index or the scene's first screen.
    /// </summary>
    private void PrepareNewScene()
    {
        mAllGameObject = GameObject.Find("All");
        if (mGameMenuCanvas == null)
        {
            mGameMenuCanvas = (GameObject)Instantiate(Resources.Load("GameMenuCanvas", typeof(GameObject)));
            mGameMenuCanvasScript = mGameMenuCanvas.GetComponent<PauseMenuScript>();
            mGameMenuCanvasAnimator = mGameMenuCanvas.GetComponent<Animator>();
        }

        mGameMenuCanvasScript.ShowHintButtons(false, false);

        ShowOnGoingAnimation();

        int screenIndex = 0;
        // The pending index is consumed once so a later scene without a pending index falls back
        // to its default.
        if (mPendingScreenIndexToShowAfterSceneLoad != -1)
        {
            screenIndex = mPendingScreenIndexToShowAfterSceneLoad;
            mPendingScreenIndexToShowAfterSceneLoad = -1;
        }
        else
        {
            //until all scene/screens have a pendind screenIndex
            Scene currentScene = SceneManager.GetActiveScene();
            // Default first screen per scene, matching the lowest index of that scene's group in
            // SetScreen; an unmatched name, including Scene27, keeps 0.
            switch (currentScene.name)
            {
                case "Scene1": //Scene1
                    screenIndex = 0;
                    break;
                case "Scene2": //Scene2
                    screenIndex = 2;
                    break;
                case "Scene3": //Scene3
                    screenIndex = 4;
                    break;
                case "Scene4": //Scene4
                    screenIndex = 6;
                    break;
                case "Scene5": //Scene5
                    screenIndex = 8;
                    break;
                case "Scene6": //Scene6
                    screenIndex = 10;
                    break;
                case "Scene7": //Scene7
                    screenIndex = 17;
                    break;
                case "Scene8": //Scene8
                    screenIndex = 28;
                    break;
                case "Scene9": //Scene9
                    screenIndex = 31;
                    break;
                case "Scene10": //Scene10
                    screenIndex = 34;
                    break;
                case "Scene11": //Scene11
                    screenIndex = 36;
                    break;
                case "Scene12": //Scene12
                    screenIndex = 38;
                    break;
                case "Scene13": //Scene13
                    screenIndex = 41;
                    break;
                case "Scene14": //Scene14
                    screenIndex = 42;
                    break;
                case "Scene15": //Scene15
                    screenIndex = 43;
                    break;
                case "Scene16": //Scene16
                    screenIndex = 44;
                    break;
                case "Scene17": //Scene17
                    screenIndex = 45;
                    break;
                case "Scene18": //Scene18
                    screenIndex = 46;
                    break;
                case "Scene19":
                    screenIndex = 47;
                    break;
                case "Scene20":
                    screenIndex = 48;
                    break;
                case "Scene21":
                    screenIndex = 49;
                    break;
                case "Scene22":
                    screenIndex = 51;
                    break;
                case "Scene23":
                    screenIndex = 52;
                    break;
                case "Scene24":
                    screenIndex = 53;
                    break;
                case "Scene25":
                    screenIndex = 54;
                    break;
                case "Scene26":
                    screenIndex = 55;
                    break;
                case "Scene28":
                    screenIndex = 57;
                    break;
                case "Scene29":
                    screenIndex = 58;
                    break;
                case "Scene30":
                    screenIndex = 61;
                    break;
                case "Scene31":
                    screenIndex = 62;
                    break;
                case "Scene32":
                    screenIndex = 63;
                    break;
            }
        }
        SetScreen(screenIndex, mKeepBackgroundMusicNextScreenIndex, mGameWasSaved);
    }
    
    /// <summary>
    /// Clears game states, hint buttons and items, then finishes the screen with next index 0
    /// without saving the resume point or keeping music; screen 0 is in Scene1, so another scene
    /// triggers a load.
    /// </summary>
    public void GoToMainMenu()
    {
        GameManager.Instance.ClearAllStates();
        
        mGameMenuCanvasScript.SetPicHintActive(false);
        mGameMenuCanvasScript.SetBinocularHintActive(false);

        ItemsManager.Instance.ClearItems();
        
        OnScreenFinished(false, 0, false);
    }
    
    /// <summary>
    /// Animator.Play with normalized time 0 restarts the state from its beginning; these show and
    /// hide states play on layer 0.
    /// </summary>
    public void ShowOnGoingAnimation()
    {
        mGameMenuCanvasAnimator.Play("OnGoingShow", 0, 0);
    }
    public void HideOnGoingAnimation()
    {
        mGameMenuCanvasAnimator.Play("OnGoingHide", 0, 0);
    }

    /// <summary>
    /// Plays on layer 1 from the start and moves the image to the given position; the image is
    /// looked up by name on first use and cached.
    /// </summary>
    public void ShowBadUIClick(Vector3 position)
    {
        mGameMenuCanvasAnimator.Play("BadUIClickAnimation", 1, 0);
        if (mBadClickImage == null)
        {
            mBadClickImage = GameObject.Find("BadClickImage");
        }
        mBadClickImage.transform.position = position;
    }

    /// <summary>
    /// Uses animator layer 2, separate from the click animations on layer 1 and the ongoing
    /// animation on layer 0.
    /// </summary>
    public void ShowCheckpointAnimation()
    {
        mGameMenuCanvasAnimator.Play("CheckPointNoTextAnimation", 2, 0);
    }
    
    /// <summary>
    /// Same as ShowBadUIClick but with the good click image and animation, both on layer 1.
    /// </summary>
    public void ShowGoodUIClick(Vector3 position)
    {
        if (mGoodUICircleImage == null)
        {
            mGoodUICircleImage = GameObject.Find("GoodUICircleImage");
        }
        mGameMenuCanvasAnimator.Play("GoodUIClickAnimation", 1, 0);
        mGoodUICircleImage.transform.position = position;
    }

    /// <summary>
    /// Sends the minimum play time event at most once: the flag in player data blocks later sends
    /// once total time exceeds the configured threshold.
    /// </summary>
    void CheckTotalGamePlayTime()
    {
        if (GameManager.Instance.playerData.general.totalGameTimePlayed > AppConfigurationScript.MIN_TIME_FOR_PLAY_FB_EVENT_IN_SEC && GameManager.Instance.playerData.general.fbMinTimeEventSent == false)
        {
            Debug.Log("Sending min time for game play event to FB (" + AppConfigurationScript.MIN_TIME_FOR_PLAY_FB_EVENT_IN_SEC + ")");
            GameManager.Instance.playerData.general.fbMinTimeEventSent = true;
            FBUtils.Instance.SendUserPlayedMinTimeEvent(AppConfigurationScript.MIN_TIME_FOR_PLAY_FB_EVENT_IN_SEC);
        }
    }
    
    public void ShowHintsTutorial()
    {
        mGameMenuCanvasScript.OnShowHintsTutorial();
    }
    /// <summary>
    /// Asks the current screen for its picture hint; an index at or above the self-handled base is
    /// handled by the screen itself, 0 means no hint, and any other value is shown by the menu
    /// canvas.
    /// </summary>
    public void OnPicHintPressed()
    {
        int picHintIndex = mCurrentScreenScript.GetPicHintIndex(true);
        if (picHintIndex >= HintsManager.PIC_HINT_SELF_HANDLED_BASE_ID)
        {
            //scripts that overide BaseScreenScript need to implement this f'll
            mCurrentScreenScript.HandleSelfPicHint(picHintIndex);
            AnalyticsUtils.Instance.SendPicHIntActivated(mCurrentScreenScript.name, picHintIndex);
        }
        else if (picHintIndex != 0)
        {
            mGameMenuCanvasScript.ShowPicHint(mCurrentScreenScript.name, picHintIndex);
            AnalyticsUtils.Instance.SendPicHIntActivated(mCurrentScreenScript.name, picHintIndex);
                    
        }
    }

    public void SetPicHintActive(bool isActive)
    {
        mGameMenuCanvasScript.SetPicHintActive(isActive);
    }
    public void ShowBinocularHint()
    {
        mCurrentScreenScript.ShowBinocularHint();
    }
    public void SetBinocularHintActive(bool isActive)
    {
        mGameMenuCanvasScript.SetBinocularHintActive(isActive);
    }
    public void ShowHintButtons(bool bShowBHint, bool bShowPicHint)
    {
        mGameMenuCanvasScript.ShowHintButtons(bShowBHint, bShowPicHint);
    }
    
    /// <summary>
    /// selfieIndex defaults to -1 when only turning the image off, as OnScreenFinished does.
    /// </summary>
    public void EnableSelfieImage(bool bEnable, int selfieIndex = -1)
    {
        mGameMenuCanvasScript.EnableSelfieImage(bEnable, selfieIndex);
    }
}
