/*
 * Runs one point-and-click scene as a state machine over GAF baked animations, plus a coin-jumping
 * puzzle on ten board spots shown in an overlay. Taps reach OnUIPress, which picks a state.
 * SetState then starts the matching hero, totem and coin animations and turns tap targets on or
 * off. When a hero sequence ends, the on_stop_play handler registered in Start grants or removes
 * items, updates the shared GameManager flags, and moves to the next state or finishes the screen.
 * StartGame, OnGamePositionSelected and CloseGame run the puzzle, and CloseGame hands control back
 * to SetState. Progress lives in GameManager.screen51State and screen52State, and items live in
 * ItemsManager.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Screen51Manager : ScreenBaseScript
{
    /// <summary>
    /// Scene states. Most action states start a one-shot hero animation and are left only when that
    /// animation ends. Idle1, Idle2 and Idle3 are the resting poses where tap targets are switched
    /// on.
    /// </summary>
    private enum SCREEN_STATE
    {
        None,
        ShowScreen,
        Idle1,
        Out,
        TotemIn,
        EnterFromLeft,
        TakeCoin1,
        TakeCoin2,
        GoToElevator,
        OpenElevator,
        Idle3,
        LookTotem,
        TakeHook,
        GoToIdle1,
        Idle2,
        PutCoins,
        PlayGame,
        WonGame,
        TakePliers,
        TotemOut,
    }

    /// <summary>
    /// SetState assigns this only after its switch, so cases such as Out and GoToElevator read it
    /// as the state being left.
    /// </summary>
    private SCREEN_STATE mState = SCREEN_STATE.None;

    /// <summary>
    /// Clips are found by object name in Start. The end event of the hero clip drives every
    /// animated transition.
    /// </summary>
    private GAF.Core.GAFBakedMovieClip mHeroGAFMovieClip = null;
    private GAF.Core.GAFBakedMovieClip mTotemGAFMovieClip = null;
    private GAF.Core.GAFBakedMovieClip mCloudsGAFMovieClip = null;
    private GAF.Core.GAFBakedMovieClip mCoin1GAFMovieClip = null;
    private GAF.Core.GAFBakedMovieClip mCoin2GAFMovieClip = null;
    private GAF.Core.GAFBakedMovieClip mTutorialGAFMovieClip = null;

    /// <summary>
    /// Tap targets are found by name in Start. OnUIPress matches the pressed object against them,
    /// and SetState decides which are active.
    /// </summary>
    private GameObject mUIOut = null;
    private GameObject mUICoin1 = null;
    private GameObject mUICoin2 = null;
    private GameObject mUIElevatorButton = null;
    private GameObject mUITotem = null;
    private GameObject mUIBar1 = null;

    /// <summary>
    /// The puzzle overlay starts hidden. StartGame scales it in and CloseGame scales it out.
    /// </summary>
    public RectTransform GameContainer = null;
    /// <summary>
    /// Board spots are indexed as in mGamePositionOptions, so indices 0 to 9 are used.
    /// </summary>
    public Screen51GamePositionScript[] GamePositions = null;
    /// <summary>
    /// Shows 9 minus the occupied count, which is the number of coins still to place.
    /// </summary>
    public Text CoinsText = null;

    /// <summary>
    /// For each board spot, this lists the two spots reachable by jumping over one spot, and
    /// GetMidPosition gives the spot jumped over. Example: from spot 0 the targets are 4 (over 2)
    /// and 6 (over 3). Every pair is listed from both ends: 0 lists 4 and 4 lists 0.
    /// </summary>
    private int[][] mGamePositionOptions = new int[][]
    {
        new int[] { 4, 6 },
        new int[] { 3, 7 },
        new int[] { 5, 8 },
        new int[] { 1, 9 },
        new int[] { 0, 9 },
        new int[] { 2, 7 },
        new int[] { 0, 8 },
        new int[] { 1, 5 },
        new int[] { 2, 6 },
        new int[] { 3, 4 },
    };

    /// <summary>
    /// The spot picked as the jump start, or -1 when none is picked.
    /// </summary>
    private int mSelectedPosition = -1;
    /// <summary>
    /// Stays -1 until StartGame sets it to 0. Reaching 9 wins the puzzle.
    /// </summary>
    private int mNumOfPositionsOccupied = -1;

    private bool mStateBossGameActive = false;

    /// <summary>
    /// Jumps made in the current puzzle run, sent to analytics on a win. Removing a coin doesn't
    /// change it.
    /// </summary>
    private int mTotalGameMovesForStats = -1;

    /// <summary>
    /// Landing targets highlighted for the current selection. The ArrayList stores boxed ints,
    /// hence the (int) casts on every read. UnSelectPosition clears it.
    /// </summary>
    private System.Collections.ArrayList mAvailablePositions = new System.Collections.ArrayList();

    /// <summary>
    /// Pending actions. A coin or totem tap made outside Idle2 sets one of the first three flags
    /// and walks the hero back, and the Idle2 case consumes the flag to run the action.
    /// mStateJustWonCoinGame is set on a puzzle win; it makes CloseGame pick WonGame, and it gives
    /// the one-shot idle2 pose when the win animation returns to Idle2.
    /// </summary>
    private bool mStateOnTheWayToTakeCoin1 = false;
    private bool mStateOnTheWayToTakeCoin2 = false;
    private bool mStateOnTheWayToTotem = false;
    private bool mStateJustWonCoinGame = false;

    void Start()
    {
        mScreenIndex = 52;
        // The puzzle overlay stays hidden until the PlayGame state runs StartGame.
        GameContainer.gameObject.SetActive(false);
        InitBaseScript();
        mUIOut = GameObject.Find("UI_51Out");
        mUICoin1 = GameObject.Find("UI_51Coin1");
        mUICoin2 = GameObject.Find("UI_51Coin2");
        mUIElevatorButton = GameObject.Find("UI_51ElevatorButton");
        mUITotem = GameObject.Find("UI_51Totem");
        mUIBar1 = GameObject.Find("UI_51Hook");

        mHeroGAFMovieClip = GameObject.Find("hero51b_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();
        mTotemGAFMovieClip = GameObject.Find("totem51a_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();
        mCloudsGAFMovieClip = GameObject.Find("clouds51a_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();
        mCoin1GAFMovieClip = GameObject.Find("coin1_51_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();
        mCoin2GAFMovieClip = GameObject.Find("coins2_51_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();
        mTutorialGAFMovieClip = GameObject.Find("tut51_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();

        // Every transition that waits for a hero one-shot continues here, and the name of the
        // sequence that ended picks the next step. A sequence not listed, such as idle2 or a loop,
        // causes no transition.
        mHeroGAFMovieClip.on_stop_play += (GAFInternal.Core.IGAFMovieClip movieClip) =>
        {
            string sequence = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());

            if (sequence == "open")
            {
                // The first-visit intro ends in Idle1.
                SetState(SCREEN_STATE.Idle1);
            }
            else if (sequence == "idle1_to_out" || sequence == "idle3_to_out")
            {
                // Before this screen reports that it is finished, the neighbouring screen's state
                // is told that the hero arrives from the right.
                Singleton<GameManager>.Instance.screen52State.enterFrom = GameManager.Screen52State.EnterFromEnum.Right;
                SendScreenFinishedEvent(false, -1, true);
            }
            else if (sequence == "totem_in")
            {
                // Leaving through the totem marks the neighbouring screen's entry as
                // BackFromTotemIn before the screen finishes.
                Singleton<GameManager>.Instance.screen52State.enterFrom = GameManager.Screen52State.EnterFromEnum.BackFromTotemIn;
                SendScreenFinishedEvent(false, -1, true);
            }
            else if (sequence == "out_to_idle1")
            {
                // After the walk in from the left, the shared handle flag picks the pose. With the
                // handle down the hero goes to Idle2 and all scene targets. With it up the hero
                // goes to Idle1, where the elevator button stays hidden.
                if (Singleton<GameManager>.Instance.screen52State.handleIsDown)
                {
                    SetState(SCREEN_STATE.Idle2);
                }
                else
                {
                    SetState(SCREEN_STATE.Idle1);
                }
            }
            else if (sequence == "take_coin1")
            {
                // The coin is granted and its floor flag cleared only when the pick-up ends.
                // Because of the cleared flag, later refreshes in Idle2 and Idle3 keep this coin's
                // target hidden.
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S51_Coin1);
                Singleton<GameManager>.Instance.screen51State.coin1OnFloor = false;
                SetState(SCREEN_STATE.Idle2);
            }
            else if (sequence == "take_coin2")
            {
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S51_Coin2);
                Singleton<GameManager>.Instance.screen51State.coin2OnFloor = false;
                SetState(SCREEN_STATE.Idle2);
            }
            else if (sequence == "idle1_to_idle3")
            {
                // The walk to the elevator continues into opening it. OpenElevator picks which
                // opening sequence plays.
                SetState(SCREEN_STATE.OpenElevator);
            }
            else if (sequence == "open_elevator")
            {
                SetState(SCREEN_STATE.Idle3);
            }
            else if (sequence == "open_elevator2")
            {
                SetState(SCREEN_STATE.Idle3);
            }
            else if (sequence == "look_totem")
            {
                SetState(SCREEN_STATE.Idle2);
            }
            else if (sequence == "take_hook")
            {
                // Taking the hook grants two items at once, the bar and a third coin. The tookBar1
                // flag then changes what OpenElevator plays and what Idle3 offers.
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S51_Bar1);
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S51_Coin3);
                Singleton<GameManager>.Instance.screen51State.tookBar1 = true;
                SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN51__TOOK_BAR1, 0);
                SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN51__TAKE_COIN3, 0);
                SetState(SCREEN_STATE.Idle3);
            }
            else if (sequence == "idle3_to_idle1")
            {
                SetState(SCREEN_STATE.Idle2);
            }
            else if (sequence == "put_coins")
            {
                // All nine coins that GetNumberOfCoinsCollected counts are removed. Setting
                // coinsInTotem makes later totem taps from Idle2 go straight to PlayGame unless
                // the pliers are waiting, so the puzzle can be replayed without the coins.
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S51_Coin1);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S51_Coin2);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S51_Coin3);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S52_Coin1);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S52_Coin2);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S53_Coin1);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S53_Coin2);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S54_Coin1);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S54_Coin2);
                Singleton<GameManager>.Instance.screen51State.coinsInTotem = true;
                SetState(SCREEN_STATE.PlayGame);
            }
            else if (sequence == "win")
            {
                // The won puzzle returns to Idle2, where mStateJustWonCoinGame selects the
                // one-shot idle2 pose.
                SetState(SCREEN_STATE.Idle2);
            }
            else if (sequence == "take_pliers")
            {
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S51_Bar2);
                Singleton<GameManager>.Instance.screen51State.tookBar2 = true;
                SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN51__TOOK_BAR2, 0);
                // The pliers lead straight into TotemOut. That sequence ends in Idle1, where
                // tookBar2 stops the idle1 loop from restarting.
                SetState(SCREEN_STATE.TotemOut);
            }
            else if (sequence == "totem_out")
            {
                SetState(SCREEN_STATE.Idle1);
            }
        };
        // Pending actions start cleared each time this script starts.
        mStateOnTheWayToTakeCoin1 = false;
        mStateOnTheWayToTakeCoin2 = false;
        mStateOnTheWayToTotem = false;
        mStateJustWonCoinGame = false;
        StartCommon();
    }

    public override void OnStartScreen()
    {
        // Hint marks are updated and then switched off, and the overlay and tutorial are hidden
        // again for each visit. The clouds loop for the whole visit.
        HandleMarksOnUI();
        TurnOffAllMarks();
        GameContainer.gameObject.SetActive(false);
        mCloudsGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
        mCloudsGAFMovieClip.setSequence("Default", true);
        mTutorialGAFMovieClip.gameObject.SetActive(false);

        // The entry recorded in screen51State picks the opening state. None plays the first-visit
        // intro, and TotemIn and Left have their own entries. Any other value sets no state here.
        if (Singleton<GameManager>.Instance.screen51State.enterFrom == GameManager.Screen51State.EnterFromEnum.None)
        {
            SetState(SCREEN_STATE.ShowScreen);
        }
        else
        {
            if (Singleton<GameManager>.Instance.screen51State.enterFrom == GameManager.Screen51State.EnterFromEnum.TotemIn)
            {
                SetState(SCREEN_STATE.TotemIn);
            }
            else if (Singleton<GameManager>.Instance.screen51State.enterFrom == GameManager.Screen51State.EnterFromEnum.Left)
            {
                SetState(SCREEN_STATE.EnterFromLeft);
            }
        }

        // Stats
        if (Singleton<GameManager>.Instance.screen51State.firstTimeOnScreen == true)
        {
            // Analytics, the screen timer and the music start only on the first visit. Clearing
            // the flag makes later visits skip them.
            Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);
            Singleton<GameManager>.Instance.screenTimeCounter = Time.time;
            Singleton<GameManager>.Instance.screen51State.firstTimeOnScreen = false;
            Singleton<AudioManager>.Instance.PlayBackgroundMusicScreen(51, 0.5f, true);
        }
    }

    /// <summary>
    /// Switches to a new state and starts its animations and sounds. Asking for the current state
    /// again does nothing, so a repeated tap or event can't restart an animation. After the switch
    /// the hint checks run. If the Idle2 case found a pending action, SetState calls itself with
    /// that state, so in that case Idle2 lasts only until the nested call.
    /// </summary>
    private void SetState(SCREEN_STATE newState)
    {
        if (mState != newState)
        {
            Debug.Log("Screen state from: " + mState + " to: " + newState);
            // Only the Idle2 case fills this, with the pending action to chain to after mState is
            // updated.
            SCREEN_STATE nextStateToJumpTo = SCREEN_STATE.None;

            switch (newState)
            {
                // First-visit intro. The hero plays open once, the coins are hidden, and the totem
                // is put on totem_in with its play flag false. The end of open leads to Idle1.
                case SCREEN_STATE.ShowScreen:
                    {
                        ShowONGoingAnimation();
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("open", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_open);
                        mCoin1GAFMovieClip.gameObject.SetActive(false);
                        mCoin2GAFMovieClip.gameObject.SetActive(false);
                        mTotemGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mTotemGAFMovieClip.setSequence("totem_in", false);
                        SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN51__ENTER, 0);
                    }
                    break;
                case SCREEN_STATE.Idle1:
                    {
                        HideOnGoingAnimation();
                        // Once the pliers are taken, the hero keeps the pose left by totem_out
                        // instead of looping idle1.
                        if (!Singleton<GameManager>.Instance.screen51State.tookBar2)
                        {
                            mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                            mHeroGAFMovieClip.setSequence("idle1", true);
                        }
                        mUIOut.SetActive(true);
                        // The elevator button appears only when the hero has entered from
                        // somewhere (enterFrom not None) and the neighbouring screen's handle is
                        // down. After the first-visit intro it stays hidden.
                        mUIElevatorButton.SetActive(Singleton<GameManager>.Instance.screen51State.enterFrom != GameManager.Screen51State.EnterFromEnum.None && Singleton<GameManager>.Instance.screen52State.handleIsDown);
                    }
                    break;
                case SCREEN_STATE.Idle2:
                    {
                        // Pending actions are checked before any idle setup, because the chained
                        // state replaces the idle at once. Each flag is cleared as it is used, so
                        // it fires once.
                        if (mStateOnTheWayToTakeCoin1 == true)
                        {
                            mStateOnTheWayToTakeCoin1 = false;
                            nextStateToJumpTo = SCREEN_STATE.TakeCoin1;
                        }
                        else if (mStateOnTheWayToTakeCoin2 == true)
                        {
                            mStateOnTheWayToTakeCoin2 = false;
                            nextStateToJumpTo = SCREEN_STATE.TakeCoin2;
                        }
                        else if (mStateOnTheWayToTotem == true)
                        {
                            mStateOnTheWayToTotem = false;
                            // The flag was cleared just above, and HandleTotemClick is given
                            // Idle2, so it picks the totem action instead of sending the hero back
                            // to GoToIdle1 again.
                            nextStateToJumpTo = HandleTotemClick(SCREEN_STATE.Idle2);
                        }
                        else
                        {
                            HideOnGoingAnimation();
                            // Right after a won puzzle, the idle2 pose plays once and this branch
                            // refreshes only the totem target.
                            if (mStateJustWonCoinGame == true)
                            {
                                mStateJustWonCoinGame = false;
                                mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mHeroGAFMovieClip.setSequence("idle2", true);
                            }
                            else
                            {
                                mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                                mHeroGAFMovieClip.setSequence("idle1", true);
                                mUIOut.SetActive(true);
                                mUIElevatorButton.SetActive(true);

                                // Coin targets follow the shared floor flags, which the take_coin
                                // handlers clear.
                                mUICoin1.SetActive(Singleton<GameManager>.Instance.screen51State.coin1OnFloor);
                                mUICoin2.SetActive(Singleton<GameManager>.Instance.screen51State.coin2OnFloor);
                            }
                            // The totem stays tappable until the pliers are taken.
                            mUITotem.SetActive(!Singleton<GameManager>.Instance.screen51State.tookBar2);
                        }
                    }
                    break;
                case SCREEN_STATE.Out:
                    {
                        ShowONGoingAnimation();
                        // mState still holds the state being left, and it picks the exit
                        // animation. From Idle2 the hero uses idle1_to_out, and coins still on the
                        // floor animate with it. From Idle3 it uses idle3_to_out. Other previous
                        // states start no exit animation here.
                        if (mState == SCREEN_STATE.Idle1)
                        {
                            mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                            mHeroGAFMovieClip.setSequence("idle1_to_out", true);
                            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_idle1_to_out);
                        }
                        else if (mState == SCREEN_STATE.Idle2)
                        {
                            mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                            mHeroGAFMovieClip.setSequence("idle1_to_out", true);
                            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_idle1_to_out);
                            if (Singleton<GameManager>.Instance.screen51State.coin1OnFloor)
                            {
                                mCoin1GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mCoin1GAFMovieClip.setSequence("coin1_idle1_to_out", true);
                            }
                            if (Singleton<GameManager>.Instance.screen51State.coin2OnFloor)
                            {
                                mCoin2GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mCoin2GAFMovieClip.setSequence("coin2_idle1_to_out", true);
                            }
                        }
                        else if (mState == SCREEN_STATE.Idle3)
                        {
                            mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                            mHeroGAFMovieClip.setSequence("idle3_to_out", true);
                            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_idle3_to_out);
                            if (Singleton<GameManager>.Instance.screen51State.coin1OnFloor)
                            {
                                mCoin1GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mCoin1GAFMovieClip.setSequence("coin1_idle3_to_out", true);
                            }
                            if (Singleton<GameManager>.Instance.screen51State.coin2OnFloor)
                            {
                                mCoin2GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mCoin2GAFMovieClip.setSequence("coin2_idle3_to_out", true);
                            }
                            mUIOut.SetActive(true);
                            mUITotem.SetActive(!Singleton<GameManager>.Instance.screen51State.tookBar2);
                        }
                    }
                    break;
                case SCREEN_STATE.TotemIn:
                    {
                        // Entering through the totem hides both coins. When the hero's totem_in
                        // ends, the screen finishes with BackFromTotemIn.
                        mCoin1GAFMovieClip.gameObject.SetActive(false);
                        mCoin2GAFMovieClip.gameObject.SetActive(false);
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("totem_in", true);
                        mTotemGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mTotemGAFMovieClip.setSequence("totem_in", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_totem_in);
                    }
                    break;
                case SCREEN_STATE.EnterFromLeft:
                    {
                        ShowONGoingAnimation();
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("out_to_idle1", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_out_to_idle1);
                        // With the neighbouring screen's handle down, the totem and coins are set
                        // to match progress. Otherwise all three clips are hidden.
                        if (Singleton<GameManager>.Instance.screen52State.handleIsDown)
                        {
                            // Won but pliers not yet taken, or coins already inserted, puts the
                            // totem on totem_out. Won with the pliers taken hides it. Otherwise it
                            // waits on put_coins. Every branch passes play flag false, so only the
                            // pose is chosen.
                            if (Singleton<GameManager>.Instance.screen51State.wonTotemGame == true && !Singleton<GameManager>.Instance.screen51State.tookBar2)
                            {
                                mTotemGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mTotemGAFMovieClip.setSequence("totem_out", false);
                            }
                            else if (Singleton<GameManager>.Instance.screen51State.wonTotemGame == true && Singleton<GameManager>.Instance.screen51State.tookBar2)
                            {
                                mTotemGAFMovieClip.gameObject.SetActive(false);
                            }
                            else if (Singleton<GameManager>.Instance.screen51State.coinsInTotem == true)
                            {
                                mTotemGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mTotemGAFMovieClip.setSequence("totem_out", false);
                            }
                            else
                            {
                                mTotemGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mTotemGAFMovieClip.setSequence("put_coins", false);
                            }

                            // Coins still on the floor walk in with the hero, and coins already
                            // collected are hidden.
                            if (Singleton<GameManager>.Instance.screen51State.coin1OnFloor)
                            {
                                mCoin1GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mCoin1GAFMovieClip.setSequence("coin1_out_to_idle1", true);
                            }
                            else
                            {
                                mCoin1GAFMovieClip.gameObject.SetActive(false);
                            }

                            if (Singleton<GameManager>.Instance.screen51State.coin2OnFloor)
                            {
                                mCoin2GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mCoin2GAFMovieClip.setSequence("coin2_out_to_idle1", true);
                            }
                            else
                            {
                                mCoin2GAFMovieClip.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            mCoin1GAFMovieClip.gameObject.SetActive(false);
                            mCoin2GAFMovieClip.gameObject.SetActive(false);
                            mTotemGAFMovieClip.gameObject.SetActive(false);
                        }
                    }
                    break;
                case SCREEN_STATE.TakeCoin1:
                    {
                        ShowONGoingAnimation();
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("take_coin1", true);
                        // The floor coin disappears as the pick-up starts, but the item is granted
                        // only when take_coin1 ends. The same holds for coin 2 below.
                        mCoin1GAFMovieClip.gameObject.SetActive(false);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_take_coin1);
                        SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN51__TAKE_COIN1, 0);
                    }
                    break;
                case SCREEN_STATE.TakeCoin2:
                    {
                        ShowONGoingAnimation();
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("take_coin2", true);
                        mCoin2GAFMovieClip.gameObject.SetActive(false);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_take_coin2);
                        SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN51__TAKE_COIN2, 0);
                    }
                    break;
                case SCREEN_STATE.PutCoins:
                    {
                        // Hero and totem play put_coins together. The hero's end removes the coins
                        // and opens the puzzle.
                        ShowONGoingAnimation();
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("put_coins", true);
                        mTotemGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mTotemGAFMovieClip.setSequence("put_coins", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_put_coins);
                        SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN51__PUT_COINS, 0);
                    }
                    break;
                case SCREEN_STATE.GoToElevator:
                    {
                        ShowONGoingAnimation();

                        // From Idle3 the hero is already at the elevator, so open_elevator2 plays
                        // at once and returns to Idle3. Otherwise the hero walks over with
                        // idle1_to_idle3, which continues into OpenElevator. Coin animations run
                        // only for entries from the left, the only entry that can show the floor
                        // coins.
                        if (mState == SCREEN_STATE.Idle3)
                        {
                            mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                            mHeroGAFMovieClip.setSequence("open_elevator2", true);
                        }
                        else
                        {
                            mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                            mHeroGAFMovieClip.setSequence("idle1_to_idle3", true);
                            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_idle1_to_idle3);
                            if (Singleton<GameManager>.Instance.screen51State.enterFrom == GameManager.Screen51State.EnterFromEnum.Left)
                            {
                                if (Singleton<GameManager>.Instance.screen51State.coin1OnFloor)
                                {
                                    mCoin1GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                    mCoin1GAFMovieClip.setSequence("coin1_idle1_to_idle3", true);
                                }
                                if (Singleton<GameManager>.Instance.screen51State.coin2OnFloor)
                                {
                                    mCoin2GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                    mCoin2GAFMovieClip.setSequence("coin2_idle1_to_idle3", true);
                                }
                            }
                        }
                    }
                    break;
                case SCREEN_STATE.OpenElevator:
                    {
                        // Before the hook is taken, open_elevator plays with the take_hook sound,
                        // and Idle3 then offers the hook. Afterwards open_elevator2 plays. Both
                        // end in Idle3.
                        if (!Singleton<GameManager>.Instance.screen51State.tookBar1)
                        {
                            mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                            mHeroGAFMovieClip.setSequence("open_elevator", true);
                            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_take_hook);
                        }
                        else
                        {
                            mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                            mHeroGAFMovieClip.setSequence("open_elevator2", true);
                            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_hero_sky1_open_elevator2);
                        }
                    }
                    break;
                case SCREEN_STATE.Idle3:
                    {
                        HideOnGoingAnimation();

                        // With the hook taken, Idle3 offers the coins, the totem (until the puzzle
                        // is won) and the exit. Before that, only the hook target is shown and the
                        // elevator button is hidden.
                        if (Singleton<GameManager>.Instance.screen51State.tookBar1)
                        {
                            mUICoin1.SetActive(Singleton<GameManager>.Instance.screen51State.coin1OnFloor);
                            mUICoin2.SetActive(Singleton<GameManager>.Instance.screen51State.coin2OnFloor);
                            mUITotem.SetActive(!Singleton<GameManager>.Instance.screen51State.wonTotemGame);
                            mUIOut.SetActive(true);
                        }
                        mUIBar1.SetActive(!Singleton<GameManager>.Instance.screen51State.tookBar1);
                        mUIElevatorButton.SetActive(Singleton<GameManager>.Instance.screen51State.tookBar1);
                    }
                    break;
                case SCREEN_STATE.LookTotem:
                    {
                        ShowONGoingAnimation();
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("look_totem", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_look_totem);
                    }
                    break;
                case SCREEN_STATE.TakeHook:
                    {
                        ShowONGoingAnimation();
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("take_hook", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_take_hook);
                    }
                    break;
                case SCREEN_STATE.PlayGame:
                    {
                        ShowONGoingAnimation();
                        // StartGame runs as a coroutine. mState becomes PlayGame at once and stays
                        // there until CloseGame calls SetState.
                        StartCoroutine(StartGame());
                    }
                    break;
                case SCREEN_STATE.GoToIdle1:
                    {
                        // Walk back from the elevator. It ends in Idle2, which runs any pending
                        // coin or totem action.
                        ShowONGoingAnimation();
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("idle3_to_idle1", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_idle3_to_idle1);
                        if (Singleton<GameManager>.Instance.screen51State.enterFrom == GameManager.Screen51State.EnterFromEnum.Left)
                        {
                            if (Singleton<GameManager>.Instance.screen51State.coin1OnFloor)
                            {
                                mCoin1GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mCoin1GAFMovieClip.setSequence("coin1_idle3_to_idle1", true);
                            }
                            if (Singleton<GameManager>.Instance.screen51State.coin2OnFloor)
                            {
                                mCoin2GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                                mCoin2GAFMovieClip.setSequence("coin2_idle3_to_idle1", true);
                            }
                        }
                    }
                    break;
                case SCREEN_STATE.WonGame:
                    {
                        // Hero and totem play win together, and the hero's end returns to Idle2.
                        ShowONGoingAnimation();
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("win", true);
                        mTotemGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mTotemGAFMovieClip.setSequence("win", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_win);
                    }
                    break;
                case SCREEN_STATE.TakePliers:
                    {
                        // Both clips play take_pliers. The hero's end grants the second bar and
                        // continues to TotemOut.
                        ShowONGoingAnimation();
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("take_pliers", true);
                        mTotemGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mTotemGAFMovieClip.setSequence("take_pliers", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_take_pliers);
                    }
                    break;
                case SCREEN_STATE.TotemOut:
                    {
                        // Totem and hero play totem_out together, and the hero's end returns to
                        // Idle1.
                        mTotemGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mTotemGAFMovieClip.setSequence("totem_out", true);
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("totem_out", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_totem_out);
                    }
                    break;
            }
            // Assigned after the switch so the cases above can see the previous state, and before
            // the chained call so the nested SetState compares against Idle2.
            mState = newState;

            CheckPicHintActivation();
            CheckBHintActivation();

            // Example: tapping coin 1 in Idle3 sets the pending flag and goes to GoToIdle1. When
            // idle3_to_idle1 ends, SetState(Idle2) stores Idle2 and then calls
            // SetState(TakeCoin1).
            if (nextStateToJumpTo != SCREEN_STATE.None)
            {
                SetState(nextStateToJumpTo);
            }
        }
    }

    public override void OnPrepareToCloseScreen()
    {
        base.OnPrepareToCloseScreen();
    }

    /// <summary>
    /// Resets the board and counters, pops the overlay in, and starts the tutorial clip one second
    /// later.
    /// </summary>
    private IEnumerator StartGame()
    {
        mSelectedPosition = -1;
        // With zero spots occupied the display reads 9, matching the text set below.
        mNumOfPositionsOccupied = 0;
        mTotalGameMovesForStats = 0;
        mAvailablePositions.Clear();

        for (int i = 0; i < GamePositions.Length; ++i)
        {
            GamePositions[i].Reset();
        }

        CoinsText.text = "9";

        RectTransform rect = this.GameContainer.GetComponent<RectTransform>();
        rect.localScale = Vector2.zero;
        GameContainer.gameObject.SetActive(true);
        // Starting from scale zero, the overlay grows to full size over 0.3 s with an overshoot
        // ease.
        rect.DOScale(1f, .3f).SetEase(Ease.OutBack);

        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_game_enterNotIncludingIntroLights);

        yield return new WaitForSeconds(1.0f);

        mTutorialGAFMovieClip.gameObject.SetActive(true);
        mTutorialGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mTutorialGAFMovieClip.setSequence("Default", true);

        // Give a bit of time for the tutorial to play (without this, the whole game gets closed before the tutorial was played)
        yield return new WaitForSeconds(3.5f);
    }

    /// <summary>
    /// Closes the puzzle overlay and returns to the scene. On a win, after half a second every
    /// occupied spot blinks, and the close waits 3 s more. The overlay then shrinks to zero over
    /// 0.3 s. This coroutine leaves the container active at scale zero, and StartGame scales it up
    /// again.
    /// </summary>
    private IEnumerator CloseGame(bool showWinEffect)
    {
        if (showWinEffect)
        {
            yield return new WaitForSeconds(.5f);
            for (int i = 0; i < GamePositions.Length; ++i)
            {
                if (GamePositions[i].State == Screen51GamePositionScript.StateEnum.Occupied)
                {
                    GamePositions[i].MakeBlinkWinEffect();
                }
            }
            yield return new WaitForSeconds(3f);
        }

        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_game_gameClose);
        RectTransform rect = this.GameContainer.GetComponent<RectTransform>();
        rect.DOScale(0f, .3f).SetEase(Ease.InBack);
        yield return new WaitForSeconds(.3f);

        // The win flag picks WonGame. A close without a win returns straight to Idle2.
        if (mStateJustWonCoinGame == true)
        {
            SetState(SCREEN_STATE.WonGame);
        }
        else
        {
            SetState(SCREEN_STATE.Idle2);
        }
    }

    /// <summary>
    /// Maps each tap target to a state. A coin tap outside Idle2 first walks the hero back with
    /// GoToIdle1 and leaves a pending flag, and the Idle2 case then runs the pick-up. Totem taps go
    /// through HandleTotemClick, which does the same when not in Idle2.
    /// </summary>
    public override void OnUIPress(GameObject UIObject)
    {
        if (UIObject.Equals(mUIOut))
        {
            SetState(SCREEN_STATE.Out);
        }
        else if (UIObject.Equals(mUICoin1))
        {
            if (mState == SCREEN_STATE.Idle2)
            {
                SetState(SCREEN_STATE.TakeCoin1);
            }
            else
            {
                mStateOnTheWayToTakeCoin1 = true;
                SetState(SCREEN_STATE.GoToIdle1);
            }
        }
        else if (UIObject.Equals(mUICoin2))
        {
            if (mState == SCREEN_STATE.Idle2)
            {
                SetState(SCREEN_STATE.TakeCoin2);
            }
            else
            {
                mStateOnTheWayToTakeCoin2 = true;
                SetState(SCREEN_STATE.GoToIdle1);
            }
        }
        else if (UIObject.Equals(mUIElevatorButton))
        {
            SetState(SCREEN_STATE.GoToElevator);
        }
        else if (UIObject.Equals(mUITotem))
        {
            SetState(HandleTotemClick(mState));
        }
        else if (UIObject.Equals(mUIBar1))
        {
            SetState(SCREEN_STATE.TakeHook);
        }
    }

    /// <summary>
    /// Chooses the totem action. From Idle2 the checks run in order: a won puzzle with the pliers
    /// not taken gives TakePliers; coins already inserted gives PlayGame; all nine coins held gives
    /// PutCoins; anything else gives LookTotem. From any other state it sets the pending totem flag
    /// and returns GoToIdle1, so the choice is made again once Idle2 is reached.
    /// </summary>
    private SCREEN_STATE HandleTotemClick(SCREEN_STATE fromState)
    {
        SCREEN_STATE nextStateToJumpTo = SCREEN_STATE.None;

        if (fromState == SCREEN_STATE.Idle2)
        {
            if (Singleton<GameManager>.Instance.screen51State.tookBar2 == false && Singleton<GameManager>.Instance.screen51State.wonTotemGame)
            {
                nextStateToJumpTo = SCREEN_STATE.TakePliers;
            }
            else if (Singleton<GameManager>.Instance.screen51State.coinsInTotem == true)
            {
                nextStateToJumpTo = SCREEN_STATE.PlayGame;
            }
            else if (GetNumberOfCoinsCollected() == 9)
            {
                nextStateToJumpTo = SCREEN_STATE.PutCoins;
            }
            else
            {
                nextStateToJumpTo = SCREEN_STATE.LookTotem;
            }
        }
        else
        {
            mStateOnTheWayToTotem = true;
            nextStateToJumpTo = SCREEN_STATE.GoToIdle1;
        }

        return nextStateToJumpTo;
    }

    /// <summary>
    /// Counts which of the nine coin items are held, from 0 to 9. Each item adds at most one.
    /// </summary>
    private int GetNumberOfCoinsCollected()
    {
        int result = 0;

        result += (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S51_Coin1) == true) ? 1 : 0;
        result += (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S51_Coin2) == true) ? 1 : 0;
        result += (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S51_Coin3) == true) ? 1 : 0;
        result += (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S52_Coin1) == true) ? 1 : 0;
        result += (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S52_Coin2) == true) ? 1 : 0;
        result += (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S53_Coin1) == true) ? 1 : 0;
        result += (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S53_Coin2) == true) ? 1 : 0;
        result += (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S54_Coin1) == true) ? 1 : 0;
        result += (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S54_Coin2) == true) ? 1 : 0;

        return result;
    }

    /// <summary>
    /// Returns 0 whatever the value of activated.
    /// </summary>
    public override int GetPicHintIndex(bool activated)
    {
        return 0;
    }

    /// <summary>
    /// Close button for the puzzle. Presses made while the tutorial clip is playing are ignored.
    /// Otherwise the overlay closes without the win effect.
    /// </summary>
    public void OnUICloseGame()
    {
        if (mTutorialGAFMovieClip.isPlaying() == false)
        {
            StartCoroutine(CloseGame(false));
        }
    }

    /// <summary>
    /// Handles a tap on a board spot by its state. Occupied: the spot is emptied and the count of
    /// coins left goes up by one. Selected: the selection and its highlights are cleared. Optional,
    /// a highlighted landing spot: the jump is made and the target becomes occupied, with a win at
    /// nine occupied. Empty: it becomes the new selection and its empty targets are highlighted.
    /// </summary>
    public void OnGamePositionSelected(int position)
    {
        if (GamePositions[position].State == Screen51GamePositionScript.StateEnum.Occupied)
        {
            GamePositions[position].SetEmpty(0f);
            mNumOfPositionsOccupied--;
            // Example: going from 4 occupied to 3 shows 6.
            CoinsText.text = (9 - mNumOfPositionsOccupied).ToString();
            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_game_chooseCircle);
        }
        else if (GamePositions[position].State == Screen51GamePositionScript.StateEnum.Selected)
        {
            // Only the spot stored in mSelectedPosition is set Selected in this method, so this
            // clears every highlight as well.
            UnSelectPosition(position);
            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_game_chooseCircle);
        }
        else if (GamePositions[position].State == Screen51GamePositionScript.StateEnum.Optional)
        {
            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_game_jumpTwo);

            // Get mid position
            int midPosition = GetMidPosition(mSelectedPosition, position);

            // Make move
            Vector2 toPosition = GamePositions[mSelectedPosition].GetPosition();
            // The screen positions of the start spot and the jumped spot go to SetOccupied.
            // UnSelectPosition also empties the tapped target, since it is one of the highlights,
            // so SetOccupied has to come after it. Example: selected 0, tapped 4, mid spot 2.
            Vector2 middlePosition = GamePositions[midPosition].GetPosition();
            UnSelectPosition(mSelectedPosition);
            GamePositions[position].SetOccupied(toPosition, middlePosition);
            mNumOfPositionsOccupied++;
            CoinsText.text = (9 - mNumOfPositionsOccupied).ToString();
            // Only jumps count as moves.
            mTotalGameMovesForStats++;

            // Win
            if (mNumOfPositionsOccupied == 9)
            {
                // Nine occupied wins. The shared wonTotemGame flag makes HandleTotemClick offer
                // the pliers next. CloseGame is a coroutine, so this method returns before the
                // overlay closes.
                Debug.Log("Won coins game!");
                mStateJustWonCoinGame = true;
                Singleton<GameManager>.Instance.screen51State.wonTotemGame = true;
                Singleton<AnalyticsUtils>.Instance.SendCoinsGameResult(mTotalGameMovesForStats);
                StartCoroutine(CloseGame(true));
                SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN51__WON_GAME, 0);
            }
        }
        else if (GamePositions[position].State == Screen51GamePositionScript.StateEnum.Empty)
        {
            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s51_sky_1_game_chooseCircle);

            // Unselect previous selected
            if (mSelectedPosition != -1)
            {
                // Switching the selection clears the old highlights first, so mAvailablePositions
                // holds only the new spot's targets.
                UnSelectPosition(mSelectedPosition);
            }

            // Select position
            mSelectedPosition = position;
            GamePositions[position].SetSelected();

            // Find available positions
            int[] possiblePositions = mGamePositionOptions[position];
            // Only landing spots that are currently empty become targets. Example: selecting spot
            // 3 with 1 occupied and 9 empty highlights 9 only.
            for (int i = 0; i < possiblePositions.Length; ++i)
            {
                if (GamePositions[possiblePositions[i]].State == Screen51GamePositionScript.StateEnum.Empty)
                {
                    mAvailablePositions.Add(possiblePositions[i]);
                }
            }

            if (mAvailablePositions.Count > 0)
            {
                // Make available positions active
                for (int i = 0; i < mAvailablePositions.Count; ++i)
                {
                    // Targets light up one after another: the first after 0.1 s and the second
                    // after 0.2 s.
                    GamePositions[(int)mAvailablePositions[i]].SetOptional((i + 1) * .1f);
                }
            }
        }
    }

    /// <summary>
    /// Returns the spot jumped over between two spots, in either order, or -1 for any pair not
    /// listed. Every pair in mGamePositionOptions appears here; for example, 3 and 9 give 6.
    /// </summary>
    private int GetMidPosition(int first, int seconds)
    {
        int result = -1;

        if ((first == 0 && seconds == 4) || (first == 4 && seconds == 0))
        {
            result = 2;
        }
        else if ((first == 1 && seconds == 3) || (first == 3 && seconds == 1))
        {
            result = 2;
        }
        else if ((first == 2 && seconds == 5) || (first == 5 && seconds == 2))
        {
            result = 3;
        }
        else if ((first == 6 && seconds == 0) || (first == 0 && seconds == 6))
        {
            result = 3;
        }
        else if ((first == 2 && seconds == 8) || (first == 8 && seconds == 2))
        {
            result = 4;
        }
        else if ((first == 1 && seconds == 7) || (first == 7 && seconds == 1))
        {
            result = 4;
        }
        else if ((first == 9 && seconds == 3) || (first == 3 && seconds == 9))
        {
            result = 6;
        }
        else if ((first == 5 && seconds == 7) || (first == 7 && seconds == 5))
        {
            result = 6;
        }
        else if ((first == 6 && seconds == 8) || (first == 8 && seconds == 6))
        {
            result = 7;
        }
        else if ((first == 4 && seconds == 9) || (first == 9 && seconds == 4))
        {
            result = 7;
        }

        return result;
    }

    /// <summary>
    /// Clears the highlights and the selection in the reverse order of SetOptional. With two
    /// targets, the second empties at once, the first after 0.1 s and the selected spot after 0.2
    /// s.
    /// </summary>
    private void UnSelectPosition(int position)
    {
        // Available unselect
        for (int i = 0; i < mAvailablePositions.Count; ++i)
        {
            GamePositions[(int)mAvailablePositions[i]].SetEmpty((mAvailablePositions.Count - i - 1) *.1f);
        }

        // Position unselect
        GamePositions[position].SetEmpty(mAvailablePositions.Count * .1f);

        // The list is cleared only after the delays above have read its count.
        mAvailablePositions.Clear();
        mSelectedPosition = -1;
    }
}
