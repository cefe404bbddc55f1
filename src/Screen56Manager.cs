/*
 * Runs one game screen as a state machine that drives a hero animation, five food animations, a
 * plank, a tape and their tap targets. The screen holds two puzzles. In the first, food taps swap
 * foods between paired slots until every slot holds its own food. In the second, six food taps in
 * one exact order win a song. OnStartScreen picks the first state from the persisted
 * GameManager.screen56State, and SetState starts each state's animations and sound. Most later
 * transitions come from the on_stop_play handlers, which read the name of the sequence that just
 * finished. Puzzle progress is kept in screen56State fields (CurrentFruitIndex, tapeOnFloor,
 * SangSong, wasInIdleBand), so it survives leaving and re-entering the screen.
 */
using UnityEngine;
using System.Collections;
using GAF.Core;
using DG.Tweening;

public class Screen56Manager : ScreenBaseScript
{
    /// <summary>
    /// Sprite that fades in when the Song state starts and fades out again 17 seconds later.
    /// </summary>
    public SpriteRenderer mLightSong;
    /// <summary>
    /// Root of the tape popup. Start hides it, ShowTapePopup turns it on and HideTapePopup turns it
    /// off once its scale-out has run.
    /// </summary>
    public GameObject mTapeCanvas;
    /// <summary>
    /// Scaled from zero to one to pop the tape popup in, and back to zero to pop it out.
    /// </summary>
    public RectTransform mTapeContainer;

    /// <summary>
    /// Hero sequences that finish fire on_stop_play, and most transitions between these states
    /// happen there. UI taps and the fruit catch handler cause the rest.
    /// </summary>
    private enum SCREEN_STATE
    {
        None,
        BossIn,
        HeroEnterRight,
        HeroEnterLeft,
        Idle1,
        SwitchFood,
        FoodsInPlace,
        GoToBand,
        IdleBand,
        MakeBurp,
        WinBurpGame,
        LostBurpGame,
        Song,
        SongIdle,
        OutLeft,
        OutRight,
        ShowTape
    }

    /// <summary>
    /// Holds the current state. SetState ignores a request for this same state, and the exit cases
    /// read it to choose which exit animation to play.
    /// </summary>
    private SCREEN_STATE mState;

    private GAFBakedMovieClip mPlaneGAFMovieClip;

    private GAFBakedMovieClip mChipsGAFMovieClip;
    private GAFBakedMovieClip mCokeGAFMovieClip;
    private GAFBakedMovieClip mAppleGAFMovieClip;
    private GAFBakedMovieClip mMelonGAFMovieClip;
    private GAFBakedMovieClip mPearGAFMovieClip;
    private GAFBakedMovieClip mTapeGAFMovieClip;
    private GAFBakedMovieClip mHeroGAFMovieClip;
    /// <summary>
    /// Kept in the same slot order as mFruitsNames and the five food tap targets, so one index
    /// means the same slot in all three.
    /// </summary>
    private GAFBakedMovieClip[] mFruitsMovieClip;

    private GameObject mUIOutLeft;
    private GameObject mUIOutRight;
    private GameObject mUIChips;
    private GameObject mUICoke;
    private GameObject mUIApple;
    private GameObject mUIMelon;
    private GameObject mUIPear;
    private GameObject mUITape;

    /// <summary>
    /// Sequence names are built as slot name, then the name of the food that slot now holds, then a
    /// suffix. For example, slot 0 holding food 2 idles with "chips_apple_idle".
    /// </summary>
    private string[] mFruitsNames = { "chips", "coke", "apple", "melon", "pear" };
    /// <summary>
    /// Gives each slot its swap partner: 0 pairs with 2, 1 with 3, 2 with 4, 3 with 0 and 4 with 1.
    /// Tapping melon (3) therefore swaps the contents of slots 3 and 0.
    /// </summary>
    private int[] mFruitsTransferIndex = { 2, 3, 4, 0, 1 };
    /// <summary>
    /// ThrowFruit stores both slots of the current swap here, and CatchFruit reads them 0.5 seconds
    /// later to start the catch animations.
    /// </summary>
    private int mFruitThrowIndex;
    private int mFruitCatchIndex;

    /// <summary>
    /// Both clips in a swap fire on_stop_play. These flags let only the first throw finish start
    /// CatchFruit, and let only the first catch finish act differently from the second.
    /// </summary>
    private bool mStateThrowedFood;
    private bool mStateCatchedFood;

