/*
 * Runs one game screen as a state machine around a baked hero animation. Taps on three UI objects
 * pick a state, and SetState starts the matching hero sequence and sound. The on_stop_play handler
 * registered in Start then reacts to whichever sequence ended, either moving to the next state or
 * sending a screen-finished event. Giving the collected flowers to the boss opens a pin mini-game
 * through BossGameScript, whose result returns through OnPinGameClosed. Progress such as first
 * entry, flowers given and the win is kept in GameManager's screen57State, so it outlasts this
 * object.
 */
using GAF;
using GAF.Core;
using GAFInternal.Core;
using UnityEngine;

public class Screen57Manager : ScreenBaseScript
{
    public delegate void PinClosedDelegate(PinGameCloseState closeState);
    /// <summary>
    /// OnPinGameClosed treats Closed as a loss but leaves the stored win flag unchanged, while Won
    /// and Lost overwrite it.
    /// </summary>
    public enum PinGameCloseState { Closed, Won, Lost };

    /// <summary>
    /// Idle, Idle2 and Idle3 loop a rest pose and differ in which tap targets they enable: Idle
    /// enables all three, Idle2 only the boss and Idle3 only the left exit. Most other states start
    /// a play-once sequence whose end is handled in Start's callback.
    /// </summary>
    enum SCREEN_STATE { None, EnterRight, Idle, Idle2, GoLeft, GoRight, HandleBoss, PlayGame, WonGame, LostGame, Idle3 };
    /// <summary>
    /// Starts as None, the first enum value, so the first SetState call always passes its
    /// inequality check.
    /// </summary>
    SCREEN_STATE mState;

    GAF.Core.GAFBakedMovieClip mHeroGAFMovieClip;
    GAF.Core.GAFBakedMovieClip mCloudsGAFMovieClip;

    GameObject mUIOutLeft;
    GameObject mUIOutRight;
    GameObject mUIBoss;

    /// <summary>
    /// Assigned outside this class; PlayGame calls StartGame on it.
    /// </summary>
    public BossGameScript mScreen57PinGameScript;

    public GameObject PinGameContainer;

