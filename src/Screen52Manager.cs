/*
 * Drives one interactive screen: a state machine plays hero and helper animations, shows or hides
 * tap hotspots, and records progress in the shared GameManager screen52State. Taps come in through
 * OnUIPress and call SetState. SetState starts a one-shot animation and sound. When the hero clip
 * stops, the on_stop_play handler in Start reads the finished sequence name and either returns to
 * Idle, chains to another state, or leaves the screen. A coroutine advances a clock face stored in
 * screen52State.screenTime. Holding the clock arrow buttons spins the clock fast, and releasing
 * them runs ChecTime, which can queue the break or back-to-work scene through the pending flags.
 */
using GAF.Core;
using GAFInternal.Core;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Screen52Manager : ScreenBaseScript
{
	/// <summary>
	/// Parameterless callback signature, the same shape as OnBookClosed.
	/// </summary>
	public delegate void BookClosedDelegate();


	/// <summary>
	/// Screen states passed to SetState. None is the default value, so the first SetState call
	/// always counts as a change.
	/// </summary>
	private enum SCREEN_STATE
	{
		None,

		Open,
		EnterRight,
		Idle,
		TakeCoin1,
		TakeCoin2,
		HandleHandle,
        EnterLeft,
        OutLeft,
        OutRight,
        ShowBook,
        BookIsClosed,

        HoldingHandle,
        ReleaseHandle,

        CallForBreak,
        CallForWork,

        ShowBackToWorkEnd,
        ShowBreakEnd,

        TotemHandle,
        BackFromTotemIn
    }


    public GameObject Coin1;
	public GameObject Coin2;
	public GameObject Handle;

    public Image Arrow1;
    public Image Arrow2;

    public Transform ClockHours;
    public Transform ClockMinutes;
    public Transform ClockSeconds;

    public GameObject mTotemHandle;

    /// <summary>
    /// Fixed local poses for the totem handle. OnStartScreen and BackFromTotemIn pick the up or
    /// down pair from screen52State.handleIsDown.
    /// </summary>
    private Vector2 mTotemHandleUpPosition = new Vector2( -3.28f, 0.49f );
    private Vector3 mTotemHandleUpEularAngles = new Vector3( 0f, 0f, 59.31f );

    private Vector2 mTotemHandleDownPosition = new Vector2( -3.278f, 0.239f );
    private Vector3 mTotemHandleDownEularAngles = new Vector3( 0f, 0f, 105.3f );

    /// <summary>
    /// Current state. SetState writes it only after running the new state's case, so while a case
    /// body runs it still holds the old state.
    /// </summary>
    private SCREEN_STATE mState;

	private GAFBakedMovieClip mHeroGAFMovieClip = null;
    private GAFBakedMovieClip mCloudsGAFMovieClip = null;
    private GAFBakedMovieClip mManGAFMovieClip = null;

    private GameObject mUIOutLeft;
	private GameObject mUIOutRight;

	private GameObject mUICoin1;
	private GameObject mUICoin2;

    private GameObject mUIHandle;
	private GameObject mUIBook;
    private GameObject mUITotemHandle;
    private GameObject mUIClock;
	
    private GameObject mUIExitClock;

    /// <summary>
    /// Set while a clock arrow button is held. StartClock reads them to switch from one-second
    /// ticks to fast two-minute steps.
    /// </summary>
    private bool mMoveClockLeftFast = false;
    private bool mMoveClockRightFast = false;
    private bool mStateBossGameActive = false;

    /// <summary>
    /// Queued scene to play once the handle_to_idle animation ends. ChecTime sets one of them and
    /// the hero stop handler clears it.
    /// </summary>
    private bool mStatePendingBreakState = false;
    private bool mStatePendingBackToWorkState = false;

    /// <summary>
    /// Finds scene objects by their fixed names, hides the arrows and subscribes the hero
    /// animation-end handlers. All UI objects cached here are later compared by reference in
    /// OnUIPress.
    /// </summary>
    void Start()
	{
		mScreenIndex = 53;
		InitBaseScript();

		mUIOutLeft = GameObject.Find("UI_52OutLeft");
		mUIOutRight = GameObject.Find("UI_52OutRight");
        mUIHandle = GameObject.Find("UI_52Handle");
        mUICoin1 = GameObject.Find("UI_52Coin1");
        mUICoin2 = GameObject.Find("UI_52Coin2");
        mUIBook = GameObject.Find("UI_52Book");
        mUITotemHandle = GameObject.Find( "UI_52TotemHandle" );

        mUIClock = GameObject.Find("UI_52Clock");

        mUIExitClock = GameObject.Find( "UI_52ExitClock" );

        mHeroGAFMovieClip = GameObject.Find("hero52a_baked").GetComponent<GAFBakedMovieClip>();
        mCloudsGAFMovieClip = GameObject.Find( "clouds52_baked" ).GetComponent<GAFBakedMovieClip>();
        mManGAFMovieClip = GameObject.Find( "man_cloud52a_baked" ).GetComponent<GAFBakedMovieClip>();

        Arrow1.enabled = false;
        Arrow2.enabled = false;

        // Central transition table: each one-shot hero sequence, when it stops, decides the next
        // state or leaves the screen. Sequences started with Loop, such as idle and the handle
        // turning loops, are not listed here.
        mHeroGAFMovieClip.on_stop_play += (movieClip) =>
		{
            string sequenceName = movieClip.sequenceIndexToName( movieClip.getCurrentSequenceIndex() );

			if( sequenceName == "open" )
			{
				this.SetState( SCREEN_STATE.EnterRight );
			}
			else if( sequenceName == "take_coin1" )
			{
				// The coin is saved as taken and added to the inventory only when the animation
				// finishes, although TakeCoin1 hides the scene coin at its start.
				Singleton<GameManager>.Instance.screen52State.tookCoin1 = true;
                Singleton<ItemsManager>.Instance.AddItem( ItemsManager.GAME_ITEMS.S52_Coin1 );
                this.SetState( SCREEN_STATE.Idle );
			}
			else if( sequenceName == "take_coin2" )
			{
				Singleton<GameManager>.Instance.screen52State.tookCoin2 = true;
                Singleton<ItemsManager>.Instance.AddItem( ItemsManager.GAME_ITEMS.S52_Coin2 );
                this.SetState( SCREEN_STATE.Idle );
            }
			else if( sequenceName == "right_to_idle" )
			{
				this.SetState( SCREEN_STATE.Idle );
			}
            else if( sequenceName == "left_to_idle" )
            {
                this.SetState( SCREEN_STATE.Idle );
            }
            else if( sequenceName == "look_handle" )
			{
                this.SetState( SCREEN_STATE.Idle );
            }
            else if( sequenceName == "put_handle" )
			{
				// Placing the handle consumes the S54_Manuela item and sets handleInPlace. From
				// then on, HandleHandle takes the hold branch and the clock hotspot shows in Idle.
				Handle.SetActive( true );
                Singleton<GameManager>.Instance.screen52State.handleInPlace = true;
                Singleton<ItemsManager>.Instance.RemoveItem( ItemsManager.GAME_ITEMS.S54_Manuela );
                this.SetState( SCREEN_STATE.Idle );
            }
            else if( sequenceName == "hold_handle" )
            {
                // The hold animation ends in HoldingHandle, not Idle, so the arrows stay usable
                // until the handle is released.
                this.SetState( SCREEN_STATE.HoldingHandle );
            }
			else if( sequenceName == "idle_to_right" )
			{
				// Leaving to the right tells screen 51 that the hero arrives from its left, then
				// ends this screen.
				Singleton<GameManager>.Instance.screen51State.enterFrom = GameManager.Screen51State.EnterFromEnum.Left;
				this.SendScreenFinishedEvent( false, 52, true );
			}
			else if( sequenceName == "idle_to_left" )
			{
				Singleton<GameManager>.Instance.screen53State.enterFrom = GameManager.Screen53State.EnterFromEnum.Right;
				this.SendScreenFinishedEvent( false, -1, true );
            }
			else if( sequenceName == "handle_to_idle" )
			{
                // After releasing the handle a pending break takes priority over a pending
                // back-to-work. Only one is consumed per release, and with neither set the screen
                // returns to Idle.
                Handle.SetActive( true );

                if( this.mStatePendingBreakState == true )
                {
                    this.mStatePendingBreakState = false;

                    this.SetState( SCREEN_STATE.CallForBreak );
                }
                else if( this.mStatePendingBackToWorkState == true )
                {
                    this.mStatePendingBackToWorkState = false;

                    this.SetState( SCREEN_STATE.CallForWork );
                }
                else
                {
                    this.SetState( SCREEN_STATE.Idle );
                }
            }
			else if( sequenceName == "man_break" )
			{
				// The hero always plays the "man_break" sequence for a break (see CallForBreak),
				// so this branch marks coin 1 as fallen and sends the next screen into its Break
				// entry.
				Singleton<GameManager>.Instance.screen52State.coin1FellDown = true;

				Singleton<GameManager>.Instance.screen53State.enterFrom = GameManager.Screen53State.EnterFromEnum.Break;
				this.SendScreenFinishedEvent( false, -1, false );
            }
			else if( sequenceName == "man_break_no_coin" )
			{
                Singleton<GameManager>.Instance.screen53State.enterFrom = GameManager.Screen53State.EnterFromEnum.Break;
                this.SendScreenFinishedEvent( false, -1, false );
            }
			else if( sequenceName == "man_work" )
			{
				Singleton<GameManager>.Instance.screen53State.enterFrom = GameManager.Screen53State.EnterFromEnum.BackToWork;
				this.SendScreenFinishedEvent( false, -1, false );
            }
			else if( sequenceName == "man_break_finish" )
			{
				// Back from the break: the fallen coin becomes visible here unless it was already
				// taken.
				Singleton<GameManager>.Instance.screen52State.coin1FellDown = true;

				Coin1.SetActive( !Singleton<GameManager>.Instance.screen52State.tookCoin1 && Singleton<GameManager>.Instance.screen52State.coin1FellDown );

                this.SetState( SCREEN_STATE.Idle );
            }
			else if( sequenceName == "man_work_finish" )
			{
                this.SetState( SCREEN_STATE.Idle );
            }
            else if( sequenceName == "handle_totem" )
			{
				// Pulling the totem handle is saved as handleIsDown, which hides the totem hotspot
				// on later Idle entries. Screen 51 is told the entry came from TotemIn.
				Singleton<GameManager>.Instance.screen52State.handleIsDown = true;
				Singleton<GameManager>.Instance.screen51State.enterFrom = GameManager.Screen51State.EnterFromEnum.TotemIn;

                this.SendScreenFinishedEvent( false, 52, true );
            }
			else if( sequenceName == "totem_back" )
			{
				this.SetState( SCREEN_STATE.Idle );
			}
        };

        // Second handler on the same hero clip. It hides the helper clip once either return scene
        // ends, separately from the state change in the first handler.
        mHeroGAFMovieClip.on_stop_play += (movieClip) =>
        {
            string sequenceName = movieClip.sequenceIndexToName( movieClip.getCurrentSequenceIndex() );

            if( sequenceName == "man_break_finish" )
            {
                mManGAFMovieClip.gameObject.SetActive( false );
            }
            else if( sequenceName == "man_work_finish" )
            {
                mManGAFMovieClip.gameObject.SetActive( false );
            }
        };
    

        // Starts with no queued break or back-to-work scene.
        mStatePendingBreakState = false;
        mStatePendingBackToWorkState = false;

        this.StartCommon();
    }

    /// <summary>
    /// Runs on each entry: rebuilds scene visuals from screen52State, then picks the entry state.
    /// On the first visit it plays Open; later it picks a state from enterFrom.
    /// </summary>
    public override void OnStartScreen()
	{
        this.Arrow1.enabled = false;
        this.Arrow2.enabled = false;

        HandleMarksOnUI();
        TurnOffAllMarks();

        mCloudsGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
        mCloudsGAFMovieClip.setSequence("Default", true);

        // Coin 1 is visible only after it has fallen and while it is not taken. Coin 2 is visible
        // until taken.
        Coin1.SetActive( !Singleton<GameManager>.Instance.screen52State.tookCoin1 && Singleton<GameManager>.Instance.screen52State.coin1FellDown );
        Coin2.SetActive( !Singleton<GameManager>.Instance.screen52State.tookCoin2 );
        Handle.SetActive( Singleton<GameManager>.Instance.screen52State.handleInPlace );

        // The totem handle pose comes from handleIsDown, using the up pose or the down pose.
        mTotemHandle.transform.localPosition = Singleton<GameManager>.Instance.screen52State.handleIsDown == false ? this.mTotemHandleUpPosition : this.mTotemHandleDownPosition;
        mTotemHandle.transform.localEulerAngles = Singleton<GameManager>.Instance.screen52State.handleIsDown == false ? this.mTotemHandleUpEularAngles : this.mTotemHandleDownEularAngles;

        // The helper clip stays hidden until a break or work scene turns it on.
        mManGAFMovieClip.gameObject.SetActive( false );

        if( Singleton<GameManager>.Instance.screen52State.firstTimeOnScreen == true )
		{
			Singleton<AnalyticsUtils>.Instance.SendScreenEvent( this.gameObject.name );

            // The clock starts at 09:00:00. Only the time of day matters, because SetClock and
            // ChecTime read only Hour, Minute and Second.
            Singleton<GameManager>.Instance.screen52State.screenTime = new DateTime(2000, 10, 10, 9, 0, 0);

			Singleton<GameManager>.Instance.screen52State.firstTimeOnScreen = false;

            this.SetState( SCREEN_STATE.Open );
		}
		else
		{
			// An enterFrom value not matched below leaves the state unchanged.
			if( Singleton<GameManager>.Instance.screen52State.enterFrom == GameManager.Screen52State.EnterFromEnum.Right )
			{
                this.SetState( SCREEN_STATE.EnterRight );
            }
            else if( Singleton<GameManager>.Instance.screen52State.enterFrom == GameManager.Screen52State.EnterFromEnum.Left )
            {
                this.SetState( SCREEN_STATE.EnterLeft );
            }
            else if( Singleton<GameManager>.Instance.screen52State.enterFrom == GameManager.Screen52State.EnterFromEnum.ShowBreakEnd )
            {
                this.SetState( SCREEN_STATE.ShowBreakEnd );
            }
            else if( Singleton<GameManager>.Instance.screen52State.enterFrom == GameManager.Screen52State.EnterFromEnum.ShowBackToWorkEnd )
            {
                this.SetState( SCREEN_STATE.ShowBackToWorkEnd );
            }
            else if( Singleton<GameManager>.Instance.screen52State.enterFrom == GameManager.Screen52State.EnterFromEnum.BackFromTotemIn )
            {
                this.SetState( SCREEN_STATE.BackFromTotemIn );
            }
        }

        // The clock coroutine starts after the entry state is chosen.
        StartCoroutine( this.StartClock() );
    }

    /// <summary>
    /// Endless clock loop. Each pass draws screenTime, waits, then steps it: +1 s with a tick sound
    /// normally, or +2 min or −2 min per 0.02 s wait while an arrow is held.
    /// </summary>
    private IEnumerator StartClock()
    {
        while( true )
        {
            this.SetClock( Singleton<GameManager>.Instance.screen52State.screenTime);

            if( this.mMoveClockLeftFast == false && this.mMoveClockRightFast == false )
            {
                // The normal one-second wait is split into ten 0.1 s waits, so pressing an arrow
                // switches to fast mode within about 0.1 s instead of a full second.
                for( int index = 0; index < 10; index++ )
                {
                    yield return new WaitForSeconds( 0.1f );

                    if( this.mMoveClockLeftFast == true || this.mMoveClockRightFast == true )
                    {
                        break;
                    }
                }
            }
            else
            {
                // Fast mode: at 2 minutes per step, going from 09:00 to 17:00 takes 240 steps, at
                // least 4.8 s.
                yield return new WaitForSeconds( 0.02f );
            }

            // The left flag moves time forward and the right flag moves it back. If both are set,
            // left wins.
            if( this.mMoveClockLeftFast == true )
            {
                Singleton<GameManager>.Instance.screen52State.screenTime = Singleton<GameManager>.Instance.screen52State.screenTime.AddMinutes( 2 );
            }
            else if( this.mMoveClockRightFast == true )
            {
                Singleton<GameManager>.Instance.screen52State.screenTime = Singleton<GameManager>.Instance.screen52State.screenTime.AddMinutes( -2 );
            }
            else
            {
                Singleton<GameManager>.Instance.screen52State.screenTime = Singleton<GameManager>.Instance.screen52State.screenTime.AddSeconds( 1 );

                Singleton<AudioManager>.Instance.PlaySound3( AudioManager.Sound_s52_sky2_ClockTick_1SecLoop_03, false, 0f, 0.3f );
            }
        }
    }

	/// <summary>
	/// Converts a time to hand angles in degrees: 6 per second or minute, 30 per hour plus 0.5 per
	/// minute. For 17:30:15 this gives seconds 90, minutes 180 and hours 5*30+15 = 165.
	/// </summary>
	private void SetClock( DateTime timeToSet )
	{
		float secondsAngle = timeToSet.Second * 6;
		// Angles are negated because a positive Z rotation in Unity turns counter-clockwise, and
		// clock hands turn clockwise.
		ClockSeconds.eulerAngles = new Vector3( 0, 0, -secondsAngle );

		float minutesAngle = timeToSet.Minute * 6;
		ClockMinutes.eulerAngles = new Vector3( 0, 0, -minutesAngle );

		var hour = timeToSet.Hour % 12;
		float hoursAngle = ( hour * 30f ) + ( timeToSet.Minute * 0.5f );
		ClockHours.eulerAngles = new Vector3( 0, 0, -hoursAngle );
	}

    /// <summary>
    /// Runs the new state's entry actions, then stores it and refreshes both hint buttons. Calls
    /// with the current state do nothing, so repeated taps do not restart animations.
    /// </summary>
    private void SetState( SCREEN_STATE newState )
    {
        if( mState != newState )
        {
            Debug.Log( "Screen state from: " + mState + " to: " + newState );

            // Lets a case chain to a follow-up state only after mState and the hints are updated.
            // The follow-up call then sees a real change of state.
            SCREEN_STATE pendingState = SCREEN_STATE.None;

            switch( newState )
            {
                case SCREEN_STATE.Open:
                {
                    this.ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "open", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_open );

                    this.SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN52__ENTER, 0 );
                }
                break;

                case SCREEN_STATE.EnterRight:
                {
                    this.ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "right_to_idle", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_right_to_idle );
                }
                break;

                case SCREEN_STATE.EnterLeft:
                {
                    this.ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "left_to_idle", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_left_to_idle );
                }
                break;

                // Return from a break: the hero and helper play sequences of the same name. The
                // hero's stop event drives the next state.
                case SCREEN_STATE.ShowBreakEnd:
                {
                    this.ShowONGoingAnimation();

                    mManGAFMovieClip.gameObject.SetActive( true );

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "man_break_finish", true );

                    mManGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mManGAFMovieClip.setSequence( "man_break_finish", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_man_break_finish );
                }
                break;

                case SCREEN_STATE.ShowBackToWorkEnd:
                {
                    this.ShowONGoingAnimation();

                    mManGAFMovieClip.gameObject.SetActive( true );

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "man_work_finish", true );

                    mManGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mManGAFMovieClip.setSequence( "man_work_finish", true );
                    
                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_man_work_finish );
                }
                break;

                // Resting state: loops the idle animation and enables the hotspots that fit the
                // saved progress. Most one-shot sequences end back here.
                case SCREEN_STATE.Idle:
                {
                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
                    mHeroGAFMovieClip.setSequence( "idle", true );

                    this.HideOnGoingAnimation();

                    mUIOutLeft.SetActive( true );
                    mUIOutRight.SetActive( true );
                    mUIHandle.SetActive( true );
                    // The clock hotspot exists only once the handle is in place.
                    mUIClock.SetActive( Singleton<GameManager>.Instance.screen52State.handleInPlace );
                    mUICoin1.SetActive( !Singleton<GameManager>.Instance.screen52State.tookCoin1 && Singleton<GameManager>.Instance.screen52State.coin1FellDown );
                    mUICoin2.SetActive( !Singleton<GameManager>.Instance.screen52State.tookCoin2 );
                    mUIBook.SetActive( true );
                    mUITotemHandle.SetActive( !Singleton<GameManager>.Instance.screen52State.handleIsDown );
                    

                }
                break;

                // The scene coin hides at once. The item and the saved flag come in the take_coin1
                // stop handler.
                case SCREEN_STATE.TakeCoin1:
                {
                    this.ShowONGoingAnimation();

                    Coin1.SetActive( false );

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "take_coin1", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_take_coin1 );
                    this.SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN52__TAKE_COIN1, 0 );
                }
                break;

                case SCREEN_STATE.TakeCoin2:
                {
                    this.ShowONGoingAnimation();
                   
                    Coin2.SetActive( false );

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "take_coin2", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_take_coin2 );
                    this.SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN52__TAKE_COIN2, 0 );
                }
                break;

                // Tapping the clock or handle does one of three things. If the handle is in place,
                // the hero grabs it and the arrows fade in. If the S54_Manuela item is held, the
                // hero puts it in. Otherwise the hero just looks at it.
                case SCREEN_STATE.HandleHandle:
                {
                    ShowONGoingAnimation();


                    if( Singleton<GameManager>.Instance.screen52State.handleInPlace == true )
				    {
					    Handle.SetActive( false );

					    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					    mHeroGAFMovieClip.setSequence( "hold_handle", true );

					    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_hold_handle );

                        // The arrows start fully transparent, then fade to opaque over 0.5 s. They
                        // are made clickable at once, before the fade completes.
                        this.Arrow1.color = new Color( 1, 1, 1, 0 );
                        this.Arrow2.color = new Color( 1, 1, 1, 0 );

                        this.Arrow1.enabled = true;
                        this.Arrow2.enabled = true;

                        this.Arrow1.raycastTarget = true;
                        this.Arrow2.raycastTarget = true;

                        this.Arrow1.DOFade( 1, 0.5f );
                        this.Arrow2.DOFade( 1, 0.5f );
                    }
                    else if( Singleton<ItemsManager>.Instance.HaveItem( ItemsManager.GAME_ITEMS.S54_Manuela ) == true )
                    {
                        Handle.SetActive( false );

                        mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence( "put_handle", true );

                        Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_put_handle );
                        this.SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN52__PUT_HANDLE, 0 );
                    }
                    else
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence( "look_handle", true );

                        Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_look_handle );
                    }
                }
                break;

                case SCREEN_STATE.OutLeft:
                {
                    this.ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "idle_to_left", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_idle_to_left );
                }
                break;

                case SCREEN_STATE.OutRight:
                {
                    this.ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "idle_to_right", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_idle_to_right );
                }
                break;

                // Opens the book as an instantiated "Book52Canvas" resource. The item bar and hint
                // buttons are hidden until OnBookClosed and BookIsClosed bring them back.
                case SCREEN_STATE.ShowBook:
                {
                    this.TurnOffAllMarks();

                    Singleton<ItemsManager>.Instance.HideBar();

                    UnityEngine.Object resource = Resources.Load( "Book52Canvas" );
                    GameObject book52Canvas = GameObject.Instantiate( resource ) as GameObject;
                    Screen52BookCanvasScript bookScript = book52Canvas.GetComponent<Screen52BookCanvasScript>();
                    bookScript.SetOnBookClosed( OnBookClosed );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_book_open );

                    this.SetPicHintActive( false );
                    Singleton<ScreensManager>.Instance.ShowHintButtons( false, false );

                    this.SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN52__READ_BOOK, 0 );
                }
                break;

                // Restores the hint buttons, then chains straight to Idle through pendingState.
                case SCREEN_STATE.BookIsClosed:
                {
                    this.TurnOffAllMarks();

                    Singleton<ScreensManager>.Instance.ShowHintButtons( true, true );

                    pendingState = SCREEN_STATE.Idle;
                }
                break;

                // Waiting state while the hero holds the handle. The exit-clock hotspot appears so
                // a tap can release it.
                case SCREEN_STATE.HoldingHandle:
                {
                    this.HideOnGoingAnimation();

                    mUIExitClock.SetActive( true );
                }
                break;

                // Clicks on the arrows are turned off at once. Both fade out over 0.5 s, and only
                // Arrow1's fade completion disables both images.
                case SCREEN_STATE.ReleaseHandle:
                {
                    this.ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "handle_to_idle", true );

                    Arrow1.raycastTarget = false;
                    Arrow2.raycastTarget = false;

                    Arrow1.DOFade( 0, 0.5f ).OnComplete( this.OnReleaseHandleArrowEffectFinished );
                    Arrow2.DOFade( 0, 0.5f );
                }
                break;


                case SCREEN_STATE.CallForWork:
                {
                    this.ShowONGoingAnimation();

                    mManGAFMovieClip.gameObject.SetActive( true );

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "man_work", true );

                    mManGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mManGAFMovieClip.setSequence( "man_work", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_man_work );
                }
                break;


                // The hero always plays "man_break". The helper plays its coin version only when
                // coin 1 has not yet fallen, so the coin drops on the first break alone.
                case SCREEN_STATE.CallForBreak:
                {
                    mManGAFMovieClip.gameObject.SetActive( true );

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "man_break", true );

                    if( Singleton<GameManager>.Instance.screen52State.coin1FellDown == false )
                    {
                        mManGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                        mManGAFMovieClip.setSequence( "man_break", true );

                        Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_man_break );
                    }
                    else
                    {
                        mManGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                        mManGAFMovieClip.setSequence( "man_break_no_coin", true );

                        Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_sky_2_man_break );
                    }
                }
                break;

                // The scene's totem handle object is hidden while the hero's handle_totem
                // animation plays.
                case SCREEN_STATE.TotemHandle:
                {
                    this.mTotemHandle.SetActive( false );

                    ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "handle_totem", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_hero_sky2_handle_totem );
                }
                break;

                // Returning from the totem shows the handle already down before totem_back plays.
                case SCREEN_STATE.BackFromTotemIn:
                {
                    this.mTotemHandle.SetActive( true );

                    this.mTotemHandle.transform.localPosition = this.mTotemHandleDownPosition;
                    this.mTotemHandle.transform.localEulerAngles = this.mTotemHandleDownEularAngles;

                    ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence( "totem_back", true );

                    Singleton<AudioManager>.Instance.PlaySound( AudioManager.Sound_s52_hero_sky2_totem_back );
                }
                break;
            }
        
            // Stored before the hint checks and before any chained state, so both see the state
            // just entered.
            mState = newState;

            CheckPicHintActivation();
            CheckBHintActivation();

            if( pendingState != SCREEN_STATE.None )
            {
                SetState( pendingState );
            }
        }
    }

    /// <summary>
    /// Called when Arrow1's fade-out completes, so the arrows stay visible for the whole fade.
    /// </summary>
    private void OnReleaseHandleArrowEffectFinished()
    {
        this.Arrow1.enabled = false;
        this.Arrow2.enabled = false;
    }

	/// <summary>
	/// Callback given to the book canvas. It brings back the item bar hidden in ShowBook.
	/// </summary>
	void OnBookClosed()
	{
		Singleton<ItemsManager>.Instance.ShowBar();
		SetState( SCREEN_STATE.BookIsClosed );
	}

    public override void OnPrepareToCloseScreen()
    {
        base.OnPrepareToCloseScreen();
    }

    /// <summary>
    /// Maps a tapped hotspot to a state. The UI objects are matched by reference against those
    /// cached in Start.
    /// </summary>
    public override void OnUIPress( GameObject UIObject )
	{
        if( UIObject.Equals( mUICoin1 ) )
        {
            this.SetState( SCREEN_STATE.TakeCoin1 );
        }
        else if( UIObject.Equals( mUICoin2 ) )
        {
            this.SetState( SCREEN_STATE.TakeCoin2 );
        }
        else if( UIObject.Equals( mUIClock ) )
        {
            this.SetState( SCREEN_STATE.HandleHandle );
        }
        else if( UIObject.Equals( mUIHandle ) )
        {
            // The handle hotspot toggles: tapping while holding releases, and any other tap goes
            // through HandleHandle.
            if( this.mState == SCREEN_STATE.HoldingHandle )
            {
                this.SetState( SCREEN_STATE.ReleaseHandle );
            }
            else
            {
                this.SetState( SCREEN_STATE.HandleHandle );
            }
        }
        else if( UIObject.Equals( mUIOutLeft ) )
        {
            this.SetState( SCREEN_STATE.OutLeft );
        }
        else if( UIObject.Equals( mUIOutRight ) )
        {
            this.SetState( SCREEN_STATE.OutRight );
        }
        else if( UIObject.Equals( mUIBook ) )
        {
            this.SetState( SCREEN_STATE.ShowBook );
        }
        else if( UIObject.Equals( mUITotemHandle ) )
        {
            this.SetState( SCREEN_STATE.TotemHandle );
        }
        else if( UIObject.Equals( mUIExitClock ) )
        {
            // The exit-clock hotspot, shown in HoldingHandle, also releases the handle.
            this.SetState( SCREEN_STATE.ReleaseHandle );
        }
    }

	/// <summary>
	/// Returns the clock hint until the handle is placed, then the water hint until a break has
	/// happened, and 0 after both.
	/// </summary>
	public override int GetPicHintIndex( bool activated )
	{
		int hintIndex = 0;

		if( Singleton<GameManager>.Instance.screen52State.handleInPlace == false )
		{
            hintIndex = HintsManager.SCREEN52_CLOCK_WITH_SPRING;
        }
        else if( Singleton<GameManager>.Instance.screen52State.workerTookABreak == false )
        {
            hintIndex = HintsManager.SCREEN52_WATER;
        }

        return hintIndex;
	}

    /// <summary>
    /// Holding the left arrow loops the handle_right turning animation and spins the clock forward
    /// through StartClock.
    /// </summary>
    public void OnUIClockArrowLeftDown()
    {
        mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
        mHeroGAFMovieClip.setSequence( "handle_right", true );

        mMoveClockLeftFast = true;

        Singleton<AudioManager>.Instance.PlaySound2( AudioManager.Sound_s52_sky2_ClockTurn_ShortLoop_01, true, 0f, 1f, 1f );
    }

    /// <summary>
    /// Releasing an arrow stops the fast spin and the turning loop, then checks whether the clock
    /// now shows break or work hours.
    /// </summary>
    public void OnUIClockArrowLeftUp()
    {
        mMoveClockLeftFast = false;
        mHeroGAFMovieClip.stop();

        Singleton<AudioManager>.Instance.StopSound2();

        ChecTime();
    }

    /// <summary>
    /// Holding the right arrow loops handle_left and spins the clock backward.
    /// </summary>
    public void OnUIClockArrowRightDown()
    {
        mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
        mHeroGAFMovieClip.setSequence( "handle_left", true );

        mMoveClockRightFast = true;

        Singleton<AudioManager>.Instance.PlaySound2( AudioManager.Sound_s52_sky2_ClockTurn_ShortLoop_01, true, 0f, 1f, 1f );
    }

    public void OnUIClockArrowRightUp()
    {
        mHeroGAFMovieClip.stop();
        mMoveClockRightFast = false;

        Singleton<AudioManager>.Instance.StopSound2();

        ChecTime();
    }

    /// <summary>
    /// Break hours are 17:00–17:59 and 05:00–05:59, checked on Hour alone. A scene is queued only
    /// when the clock crosses between work and break compared with workersAreInBrake. Releasing
    /// again inside the same period therefore does nothing.
    /// </summary>
    private void ChecTime()
    {
        if( ( Singleton<GameManager>.Instance.screen52State.screenTime.Hour >= 17 && Singleton<GameManager>.Instance.screen52State.screenTime.Hour < 18 )
            || ( Singleton<GameManager>.Instance.screen52State.screenTime.Hour >= 5 && Singleton<GameManager>.Instance.screen52State.screenTime.Hour < 6 ) )
        {
            Debug.Log( "Break hours" );

            // Entering a break sets both flags. workerTookABreak stays true, which moves
            // GetPicHintIndex past the water hint. The handle is released, and its handle_to_idle
            // end starts CallForBreak.
            if( Singleton<GameManager>.Instance.screen52State.workersAreInBrake == false )
            {
                Singleton<GameManager>.Instance.screen52State.workersAreInBrake = true;

                Singleton<GameManager>.Instance.screen52State.workerTookABreak = true;

                this.mStatePendingBreakState = true;

                this.SetState( SCREEN_STATE.ReleaseHandle );

                this.SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN52__SET_BREAK_HOUR, 0 );
            }
        }
        else
        {
            Debug.Log( "Work hours" );

            // Leaving break hours clears workersAreInBrake and queues CallForWork the same way,
            // after the handle release animation.
            if( Singleton<GameManager>.Instance.screen52State.workersAreInBrake == true )
            {
                Singleton<GameManager>.Instance.screen52State.workersAreInBrake = false;

                this.mStatePendingBackToWorkState = true;

                this.SetState( SCREEN_STATE.ReleaseHandle );

                this.SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN52__SET_WORK_HOUR, 0 );
            }
        }
    }

}