    /// <summary>
    /// The winning tap order for the band puzzle, as food indices: chips, apple, apple, coke,
    /// melon, melon.
    /// </summary>
    private int[] mBurpsWinOrder = { 0, 2, 2, 1, 3, 3 };
    /// <summary>
    /// Counts band taps that have finished playing. Entering the band resets it to 0. The hero
    /// handler raises it by one after each hero_&lt;food&gt; sequence ends.
    /// </summary>
    private int mStateBurpCount;
    /// <summary>
    /// MakeBurp writes each tap into slot mStateBurpCount, so the array only has room for six taps
    /// per band session.
    /// </summary>
    private int[] mBurpsActualOrder = new int[6];
    /// <summary>
    /// Set when an exit has to pass back through Idle1 first. When Idle1 is entered with this set,
    /// it clears the flag and moves straight on to OutRight.
    /// </summary>
    private bool mStateContinueToOutRight;

    void Start()
    {
        // Assigned before InitBaseScript runs.
        mScreenIndex = 57;
        InitBaseScript();

        // GameObject.Find only returns active objects, so these tap targets must be active when
        // Start runs.
        mUIOutLeft = GameObject.Find("UI_56ExitLeft");
        mUIOutRight = GameObject.Find("UI_56ExitRight");
        mUIChips = GameObject.Find("UI_56AChips");
        mUICoke = GameObject.Find("UI_56ACock");
        mUIApple = GameObject.Find("UI_56Apple");
        mUIMelon = GameObject.Find("UI_56Melon");
        mUIPear = GameObject.Find("UI_56Pear");
        mUITape = GameObject.Find("UI_56Tape");

        mPlaneGAFMovieClip = GameObject.Find("plank_workers56a_baked").GetComponent<GAFBakedMovieClip>();

        mChipsGAFMovieClip = GameObject.Find("chips56a_baked").GetComponent<GAFBakedMovieClip>();
        mCokeGAFMovieClip = GameObject.Find("coke56a_baked").GetComponent<GAFBakedMovieClip>();
        mAppleGAFMovieClip = GameObject.Find("apple56a_baked").GetComponent<GAFBakedMovieClip>();
        mMelonGAFMovieClip = GameObject.Find("melon56a_baked").GetComponent<GAFBakedMovieClip>();
        mPearGAFMovieClip = GameObject.Find("pear56a_baked").GetComponent<GAFBakedMovieClip>();
        mTapeGAFMovieClip = GameObject.Find("tape56a_baked").GetComponent<GAFBakedMovieClip>();
        mHeroGAFMovieClip = GameObject.Find("hero56b_baked").GetComponent<GAFBakedMovieClip>();
        // Same slot order as mFruitsNames: chips, coke, apple, melon, pear.
        mFruitsMovieClip = new GAFBakedMovieClip[] {
            mChipsGAFMovieClip, mCokeGAFMovieClip, mAppleGAFMovieClip, mMelonGAFMovieClip, mPearGAFMovieClip
        };

        // The popup stays hidden until the hero's "tape" sequence finishes.
        mTapeCanvas.SetActive(false);

        // Maps the hero sequence that just ended to the next step. Looping idle sequences are
        // started with wrap mode Loop and are not matched here.
        mHeroGAFMovieClip.on_stop_play += delegate (GAFInternal.Core.IGAFMovieClip movieClip)
        {
            string sequenceName = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());
            if (sequenceName == "boss_in")
            {
                SetState(SCREEN_STATE.HeroEnterRight);
            }
            else if (sequenceName == "right_to_idle1")
            {
                SetState(SCREEN_STATE.Idle1);
            }
            else if (sequenceName == "left_to_idle1")
            {
                SetState(SCREEN_STATE.Idle1);
            }
            else if (sequenceName == "burp_food_finish")
            {
                // The food puzzle is solved at this point. The flag is stored in persisted state
                // so later visits show the tape and send any food tap to the band.
                Singleton<GameManager>.Instance.screen56State.tapeOnFloor = true;

                SetFuitsIdle();
                SetState(SCREEN_STATE.Idle1);
            }
            else if (sequenceName == "idle1_to_band")
            {
                // Reset before IdleBand so the six taps of this band session fill
                // mBurpsActualOrder from index 0.
                mStateBurpCount = 0;
                SetState(SCREEN_STATE.IdleBand);
            }
            else if (sequenceName == "burp_wrong")
            {
                SetState(SCREEN_STATE.Idle1);
            }
            else if (sequenceName == "burps_win")
            {
                SetState(SCREEN_STATE.Song);
            }
            else if (sequenceName == "song")
            {
                // The song reward: five items are added, the tape is taken off the floor and
                // SangSong is set. While SangSong is set, Idle1 hides the food targets and the
                // tape target.
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S56_Flower1);
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S56_Flower2);
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S56_Flower3);
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S56_Flower4);
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S56_Flower5);
                Singleton<GameManager>.Instance.screen56State.tapeOnFloor = false;
                Singleton<GameManager>.Instance.screen56State.SangSong = true;
                // Brings the background music back up after the Song state set its volume to 0.
                Singleton<AudioManager>.Instance.BackgroundMusicVolumeChange(0.5f, 1f);
                SetState(SCREEN_STATE.SongIdle);
            }
            else if (sequenceName == "tape")
            {
                StartCoroutine(ShowTapePopup());
            }
            else if (sequenceName == "tape_down")
            {
                SetState(SCREEN_STATE.Idle1);
            }
            else if (sequenceName == "idle1_to_right")
            {
                // The next screen is told to place the hero on its left side before this screen
                // reports that it has finished.
                Singleton<GameManager>.Instance.screen55State.enterFrom = GameManager.Screen55State.EnterFromEnum.Left;
                SendScreenFinishedEvent(false, 56, true);
            }
            else if (sequenceName == "idle1_to_left" || sequenceName == "band_idle_to_left" || sequenceName == "song_idle_to_left")
            {
                SendScreenFinishedEvent(false, -1, true);
            }
            else if (sequenceName == "band_idle_to_idle1")
            {
                SetState(SCREEN_STATE.Idle1);
            }
            else if (sequenceName == "song_idle_to_idle1")
            {
                SetState(SCREEN_STATE.Idle1);
            }
            else if (sequenceName == "hero_chips" || sequenceName == "hero_coke" || sequenceName == "hero_apple" || sequenceName == "hero_melon" || sequenceName == "hero_pear")
            {
                // Counts a band tap only once its hero animation has ended. Taps made while it
                // plays are ignored, because mState is MakeBurp and not IdleBand.
                mStateBurpCount++;

                // After the sixth tap the whole recorded order is compared with the winning order.
                // For example, the taps chips, apple, apple, coke, melon, melon record
                // {0,2,2,1,3,3}, which matches and wins. A single different entry loses.
                if (mStateBurpCount == mBurpsWinOrder.Length)
                {
                    bool won = true;
                    for (int i = 0; i < mBurpsWinOrder.Length; i++)
                    {
                        if (mBurpsActualOrder[i] != mBurpsWinOrder[i])
                        {
                            won = false;
                            break;
                        }
                    }
                    if (won)
                    {
                        SetState(SCREEN_STATE.WinBurpGame);
                    }
                    else
                    {
                        SetState(SCREEN_STATE.LostBurpGame);
                    }
                }
                else
                {
                    // Fewer than six taps so far: the foods go back to idle and the screen waits
                    // in IdleBand for the next tap.
                    SetFuitsIdle();
                    SetState(SCREEN_STATE.IdleBand);
                }
            }
        };

        for (int i = 0; i < mFruitsMovieClip.Length; ++i)
        {
            // One handler is shared by all five food clips. Its throw and catch branches run the
            // second half of a swap that ThrowFruit starts. Other sequences, such as
            // burp_food_finish or hero_chips, match neither branch and are ignored.
            mFruitsMovieClip[i].on_stop_play += delegate (GAFInternal.Core.IGAFMovieClip movieClip)
            {
                string sequenceName = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());
                // The first throw to finish starts the catch phase. The partner's throw finishes
                // later and is ignored because the flag is already set.
                if (sequenceName.Contains("throw"))
                {
                    if (!mStateThrowedFood)
                    {
                        mStateThrowedFood = true;
                        StartCoroutine(CatchFruit());
                    }
                }
                else if (sequenceName.Contains("catch"))
                {
                    if (!mStateCatchedFood)
                    {
                        mStateCatchedFood = true;
                        // Cuts the name at "catch" and keeps the trailing underscore, so
                        // "chips_apple_catch" becomes "chips_apple_" and the clip then loops
                        // "chips_apple_idle".
                        string tmp = sequenceName.Substring(0, sequenceName.IndexOf("catch"));
                        ((GAFBakedMovieClip)movieClip).settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                        movieClip.setSequence(tmp + "idle", true);
                    }
                    else if (AreAllFoodsInPlace())
                    {
                        SetState(SCREEN_STATE.FoodsInPlace);
                    }
                    else
                    {
                        string tmp = sequenceName.Substring(0, sequenceName.IndexOf("catch"));
                        ((GAFBakedMovieClip)movieClip).settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                        movieClip.setSequence(tmp + "idle", true);

                        SetState(SCREEN_STATE.Idle1);
                    }
                }
            };
        }

        // Cleared so that the first entry into Idle1 cannot chain into an exit.
        mStateContinueToOutRight = false;

        StartCommon();
    }

    public override void OnStartScreen()
    {
        // Food clips are set from the persisted CurrentFruitIndex, so a partly solved puzzle looks
        // the same as when the screen was left.
        SetFuitsIdle();

        HandleMarksOnUI();
        TurnOffAllMarks();
        // In both branches the tape clip's sequence is set with the play flag false, unlike the
        // animated cases. The tape is shown lying idle once the food puzzle is solved, and
        // otherwise it is set to the solved sequence.
        if (Singleton<GameManager>.Instance.screen56State.tapeOnFloor)
        {
            mTapeGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
            mTapeGAFMovieClip.setSequence("tape_idle", false);
            SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN56__WON_FRUIT_GAME);
        }
        else
        {
            mTapeGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
            mTapeGAFMovieClip.setSequence("burp_food_finish", false);
        }

        // The first visit plays the boss intro. Its end chains into HeroEnterRight.
        if (Singleton<GameManager>.Instance.screen56State.firstTimeOnScreen)
        {
            Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);
            Singleton<GameManager>.Instance.screen56State.firstTimeOnScreen = false;
            SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN56__ENTER);
            SetState(SCREEN_STATE.BossIn);
        }
        else
        {
            // After the song, the plank, the foods and the tape are turned off for every later
            // visit.
            if (Singleton<GameManager>.Instance.screen56State.SangSong == true)
            {
                mPlaneGAFMovieClip.gameObject.SetActive(false);
                mChipsGAFMovieClip.gameObject.SetActive(false);
                mCokeGAFMovieClip.gameObject.SetActive(false);
                mAppleGAFMovieClip.gameObject.SetActive(false);
                mMelonGAFMovieClip.gameObject.SetActive(false);
                mPearGAFMovieClip.gameObject.SetActive(false);
                mTapeGAFMovieClip.gameObject.SetActive(false);
            }

            // Any entry value other than Right, including a default, uses the left entrance.
            if (Singleton<GameManager>.Instance.screen56State.enterFrom == GameManager.Screen56State.EnterFromEnum.Right)
            {
                SetState(SCREEN_STATE.HeroEnterRight);
            }
            else
            {
                SetState(SCREEN_STATE.HeroEnterLeft);
            }
        }
    }

    /// <summary>
    /// Starts the animations, sounds and tap targets of newState, then records it. A request for
    /// the current state does nothing, which also drops repeated taps on the same exit.
    /// </summary>
    void SetState(SCREEN_STATE newState)
    {
        if (mState != newState)
        {
            Debug.Log("Screen state from: " + mState + " to: " + newState);

            // Lets a case ask for a second transition. It runs only after mState has been updated,
            // so the second call sees the new state as its previous one.
            SCREEN_STATE nextStateToSet = SCREEN_STATE.None;

            switch (newState)
            {
                case SCREEN_STATE.BossIn:
                    ShowONGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("boss_in", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_boss_in);
                    break;
                case SCREEN_STATE.HeroEnterRight:
                    ShowONGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("right_to_idle1", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_right_to_idle1);
                    break;
                case SCREEN_STATE.HeroEnterLeft:
                    ShowONGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("left_to_idle1", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_left_to_idle1);
                    break;
                case SCREEN_STATE.Idle1:
                    // Control returns to the player here, so the overlay that blocks input comes
                    // down.
                    HideOnGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mHeroGAFMovieClip.setSequence("idle1", true);

                    // Food targets are shown only until the song has been sung. The tape target is
                    // shown only while the tape lies on the floor and the song has not been sung.
                    mUIChips.SetActive(!Singleton<GameManager>.Instance.screen56State.SangSong);
                    mUICoke.SetActive(!Singleton<GameManager>.Instance.screen56State.SangSong);
                    mUIApple.SetActive(!Singleton<GameManager>.Instance.screen56State.SangSong);
                    mUIMelon.SetActive(!Singleton<GameManager>.Instance.screen56State.SangSong);
                    mUIPear.SetActive(!Singleton<GameManager>.Instance.screen56State.SangSong);

                    mUIOutLeft.SetActive(true);
                    mUIOutRight.SetActive(true);
                    mUITape.SetActive(Singleton<GameManager>.Instance.screen56State.tapeOnFloor && !Singleton<GameManager>.Instance.screen56State.SangSong);

                    // Completes a deferred exit. For example, OutRight from IdleBand plays
                    // band_idle_to_idle1, its end enters Idle1, and here that turns into OutRight.
                    // Because mState is now Idle1, that call plays idle1_to_right.
                    if (mStateContinueToOutRight)
                    {
                        mStateContinueToOutRight = false;
                        nextStateToSet = SCREEN_STATE.OutRight;
                    }
                    break;
                // Only the input overlay is raised here. The swap animations are started by
                // ThrowFruit, which OnUIPress starts right after this state is set.
                case SCREEN_STATE.SwitchFood:
                    ShowONGoingAnimation();
                    break;
                // Only the overlay is raised here. OnUIPress calls MakeBurp and plays the sound
                // right after setting this state.
                case SCREEN_STATE.MakeBurp:
                    ShowONGoingAnimation();
                    break;
                case SCREEN_STATE.FoodsInPlace:
                    ShowONGoingAnimation();
                    // Indexes mFruitsMovieClip with the CurrentFruitIndex length, so that array
                    // must not hold more than five entries.
                    for (int i = 0; i < Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex.Length; i++)
                    {
                        mFruitsMovieClip[i].settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mFruitsMovieClip[i].setSequence("burp_food_finish", true);
                    }
                    mTapeGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mTapeGAFMovieClip.setSequence("burp_food_finish", true);
                    mPlaneGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mPlaneGAFMovieClip.setSequence("burp_food_finish", true);

                    // The end of this hero sequence sets tapeOnFloor and returns to Idle1.
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("burp_food_finish", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_burp_food_finish);
                    break;
                case SCREEN_STATE.GoToBand:
                    ShowONGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("idle1_to_band", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_idle1_to_band);
                    break;
                case SCREEN_STATE.IdleBand:
                    HideOnGoingAnimation();
                    // Once set, GetPicHintIndex stops offering the song hint.
                    Singleton<GameManager>.Instance.screen56State.wasInIdleBand = true;
                    // Uses wrap mode Once with the play flag false, unlike idle1, which loops.
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("idle_band", false);

                    mUIChips.SetActive(true);
                    mUICoke.SetActive(true);
                    mUIApple.SetActive(true);
                    mUIMelon.SetActive(true);
                    mUIPear.SetActive(true);

                    mUIOutLeft.SetActive(true);
                    mUIOutRight.SetActive(true);
                    break;
                case SCREEN_STATE.SongIdle:
                    HideOnGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("song_idle", false);

                    mUIOutLeft.SetActive(true);
                    mUIOutRight.SetActive(true);
                    break;
                // Reached only when all six band taps match mBurpsWinOrder. The end of the hero's
                // burps_win starts Song.
                case SCREEN_STATE.WinBurpGame:
                    ShowONGoingAnimation();
                    for (int i = 0; i < Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex.Length; i++)
                    {
                        mFruitsMovieClip[i].settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mFruitsMovieClip[i].setSequence("burps_win", true);
                    }
                    mPlaneGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mPlaneGAFMovieClip.setSequence("burps_win", true);

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("burps_win", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_burps_win);

                    SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN56__WON_GREPS_GAME);
                    break;
                // The end of burp_wrong goes to Idle1. mStateBurpCount stays at six until the next
                // idle1_to_band resets it.
                case SCREEN_STATE.LostBurpGame:
                    ShowONGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("burp_wrong", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_burp_wrong);
              
                    break;
                // The end of the hero's "tape" sequence opens the popup. The hero then waits until
                // the popup is closed.
                case SCREEN_STATE.ShowTape:
                    ShowONGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("tape", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_tape);

                    SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN56__TAPE);
                    break;
                case SCREEN_STATE.Song:
                    ShowONGoingAnimation();
                    for (int i = 0; i < Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex.Length; i++)
                    {
                        mFruitsMovieClip[i].settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mFruitsMovieClip[i].setSequence("burp_finale", true);
                    }

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("song", true);

                    // The music is muted while the song plays. The hero handler raises it again
                    // when "song" ends.
                    Singleton<AudioManager>.Instance.BackgroundMusicVolumeChange(0, 1);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_song);
                    // DOTween fade: the light rises to full alpha over one second, and a second
                    // tween fades it back to zero over one second after a 17-second delay.
                    mLightSong.DOFade(1.0f, 1.0f);
                    mLightSong.DOFade(0.0f, 1.0f).SetDelay(17.0f);
                    break;
                case SCREEN_STATE.OutLeft:
                    ShowONGoingAnimation();
                    // The exit animation depends on the state being left, which is why mState is
                    // only updated after this switch.
                    if (mState == SCREEN_STATE.Idle1)
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("idle1_to_left", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_idle1_to_left);
                    }
                    else if (mState == SCREEN_STATE.IdleBand)
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("band_idle_to_left", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_band_idle_to_left);
                    }
                    else if (mState == SCREEN_STATE.SongIdle)
                    {
                        mStateContinueToOutRight = true;
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("song_idle_to_left", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_song_idle_to_left);
                    }
                    break;
                // From Idle1 the hero walks out right at once. From the band or the song idle, the
                // hero first returns to Idle1, and mStateContinueToOutRight makes that Idle1
                // continue to OutRight.
                case SCREEN_STATE.OutRight:
                    ShowONGoingAnimation();
                    if (mState == SCREEN_STATE.Idle1)
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("idle1_to_right", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_idle1_to_right);
                    }
                    else if (mState == SCREEN_STATE.IdleBand)
                    {
                        mStateContinueToOutRight = true;
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("band_idle_to_idle1", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_band_idle_to_idle1);
                    }
                    else if (mState == SCREEN_STATE.SongIdle)
                    {
                        mStateContinueToOutRight = true;
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("song_idle_to_idle1", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_song_idle_to_idle1);
                    }
                    break;
            }

            // Must come after the switch, because the exit cases read the previous state.
            mState = newState;

            // Hint availability is checked again after every state change.
            CheckPicHintActivation();
            CheckBHintActivation();

            if (nextStateToSet != SCREEN_STATE.None)
            {
                SetState(nextStateToSet);
            }
        }
    }

    public override void OnPrepareToCloseScreen()
    {
        base.OnPrepareToCloseScreen();
    }

    /// <summary>
    /// Loops every slot's idle from the persisted contents. For example, slot 1 holding food 3
    /// plays "coke_melon_idle".
    /// </summary>
    void SetFuitsIdle()
    {
        for (int i = 0; i < Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex.Length; i++)
        {
            string sequenceName = mFruitsNames[i] + "_" + mFruitsNames[Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex[i]] + "_idle";

            mFruitsMovieClip[i].settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
            mFruitsMovieClip[i].setSequence(sequenceName, true);
        }
    }

    /// <summary>
    /// Starts a swap between a slot and its fixed partner. The tapped slot throws first, and the
    /// partner throws 0.3 seconds later. The persisted contents are then swapped, and the fruit
    /// handler's throw branch starts CatchFruit.
    /// </summary>
    IEnumerator ThrowFruit(int throwFromIndex)
    {
        // Re-armed so the first throw finish of this swap starts the catch phase.
        mStateThrowedFood = false;
        int throwToIndex = mFruitsTransferIndex[throwFromIndex];
        mFruitThrowIndex = throwFromIndex;
        mFruitCatchIndex = throwToIndex;

        // Throw names use the contents from before the swap. For example, if slot 3 holds 1 and
        // slot 0 holds 4, the throws are "melon_coke_throw" and "chips_pear_throw".
        string sequenceName = mFruitsNames[throwFromIndex] + "_" + mFruitsNames[Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex[mFruitThrowIndex]] + "_throw";
        mFruitsMovieClip[throwFromIndex].settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mFruitsMovieClip[throwFromIndex].setSequence(sequenceName, true);
        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_anyfruit_throw);
        yield return new WaitForSeconds(0.3f);
        sequenceName = mFruitsNames[throwToIndex] + "_" + mFruitsNames[Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex[throwToIndex]] + "_throw";
        mFruitsMovieClip[throwToIndex].settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mFruitsMovieClip[throwToIndex].setSequence(sequenceName, true);

        // Swapped only after both throw names are built. CatchFruit then names the new contents,
        // which with the values above gives "melon_pear_catch" and "chips_coke_catch".
        int tmpIndex = Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex[mFruitThrowIndex];
        Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex[mFruitThrowIndex] = Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex[mFruitCatchIndex];
        Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex[mFruitCatchIndex] = tmpIndex;
        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_anyfruit_throw);
    }

    /// <summary>
    /// Waits 0.5 seconds after the first throw ends, then plays the catch in the tapped slot and,
    /// 0.3 seconds later, in its partner. Each catch name is checked for a food landing in its own
    /// slot.
    /// </summary>
    IEnumerator CatchFruit()
    {
        yield return new WaitForSeconds(0.5f);
        // Re-armed so the first catch finish sets its clip idle and only the second one decides
        // the next state.
        mStateCatchedFood = false;

        string sequenceName = mFruitsNames[mFruitThrowIndex] + "_" + mFruitsNames[Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex[mFruitThrowIndex]] + "_catch";
        mFruitsMovieClip[mFruitThrowIndex].settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mFruitsMovieClip[mFruitThrowIndex].setSequence(sequenceName, true);
        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_anyfruit_catch_anyfruit);
        CheckIfNeedBurpAfterCatch(sequenceName);
        yield return new WaitForSeconds(0.3f);
        sequenceName = mFruitsNames[mFruitCatchIndex] + "_" + mFruitsNames[Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex[mFruitCatchIndex]] + "_catch";
        mFruitsMovieClip[mFruitCatchIndex].settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mFruitsMovieClip[mFruitCatchIndex].setSequence(sequenceName, true);
        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_anyfruit_catch_anyfruit);
        CheckIfNeedBurpAfterCatch(sequenceName);
    }

    /// <summary>
    /// Splits a catch name such as "pear_pear_catch" on underscores. When the slot name equals the
    /// food name, that food has reached its own slot and its matching sound plays.
    /// </summary>
    private void CheckIfNeedBurpAfterCatch(string sequenceName)
    {
        string[] parts = sequenceName.Split('_');
        if (parts[0].Equals(parts[1]))
        {
            switch (parts[0])
            {
                case "chips":
                    Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s56_sky_6_hero_chips);
                    break;
                case "coke":
                    Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s56_sky_6_hero_coke);
                    break;
                case "apple":
                    Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s56_sky_6_hero_apple);
                    break;
                case "melon":
                    Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s56_sky_6_hero_melon);
                    break;
                case "pear":
                    Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s56_sky_6_hero_pear);
                    break;
            }
        }
    }

    /// <summary>
    /// Records the tapped food at the current tap position and plays the matching hero_&lt;food&gt;
    /// sequence on both that food and the hero. The count rises only when the hero sequence ends,
    /// so this write needs mStateBurpCount to be below six.
    /// </summary>
    void MakeBurp(int foodIndex)
    {
        mBurpsActualOrder[mStateBurpCount] = foodIndex;
        string sequenceName = "hero_" + mFruitsNames[foodIndex];
        mFruitsMovieClip[foodIndex].settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mFruitsMovieClip[foodIndex].setSequence(sequenceName, true);

        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mHeroGAFMovieClip.setSequence(sequenceName, true);
    }

    /// <summary>
    /// The puzzle is solved when each slot holds the food with its own index, as with {0,1,2,3,4}.
    /// The first mismatch stops the check.
    /// </summary>
    bool AreAllFoodsInPlace()
    {
        bool tmp = true;

        for (int i = 0; i < Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex.Length; i++)
        {
            if (i != Singleton<GameManager>.Instance.screen56State.CurrentFruitIndex[i])
            {
                tmp = false;
                break;
            }
        }

        return tmp;
    }

    #region UI

    /// <summary>
    /// Exit and tape taps act in any state, and SetState filters out repeats. Food taps act only in
    /// Idle1 or IdleBand, so taps during animations are dropped.
    /// </summary>
    public override void OnUIPress(GameObject UIObject)
    {
        if (UIObject.Equals(mUIOutLeft))
        {
            SetState(SCREEN_STATE.OutLeft);
        }
        else if (UIObject.Equals(mUIOutRight))
        {
            SetState(SCREEN_STATE.OutRight);
        }
        else if (UIObject.Equals(mUITape))
        {
            SetState(SCREEN_STATE.ShowTape);
        }
        else if (mState == SCREEN_STATE.Idle1)
        {
            // In Idle1 a food tap means one of two things. Once the tape is on the floor, any food
            // goes to the band. Otherwise the food swaps with its partner, with SetState raising
            // the overlay before the swap coroutine starts.
            if (UIObject.Equals(mUIChips))
            {
                if (Singleton<GameManager>.Instance.screen56State.tapeOnFloor)
                {
                    SetState(SCREEN_STATE.GoToBand);
                }
                else
                {
                    SetState(SCREEN_STATE.SwitchFood);
                    StartCoroutine(ThrowFruit(0));
                }
            }
            else if (UIObject.Equals(mUICoke))
            {
                if (Singleton<GameManager>.Instance.screen56State.tapeOnFloor)
                {
                    SetState(SCREEN_STATE.GoToBand);
                }
                else
                {
                    SetState(SCREEN_STATE.SwitchFood);
                    StartCoroutine(ThrowFruit(1));
                }
            }
            else if (UIObject.Equals(mUIApple))
            {
                if (Singleton<GameManager>.Instance.screen56State.tapeOnFloor)
                {
                    SetState(SCREEN_STATE.GoToBand);
                }
                else
                {
                    SetState(SCREEN_STATE.SwitchFood);
                    StartCoroutine(ThrowFruit(2));
                }
            }
            else if (UIObject.Equals(mUIMelon))
            {
                if (Singleton<GameManager>.Instance.screen56State.tapeOnFloor)
                {
                    SetState(SCREEN_STATE.GoToBand);
                }
                else
                {
                    SetState(SCREEN_STATE.SwitchFood);
                    StartCoroutine(ThrowFruit(3));
                }
            }
            else if (UIObject.Equals(mUIPear))
            {
                if (Singleton<GameManager>.Instance.screen56State.tapeOnFloor)
                {
                    SetState(SCREEN_STATE.GoToBand);
                }
                else
                {
                    SetState(SCREEN_STATE.SwitchFood);
                    StartCoroutine(ThrowFruit(4));
                }
            } 
        }
        else if (mState == SCREEN_STATE.IdleBand)
        {
            // In the band, each food tap is one attempt toward the six-tap order.
            if (UIObject.Equals(mUIChips))
            {
                SetState(SCREEN_STATE.MakeBurp);
                MakeBurp(0);
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_hero_chips);
            }
            else if (UIObject.Equals(mUICoke))
            {
                SetState(SCREEN_STATE.MakeBurp);
                MakeBurp(1);
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_hero_coke);
            }
            else if (UIObject.Equals(mUIApple))
            {
                SetState(SCREEN_STATE.MakeBurp);
                MakeBurp(2);
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_hero_apple);
            }
            else if (UIObject.Equals(mUIMelon))
            {
                SetState(SCREEN_STATE.MakeBurp);
                MakeBurp(3);
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_hero_melon);
            }
            else if (UIObject.Equals(mUIPear))
            {
                SetState(SCREEN_STATE.MakeBurp);
                MakeBurp(4);
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_hero_pear);
            }
        }
    }

    /// <summary>
    /// Returns 0 when no picture hint applies. The song hint is offered only after the food puzzle
    /// is solved and before the band has been entered.
    /// </summary>
    public override int GetPicHintIndex(bool activated)
    {
        int hintIndex = 0;
        if (Singleton<GameManager>.Instance.screen56State.tapeOnFloor && !Singleton<GameManager>.Instance.screen56State.wasInIdleBand)
        {
            hintIndex = HintsManager.SCREEN56__SONG;
        }

        return hintIndex;
    }

    /// <summary>
    /// Note indices 0 through 4 each play one note sound, with 0 as G and 4 as C. Any other index
    /// plays nothing.
    /// </summary>
    public void OnUINotePressed(int noteIndex)
    {
        switch (noteIndex)
        {
            case 4:
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_C);
                break;
            case 3:
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_D);
                break;
            case 2:
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_E);
                break;
            case 1:
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_F);
                break;
            case 0:
                Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_G);
                break;
        }
    }

    #endregion

    #region Tape

    /// <summary>
    /// Pops the tape popup in from zero scale over 0.3 seconds with an overshoot ease. The hero
    /// stays on the finished "tape" sequence until the popup is closed.
    /// </summary>
    IEnumerator ShowTapePopup()
    {
        mTapeContainer.localScale = Vector2.zero;
        mTapeCanvas.SetActive(true);
        mTapeContainer.DOScale(1.0f, 0.3f).SetEase(Ease.OutBack);
        Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_popin);
        yield return new WaitForSeconds(0.3f);
    }

    public void OnUITapeClosePressed()
    {
        StartCoroutine(HideTapePopup());
    }
    /// <summary>
    /// Scales the popup out, then waits the same 0.3 seconds as the tween before turning the canvas
    /// off, so the scale-out can run. It then plays tape_down, and the end of that sequence returns
    /// to Idle1.
    /// </summary>
    IEnumerator HideTapePopup()
    {
        mTapeContainer.DOScale(0.0f, 0.3f).SetEase(Ease.InBack);
        Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_popout);
        yield return new WaitForSeconds(0.3f);
        mTapeCanvas.SetActive(false);
        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mHeroGAFMovieClip.setSequence("tape_down", true);
        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s56_sky_6_tape_down);
    }

    #endregion
}