    //-----------------------------------------------
    // Use this for initialization
    void Start()
    {
        mScreenIndex = 58;

        //set base variables
        InitBaseScript();

        mUIOutLeft = GameObject.Find("UI_57OutLeft");
        mUIOutRight = GameObject.Find("UI_57OutRight");
        mUIBoss = GameObject.Find("UI_57Boss");

        //init
        mHeroGAFMovieClip = GameObject.Find("hero57c_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();
        mCloudsGAFMovieClip = GameObject.Find("clouds57_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();

        // One callback serves every hero sequence and dispatches on the name of the sequence that
        // just stopped, so each play-once sequence chains to its follow-up here.
        mHeroGAFMovieClip.on_stop_play += (movieClip) =>
        {
            string activeSequence = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());
            if (activeSequence == "open")
            {
                // Clearing the flag means "open" plays only on the first visit; later entries
                // start directly with "out_to_idle".
                Singleton<GameManager>.Instance.screen57State.firstTimeOnScreen = false;

                SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN57__ENTER);

                // Entry chain on a first visit: open, then out_to_idle, then Idle.
                mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                mHeroGAFMovieClip.setSequence("out_to_idle", true);
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s57_sky_7_out_to_idle);
            }
            else if (activeSequence == "out_to_idle")
            {
                SetState(SCREEN_STATE.Idle);
            }
            else if (activeSequence == "idle_to_out")
            {
                // Records the side from which screen 56 will be entered before the finished event
                // is sent.
                Singleton<GameManager>.Instance.screen56State.enterFrom = GameManager.Screen56State.EnterFromEnum.Left;

                //send goto screen 56 event
                SendScreenFinishedEvent(false, 57, true);
            }
            else if (activeSequence == "finish")
            {
                // Reached only from GoLeft when wonBossGame is set, so this branch is the exit
                // after a won boss game.
                Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);

                //Send time event on finish
                Singleton<GameManager>.Instance.screenTimeCounter = Time.time;

                //send a full finished event
                SendScreenFinishedEvent(true, -1, false);
            }
            else if (activeSequence == "go_left")
            {
                // go_left plays both from GoLeft without a win and from HandleBoss without all
                // flowers; in both cases the hero comes back to Idle on this screen.
                SetState(SCREEN_STATE.Idle);
            }
            else if (activeSequence == "give_flowers")
            {
                //remove items
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S55_Flower);
                // Removes exactly the six items HeroHasAllFlowers counts, and give_flowers is
                // played only after that check passed.
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S56_Flower1);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S56_Flower2);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S56_Flower3);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S56_Flower4);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S56_Flower5);

                // Once set, a later boss tap skips the hand-over and goes straight to PlayGame.
                Singleton<GameManager>.Instance.screen57State.bossHasFlowers = true;

                SetState(SCREEN_STATE.PlayGame);
            }
            else if (activeSequence == "win")
            {
                // After a win only the left exit is enabled, and GoLeft then plays "finish".
                SetState(SCREEN_STATE.Idle3); 
            }
            else if (activeSequence == "loss")
            {
                // After a loss only the boss is enabled, so the player can retry the game.
                SetState(SCREEN_STATE.Idle2);
            }
        };

        //Common Events, for all scenes
        StartCommon();
    }

    //-----------------------------------------------
    public override void OnStartScreen()
    {
        HandleMarksOnUI();
        TurnOffAllMarks();

        // The clouds loop on their own clip, independent of the hero's state changes.
        mCloudsGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
        mCloudsGAFMovieClip.setSequence("Default", true);

        // Hidden on every screen start, whatever state the mini-game was left in.
        PinGameContainer.SetActive(false);

        SetState(SCREEN_STATE.EnterRight);

        if (!Singleton<AudioManager>.Instance.IsBackgroundMusicPlaying())
        {
            Singleton<AudioManager>.Instance.PlayBackgroundMusicScreen(51, 0.5f, true);
        }

        Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);
    }

    //-----------------------------------------------
    void SetState(SCREEN_STATE newState)
    {
        // A repeated request for the current state is ignored. For example, a second left-exit tap
        // while GoLeft is already playing does not restart go_left.
        if (mState != newState)
        {
            Debug.Log("Screen state from: " + mState + " to: " + newState);

            // Lets a case request a follow-up state, which is entered only after mState has been
            // updated below.
            SCREEN_STATE nextState = SCREEN_STATE.None;

            switch (newState)
            {
                case SCREEN_STATE.EnterRight:
                    ShowONGoingAnimation();

                    // Chooses the long intro on the first visit and the short entry afterwards.
                    if (Singleton<GameManager>.Instance.screen57State.firstTimeOnScreen)
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("open", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s57_sky_7_open);
                    }
                    else
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("out_to_idle", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s57_sky_7_out_to_idle);
                    }
                    break;

                case SCREEN_STATE.Idle:
                    HideOnGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
                    mHeroGAFMovieClip.setSequence("idle", true);

                    mUIOutLeft.SetActive(true);
                    mUIOutRight.SetActive(true);
                    mUIBoss.SetActive(true);
                    break;
                case SCREEN_STATE.Idle2:
                    HideOnGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
                    mHeroGAFMovieClip.setSequence("idle2", true);

                    mUIBoss.SetActive(true);
                    break;
                case SCREEN_STATE.Idle3:
                    HideOnGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
                    mHeroGAFMovieClip.setSequence("idle3", true);

                    mUIOutLeft.SetActive(true);
                    break;
                case SCREEN_STATE.GoRight:
                    ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("idle_to_out", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s57_sky_7_idle_to_out);
                    break;
                case SCREEN_STATE.GoLeft:

                    ShowONGoingAnimation();

                    // The left exit leaves the screen only after a won boss game; otherwise the
                    // hero just walks out and back.
                    if (Singleton<GameManager>.Instance.screen57State.wonBossGame)
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("finish", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s57_sky_7_finish);
                    }
                    else
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("go_left", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s57_sky_7_go_left);
                    }
                    break;

                case SCREEN_STATE.HandleBoss:
                    ShowONGoingAnimation();

                    // Three outcomes: if flowers were already given, go straight to the game; if
                    // all six are held, hand them over; otherwise walk away via go_left and return
                    // to Idle.
                    if (!Singleton<GameManager>.Instance.screen57State.bossHasFlowers)
                    {
                        if (HeroHasAllFlowers())
                        {
                            mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                            mHeroGAFMovieClip.setSequence("give_flowers", true);
                            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s57_sky_7_give_flowers);

                            SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN57__GIVE_FLOWERS);
                        }
                        else
                        {
                            mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                            mHeroGAFMovieClip.setSequence("go_left", true);
                            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s57_sky_7_go_left);
                        }
                    }
                    else
                    {
                        // Chained rather than called here, so that mState becomes HandleBoss first
                        // and the recursive SetState(PlayGame) passes the inequality check.
                        nextState = SCREEN_STATE.PlayGame;
                    }

                    break;
                case SCREEN_STATE.PlayGame:

                    // Hides the item bar, the picture hint and the hint buttons while the
                    // mini-game runs.
                    Singleton<ItemsManager>.Instance.HideBar();

                    ShowONGoingAnimation();
                    SetPicHintActive(false);
                    Singleton<ScreensManager>.Instance.ShowHintButtons(false, false);

                    // The screen stays in PlayGame until the mini-game calls OnPinGameClosed.
                    mScreen57PinGameScript.StartGame(OnPinGameClosed);
                    break;

                case SCREEN_STATE.WonGame:
                    ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("win", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s57_sky_7_win);

                    // Only a win sends this flow event; LostGame sends none.
                    SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN57__WIN_GAME);
                    break;

                case SCREEN_STATE.LostGame:
                    ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("loss", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s57_sky_7_loss);
                    break;
            }

            // Updated after the switch but before the hint checks and any chained call, so both
            // see the new state.
            mState = newState;

            CheckPicHintActivation();
            CheckBHintActivation();

            if (nextState != SCREEN_STATE.None)
            {
                SetState(nextState);
            }
        }
    }

    //-----------------------------------------------
    public void OnPinGameClosed(PinGameCloseState closeState)
    {
        // Closing the game counts as a loss for the animation, while wonBossGame keeps its earlier
        // value.
        if (closeState == PinGameCloseState.Closed)
        {
            SetState(SCREEN_STATE.LostGame);
        }
        else
        {
            // Won stores true and Lost stores false, and the same flag selects the next state.
            Singleton<GameManager>.Instance.screen57State.wonBossGame = (closeState == PinGameCloseState.Won);
            SetState(Singleton<GameManager>.Instance.screen57State.wonBossGame ? SCREEN_STATE.WonGame : SCREEN_STATE.LostGame);
        }
    }

    //--------------------------------------------------
    bool HeroHasAllFlowers()
    {
        // Counts how many of the six flower items are held. Each HaveItem hit adds one, so holding
        // five of the six gives 5 and the check fails.
        int flowers = 0;

        flowers = Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S55_Flower) ? (flowers + 1) : flowers;
        flowers = Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S56_Flower1) ? (flowers + 1) : flowers;
        flowers = Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S56_Flower2) ? (flowers + 1) : flowers;
        flowers = Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S56_Flower3) ? (flowers + 1) : flowers;
        flowers = Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S56_Flower4) ? (flowers + 1) : flowers;
        flowers = Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S56_Flower5) ? (flowers + 1) : flowers;

        // True only when all six distinct items are present.
        return flowers == 6;
    }

    //--------------------------------------------------
    public override void OnPrepareToCloseScreen()
    {
        //Call base OnPrepareToCloseScreen() code
        base.OnPrepareToCloseScreen();
    }

    //--------------------------------------------------
    public override void OnUIPress(GameObject UIObject)
    {
        // Only the three tap targets found in Start are handled, and any other UI object is
        // ignored.
        if (UIObject.Equals(mUIOutLeft))
        {
            SetState(SCREEN_STATE.GoLeft);
        }
        else if (UIObject.Equals(mUIOutRight))
        {
            SetState(SCREEN_STATE.GoRight);
        }
        else if (UIObject.Equals(mUIBoss))
        {
            SetState(SCREEN_STATE.HandleBoss);
        }
    }

    //--------------------------------------------------
    public override int GetPicHintIndex(bool activated)
    {
        // Returns 0 whatever the activated flag says.
        return 0;
    }
}
