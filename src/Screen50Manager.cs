/*
 * Runs one puzzle screen as a state machine. Taps arrive through OnUIPress and drags on a
 * three-position speed handle arrive through the OnUISpeedButton methods; both call SetState,
 * which starts the hero, boss, window and table GAF clips and their sounds. When a hero clip
 * stops, HandleGAFMovieClipCallbackEventsDelegate reads the finished sequence name and picks the
 * next state, so most of the flow moves forward when animations end. Three flags persist across
 * states and choose animation variants and which hotspots show: black flower, red flower and boss
 * game. A red-light clip cycles on its own through a second callback and a coroutine, which
 * MakeElevatorShake starts and stops. Winning the Sudoku overlay leads to the win, out and
 * screen-finished steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GAF.Core;
using GAFInternal.Core;

public class Screen50Manager : ScreenBaseScript
{

	/// <summary>
	/// Each value except None has a case in SetState that sets up clips, sounds and hotspots. None
	/// is the default value of mState, so the first SetState(ShowScreen) is never skipped by the
	/// equality check.
	/// </summary>
	private enum SCREEN_STATE
	{
		None,
		ShowScreen,
		TalkBoss,
		Idle1,
		TakeWater,
		PutWatter,
		TakeFlower,
		GoToButton,
		ButtonIdle,
		CloseSpeed,
		SpeedFrom1To0,
		SpeedFrom1To2,
		SpeedFrom0To1,
		SpeedFrom0To2,
		SpeedFrom2To0,
		SpeedFrom2To1,
		WindowTime,
		Falling,
		OpenWindow,
		GiveFlower,
		PlayGame,
		FinishedBossGame,
		WaitingForOut,
		Out,
		TryOpenLocker,

	}

	/// <summary>
	/// Has the same shape as OnSodukoClose, which is handed to the Sudoku canvas; didWin is true
	/// when the player solved it.
	/// </summary>
	public delegate void SodukoClosedDelegate( bool didWin );


	/// <summary>
	/// The last state applied by SetState. OnUIPress reads it to decide what a window tap does.
	/// </summary>
	private SCREEN_STATE mState;

	/// <summary>
	/// Root transform that MakeElevatorShake shakes in a loop.
	/// </summary>
	public GameObject ScreenObjects;
	/// <summary>
	/// Speed switch panel. It scales in from zero after go_button and scales back to zero on
	/// CloseSpeed and after the window opens.
	/// </summary>
	public GameObject SwitchObjects;
	/// <summary>
	/// Moved and rotated by SetHandlePosition to match the selected speed position.
	/// </summary>
	public Transform HandleObject;

	// big speed ui button
	public GameObject SpeedUI;

	// hero movieclips

	private GAFBakedMovieClip mHeroGAFMovieClip;
	/// <summary>
	/// Loops sequence "1" at speed 1 and "2" at speed 2, and plays the one-shot button and window
	/// animations.
	/// </summary>
	private GAFBakedMovieClip mWindowGAFMovieClip;
	/// <summary>
	/// Red light clip. RedLightRestart shows it, and MakeElevatorShake hides it at levels 0 and 2.
	/// </summary>
	private GAFBakedMovieClip mRedGAFMovieClip;
	private GAFBakedMovieClip mBossGAFMovieClip;
	private GAFBakedMovieClip mTableGAFMovieClip;
	/// <summary>
	/// Played once each time the Sudoku game opens.
	/// </summary>
	private GAFBakedMovieClip mTutorialGAFMovieClip;

	/// <summary>
	/// Hotspots found by name in Start. OnUIPress identifies a tap by comparing the pressed object
	/// against these.
	/// </summary>
	private GameObject mUIBoss;
	private GameObject mUITable;
	private GameObject mUIButton;
	private GameObject mUIFlower;
	private GameObject mUISpeedClose;
	private GameObject mUIWindow;
	private GameObject mUIOut;
	private GameObject mUIExitHandleMode;
	/// <summary>
	/// Active while the funnel still sits in the scene. OnUIPress uses its activeSelf to choose
	/// between TakeWater and PutWatter.
	/// </summary>
	private GameObject mFunnelItem;
	/// <summary>
	/// Handle of a pending RedLightRestart. It is set to null when the coroutine finishes or is
	/// stopped, so MakeElevatorShake only stops a live one.
	/// </summary>
	private Coroutine mRedlightCoroutine;

	/// <summary>
	/// The current endless shake tween. It is killed before a new one starts, so only one runs at a
	/// time.
	/// </summary>
	private Tweener mElevatorShake;

	// switch speed stuff
	private Vector3[] mHandlePositions = {new Vector3(-0.256f, -1.108f, 0.0f), new Vector3(-0.464f, 0.0f, 0.0f), new Vector3(-0.375f, 0.959f, 0.0f)};

	/// <summary>
	/// This array and mHandlePositions are both indexed by switch position 0, 1 or 2. Any other
	/// index throws from SetHandlePosition.
	/// </summary>
	private float[] mHandleZRotation = {13.5f, -11.617f, -24.92f};
	/// <summary>
	/// Position already applied to the elevator. ShowScreen resets it to 1, matching shake level 1.
	/// </summary>
	private int mCurrentSpeedSwitchIndex;
	/// <summary>
	/// Position under the finger during a drag. It is committed on release.
	/// </summary>
	private int mNewSpeedSwitchIndex;
	/// <summary>
	/// True only between a press on the current position and the release.
	/// </summary>
	private bool mSpeedHandleDragged;

	// -------

	private int mRedLightLoopsCounter;

	/// <summary>
	/// Swapped by OpenWindow when the black flower is on the table: closed is hidden, opened is
	/// shown.
	/// </summary>
	public GameObject mLockedClosed;
	public GameObject mLockedOpened;

	// stats
	private bool mStateBlackFlowerOnTable;

	/// <summary>
	/// The red flower flag is set when open_window finishes with the black flower present. Until
	/// then the button and window hotspots show in Idle1 and flower taps take the flower.
	/// </summary>
	private bool mStateRedFlowerOnTable;
	/// <summary>
	/// Set when give_flower ends. From then on, boss, table and flower taps go straight to
	/// PlayGame.
	/// </summary>
	private bool mStateBossGameActive;

	// ------

	void Start()
	{
		mScreenIndex = 51;
		InitBaseScript();

		// The opened locker stays hidden until OpenWindow swaps it in.
		mLockedOpened.SetActive(false);

		// GameObject.Find returns only active objects, so each named object must be active when
		// Start runs or its reference stays null.
		mUIBoss = GameObject.Find("UI_50Boss");
		mUITable = GameObject.Find("UI_50BTable");
		mUIButton = GameObject.Find("UI_50BButton");
		mUIFlower = GameObject.Find("UI_50Flower");
		mUISpeedClose = GameObject.Find("UI_50SpeedClose");
		mUIWindow = GameObject.Find("UI_50Window");
		mUIOut = GameObject.Find("UI_50Out");
		mUIExitHandleMode = GameObject.Find("UI_50ExitHandleMode");

		mFunnelItem = GameObject.Find("funnelItem");

		// GetComponent is called directly on the Find result, so a missing object throws here.
		mHeroGAFMovieClip = GameObject.Find("hero50c_baked").GetComponent<GAFBakedMovieClip>();
		mWindowGAFMovieClip = GameObject.Find("window50_baked").GetComponent<GAFBakedMovieClip>();
		mRedGAFMovieClip = GameObject.Find("red50a_baked").GetComponent<GAFBakedMovieClip>();
		mBossGAFMovieClip = GameObject.Find("boss50c_baked").GetComponent<GAFBakedMovieClip>();
		mTableGAFMovieClip = GameObject.Find("table50a_baked").GetComponent<GAFBakedMovieClip>();
		mTutorialGAFMovieClip = GameObject.Find("sudoko_tut_50_baked").GetComponent<GAFBakedMovieClip>();

		// Only the hero and red clips report stops. Boss, window and table clips finish without
		// driving the state.
		mHeroGAFMovieClip.on_stop_play += HandleGAFMovieClipCallbackEventsDelegate;
		mRedGAFMovieClip.on_stop_play += HandleRedGAFMovieClipCallbackEventsDelegate;

		mStateBlackFlowerOnTable = false;
		mStateRedFlowerOnTable = false;
		mStateBossGameActive = false;

		StartCommon();
	}

	/// <summary>
	/// Waits a random 2 to 4 seconds, then shows the red light and plays in_1 once. When in_1
	/// stops, the red callback starts the idle loop.
	/// </summary>
	private IEnumerator RedLightRestart()
	{
		float idleDelay = Random.Range( 2.0f, 4.0f );

		yield return new WaitForSeconds(idleDelay);

		AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_magicFlowerEnterAndExit );

		mRedGAFMovieClip.gameObject.SetActive(true);

		mRedGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
		mRedGAFMovieClip.setSequence( "in_1", true );

		// Clears the handle once finished, so a later removeLight in MakeElevatorShake does not
		// try to stop a coroutine that has already ended.
		mRedlightCoroutine = null;
	}


	// ----------------------------------------------------------------------------------------
	public override void OnStartScreen()
	{
		AnalyticsUtils.Instance.SendScreenEvent( gameObject.name );
		// Start time that the out step subtracts from to report time spent on the screen.
		GameManager.Instance.screenTimeCounter = Time.time;
		HandleMarksOnUI();
		TurnOffAllMarks();

		SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN50__ENTER, 0 );
		SetState( SCREEN_STATE.ShowScreen );

		AudioManager.Instance.PlayBackgroundMusicScreen();
	}

	// ----------------------------------------------------------------------------------------
	private void SetState( SCREEN_STATE newState )
	{
		// Requesting the current state does nothing. For example, a boss tap while already in
		// PlayGame does not create a second Sudoku canvas.
		if( mState == newState )
		{
			return;
		}

		Debug.Log( "Screen state from: "+ mState + " to: "+newState );

		switch( newState )
		{
			// Resets every clip to idle, hides the red light, and starts shake level 1, which
			// schedules the red light again after its delay. It also puts the handle at the middle
			// position and hides the switch panel and speed UI.
			case SCREEN_STATE.ShowScreen:
				HideOnGoingAnimation();

				// window idle 1
				mWindowGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mWindowGAFMovieClip.setSequence( "1" );


				// hero idle start
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mHeroGAFMovieClip.setSequence( "idle" );


				mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mBossGAFMovieClip.setSequence( "idle" );

				// table idle
				mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mTableGAFMovieClip.setSequence( "idle", false );

				mRedGAFMovieClip.gameObject.SetActive( false );

				mUIBoss.SetActive( true );
				mUIButton.SetActive( true );
				mUITable.SetActive( true );
				mUIWindow.SetActive( true );

				MakeElevatorShake(1);

				// speed
				SwitchObjects.SetActive(false);

				mCurrentSpeedSwitchIndex = 1;
				SetHandlePosition( mCurrentSpeedSwitchIndex );

				SpeedUI.SetActive( false );
				break;

			// When the hero's open1 stops, the callback moves to Idle1.
			case SCREEN_STATE.TalkBoss:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mHeroGAFMovieClip.setSequence( "open1", true );

				mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mBossGAFMovieClip.setSequence( "open1", true );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_open1 );
				break;

			// Rebuilds hotspot visibility from the persistent flags after each action ends.
			case SCREEN_STATE.Idle1:
				HideOnGoingAnimation();

				// hero idle start
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mHeroGAFMovieClip.setSequence( "idle" );

				mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mBossGAFMovieClip.setSequence( "idle" );


				mUIBoss.SetActive( true );
				mUIButton.SetActive( !mStateRedFlowerOnTable );
				// haveWater is true while the funnel is in the scene or held in the inventory. In
				// that case only the table hotspot shows, otherwise only the flower hotspot. After
				// put_water the funnel is inactive and removed from the inventory, so haveWater is
				// false and the flower hotspot appears.
				bool haveWater = (mFunnelItem.activeSelf || ItemsManager.Instance.HaveItem( ItemsManager.GAME_ITEMS.S50_Funnel ) );
				mUITable.SetActive( haveWater );

				mUIFlower.SetActive( !haveWater );
				mUIWindow.SetActive( !mStateRedFlowerOnTable );
				break;

			case SCREEN_STATE.TakeWater:
				ShowONGoingAnimation();

				// Hides the scene funnel at once; the inventory item is added only when the hero
				// clip stops.
				mFunnelItem.SetActive(false);

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "take_water", true );

				mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mTableGAFMovieClip.setSequence( "take_water", true );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_take_water );
				SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN50__TAKE_WATER );
				break;

			case SCREEN_STATE.PutWatter:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "put_water", true );

				mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mTableGAFMovieClip.setSequence( "put_water" );

				// Set when the animation starts, not when it ends. Every later speed or window
				// animation then picks its with-flower variant.
				mStateBlackFlowerOnTable = true;

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_put_water );
				SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN50__PUT_WATER );
				break;

			// When take_flower stops, the callback switches the table to idle_flower.
			case SCREEN_STATE.TakeFlower:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "take_flower", true );

				mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mBossGAFMovieClip.setSequence( "take_flower", true );

				mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mTableGAFMovieClip.setSequence( "idle", true );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_take_flower );
				break;

			case SCREEN_STATE.GiveFlower:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "give_flower", true );

				mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mBossGAFMovieClip.setSequence( "give_flower", true );

				mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mTableGAFMovieClip.setSequence( "idle", false );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_give_flower );
				SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN50__GIVE_FLOWER );
				break;

			// Hides the item bar, marks and hints, then loads and instantiates the Sudoku canvas
			// from Resources. OnSodukoClose restores the bar and hint buttons.
			case SCREEN_STATE.PlayGame:

				ItemsManager.Instance.HideBar();
				TurnOffAllMarks();

				GameObject go = (GameObject)Instantiate( Resources.Load("Screen53SodukoCanvas") );
				go.GetComponent<Screen53SodukoScript>().SetOnBookClosed( OnSodukoClose );


				SetPicHintActive(false);
				ScreensManager.Instance.ShowHintButtons( false, false );

				SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN50__PLAY_GAME );

				mTutorialGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mTutorialGAFMovieClip.setSequence( "Default" );

				break;

			// Reached only from a Sudoku win. The hero's win stop leads to WaitingForOut.
			case SCREEN_STATE.FinishedBossGame:

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "win", true );

				mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mBossGAFMovieClip.setSequence( "win", true );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_win );
				break;

			// When go_button stops, the callback scales in the switch panel and enters ButtonIdle.
			case SCREEN_STATE.GoToButton:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "go_button", true );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_go_button );
				SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN50__GO_BUTTON );

				break;

			// Waiting with the switch open. Each completed speed change and each fall returns
			// here.
			case SCREEN_STATE.ButtonIdle:
				HideOnGoingAnimation();
				mUISpeedClose.SetActive( true );
				mUIExitHandleMode.SetActive( true );
				break;

			// SwitchObjects is shrunk to zero but left active. The hero's button_to_idle stop
			// returns to Idle1.
			case SCREEN_STATE.CloseSpeed:
				ShowONGoingAnimation();

				SwitchObjects.transform.DOScale( 0.0f, 0.3f ).SetEase( Ease.InBack );
				SpeedUI.SetActive(false);

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "button_to_idle", true );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_button_to_idle );
				break;

			// The speed cases are named by old and new handle position. They all return to
			// ButtonIdle when the hero clip stops, except 2 to 0, which goes on to WindowTime.
			case SCREEN_STATE.SpeedFrom1To0:
				{
					// The table variant depends on whether the black flower is on the table.
					string basicStr = !mStateBlackFlowerOnTable ? "button_2_1_no_flower" : "button_2_1";

					ShowONGoingAnimation();

					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence( "button_1_0", true );

					mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mBossGAFMovieClip.setSequence( "button_1_0", true );

					mWindowGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mWindowGAFMovieClip.setSequence( "button_1_0", true );

					AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_button_1_0 );

					mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mTableGAFMovieClip.setSequence( basicStr, true );

					// Level 0 stops the elevator loop sound and removes the red light.
					MakeElevatorShake(0);
				}
				break;

			case SCREEN_STATE.SpeedFrom1To2:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "button_1_2", true );

				mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mBossGAFMovieClip.setSequence( "button_1_2", true );

				// Position 2 loops window sequence "2" and uses the stronger shake, which also
				// removes the red light.
				mWindowGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mWindowGAFMovieClip.setSequence( "2" );

				MakeElevatorShake(2);
				break;

			case SCREEN_STATE.SpeedFrom0To1:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "button_0_1", true );

				mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mBossGAFMovieClip.setSequence( "button_0_1", true );

				mWindowGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mWindowGAFMovieClip.setSequence( "1" );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_button_0_1 );

				MakeElevatorShake(1);
				break;

			case SCREEN_STATE.SpeedFrom0To2:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "button_0_2", true );

				mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mBossGAFMovieClip.setSequence( "button_0_2", true );

				mWindowGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mWindowGAFMovieClip.setSequence( "2" );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_button_0_2 );

				MakeElevatorShake(2);
				break;

			case SCREEN_STATE.SpeedFrom2To1:
				{
					string basicStr = !mStateBlackFlowerOnTable ? "button_2_1_no_flower" : "button_2_1";

					ShowONGoingAnimation();

					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence( "button_2_1", true );

					mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mBossGAFMovieClip.setSequence( "button_2_1", true );

					mWindowGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
					mWindowGAFMovieClip.setSequence( "1" );

					mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mTableGAFMovieClip.setSequence( basicStr, true );

					AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_button_2_1 );
					MakeElevatorShake(1);
				}
				break;

			// The only transition that leads on to WindowTime and then Falling.
			case SCREEN_STATE.SpeedFrom2To0:
				{
					string basicStr = !mStateBlackFlowerOnTable ? "button_2_0_no_flower" : "button_2_0";
					ShowONGoingAnimation();

					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence( "button_2_0", true );

					mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mBossGAFMovieClip.setSequence( "button_2_0", true );

					mWindowGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mWindowGAFMovieClip.setSequence( "button_2_0", true );

					mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mTableGAFMovieClip.setSequence( basicStr, true );

					AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_button_2_0 );

					MakeElevatorShake(0);
					SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN50__BUTTON_2_0 );
				}
				break;

			// The window hotspot becomes tappable only if the black flower is on the table. A tap
			// while this state lasts opens the window; otherwise window_time plays through to
			// Falling.
			case SCREEN_STATE.WindowTime:
				{
					string basicStr = !mStateBlackFlowerOnTable ? "window_time_no_flower" : "window_time";

					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence( "window_time", true );

					mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mBossGAFMovieClip.setSequence( "window_time", true );

					mWindowGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mWindowGAFMovieClip.setSequence( "window_time", true );

					mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mTableGAFMovieClip.setSequence( basicStr, true );

					AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_window_time );

					if ( mStateBlackFlowerOnTable )
					{
						mUIWindow.SetActive( true );
					}
				}
				break;

			// When falling stops, the state returns to ButtonIdle with the handle index still 0.
			case SCREEN_STATE.Falling:
				{
					string basicStr = !mStateBlackFlowerOnTable ? "falling_no_flower" : "falling";

					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence( "falling", true );

					mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mBossGAFMovieClip.setSequence( "falling", true );

					AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_falling );

					mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mTableGAFMovieClip.setSequence( basicStr, true );
				}
				break;

			// All four clips play the same variant name. Only the with-flower variant sets the red
			// flower flag when it stops.
			case SCREEN_STATE.OpenWindow:
				{
					string basicStr = !mStateBlackFlowerOnTable ? "open_window_no_flower" : "open_window";

					if ( mStateBlackFlowerOnTable )
					{
						mLockedClosed.SetActive( false );
						mLockedOpened.SetActive( true );
					}

					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence( basicStr, true );

					mBossGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mBossGAFMovieClip.setSequence( basicStr, true );

					mWindowGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mWindowGAFMovieClip.setSequence( basicStr, true );

					mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mTableGAFMovieClip.setSequence( basicStr, true );

					SendGameFlowEventWithCheck( AnalyticsUtils.FLOW__SCREEN50__OPEN_WINDOW );

					AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_open_window );

					SpeedUI.SetActive(false);
				}
				break;

			// Shows the exit hotspot; tapping it starts Out.
			case SCREEN_STATE.WaitingForOut:
				HideOnGoingAnimation();
				mUIOut.SetActive(true);
				break;

			// When out stops, screen timing and the finished event are sent.
			case SCREEN_STATE.Out:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "out", true );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_elevator_end_out );

				break;

			// A window tap outside WindowTime. When go_locker stops, the state returns to Idle1.
			case SCREEN_STATE.TryOpenLocker:

				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence( "go_locker", true );

				AudioManager.Instance.PlaySound( AudioManager.Sound_s50_hero_elevator_end_go_locker );

				break;
		}

		// mState is written after the switch, so inside the cases it still holds the previous
		// state. The hint checks that follow see the new state.
		mState = newState;

		CheckPicHintActivation();
		CheckBHintActivation();
	}

	/// <summary>
	/// Restores what PlayGame hid. A loss returns to Idle1 with mStateBossGameActive still true, so
	/// the next boss, table or flower tap reopens the game.
	/// </summary>
	private void OnSodukoClose( bool didWin )
	{
		ScreensManager.Instance.ShowHintButtons( true, true );
		ItemsManager.Instance.ShowBar();

		if ( didWin )
		{
			SetState( SCREEN_STATE.FinishedBossGame );
		}
		else
		{
			SetState( SCREEN_STATE.Idle1 );
		}
	}

	/// <summary>
	/// Red light cycle. in_1 or idlle_3 leads into idle_1, looped 1 or 2 times, because
	/// Random.Range with ints excludes its maximum. When the counter reaches zero, a roll of 0, 1
	/// or 2 chooses idlle_3 on 1 or 2, which returns to idle_1 with a new count. A roll of 0 plays
	/// out_1 and schedules RedLightRestart.
	/// </summary>
	private void HandleRedGAFMovieClipCallbackEventsDelegate(GAFInternal.Core.IGAFMovieClip movieClip)
	{
		string sequenceName = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex()); 

		switch ( sequenceName )
		{
			case "in_1":
			case "idlle_3":
			{
				mRedGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mRedGAFMovieClip.setSequence( "idle_1", true );

				mRedLightLoopsCounter = Random.Range( 1, 3);
			} break;

			case "idle_1":
			{
				// Decremented on each idle_1 stop event the clip reports. Starting from 2, the
				// second event reaches zero.
				mRedLightLoopsCounter--;

				if ( mRedLightLoopsCounter == 0 )
				{
					int randValue = Random.Range( 0, 3 );

					if ( randValue >= 1 )
					{
						mRedGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
						mRedGAFMovieClip.setSequence( "idlle_3", true );
					}
					else
					{
						mRedGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
						mRedGAFMovieClip.setSequence( "out_1", true );

						mRedlightCoroutine = StartCoroutine( RedLightRestart() );
					}
				}
			} break;

		}
	}

	/// <summary>
	/// Maps each finished hero sequence to the next step. Sequence names not listed here, such as
	/// the looping idle, are ignored.
	/// </summary>
	private void HandleGAFMovieClipCallbackEventsDelegate(GAFInternal.Core.IGAFMovieClip movieClip)
	{
		string sequenceName = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());

		if ( sequenceName == "open1")
		{
			SetState( SCREEN_STATE.Idle1 );

		} else if ( sequenceName == "take_water")
		{
			// The funnel enters the inventory only once the take animation completes.
			ItemsManager.Instance.AddItem( ItemsManager.GAME_ITEMS.S50_Funnel );
			SetState( SCREEN_STATE.Idle1 );

		} else if ( sequenceName == "put_water")
		{
			ItemsManager.Instance.RemoveItem( ItemsManager.GAME_ITEMS.S50_Funnel );
			SetState( SCREEN_STATE.Idle1 );

		} else if ( sequenceName == "take_flower")
		{
			mTableGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
			mTableGAFMovieClip.setSequence( "idle_flower", true );

			SetState( SCREEN_STATE.Idle1 );

		} else if ( sequenceName == "go_button")
		{
			// Starts from zero scale and grows with an overshoot ease over 0.3 seconds.
			SwitchObjects.transform.localScale = Vector2.zero;
			SwitchObjects.SetActive(true);
			SwitchObjects.transform.DOScale( 1.0f, 0.3f ).SetEase( Ease.OutBack );

			// Clears any leftover drag, so the first press must again land on the current
			// position.
			mSpeedHandleDragged = false;

			SpeedUI.SetActive( true );

			SetState( SCREEN_STATE.ButtonIdle );

		} else if ( sequenceName == "button_to_idle")
		{
			SetState( SCREEN_STATE.Idle1 );
		} else if ( sequenceName == "button_1_0" ||
			sequenceName == "button_1_2" ||
			sequenceName == "button_0_1" ||
			sequenceName == "button_0_2" ||
			sequenceName == "button_2_1")
		{
			SetState( SCREEN_STATE.ButtonIdle );
		} else if ( sequenceName == "button_2_0" )
		{
			SetState( SCREEN_STATE.WindowTime );
		} else if ( sequenceName == "window_time" )
		{
			SetState( SCREEN_STATE.Falling );
		} else if ( sequenceName == "falling" )
		{
			SetState( SCREEN_STATE.ButtonIdle );

		} else if ( sequenceName == "open_window")
		{
			SwitchObjects.transform.DOScale( 0.0f, 0.3f ).SetEase( Ease.InBack );

			// Only the with-flower variant gets here. The red flower flag hides the button and
			// window hotspots and changes the flower action.
			mStateRedFlowerOnTable = true;

			SetState( SCREEN_STATE.Idle1 );

		} else if ( sequenceName == "open_window_no_flower")
		{
			SwitchObjects.transform.DOScale( 0.0f, 0.3f ).SetEase( Ease.InBack );

			SetState( SCREEN_STATE.Idle1 );
		} else if ( sequenceName == "give_flower")
		{
			// Set before PlayGame, so every later boss, table or flower tap reopens the game.
			mStateBossGameActive = true;
			SetState( SCREEN_STATE.PlayGame );
		}
		else if ( sequenceName == "win")
		{
			SetState( SCREEN_STATE.WaitingForOut );
		}
		else if ( sequenceName == "out")
		{
			// Seconds since OnStartScreen. The cast to long truncates, so 83.7 seconds is sent as
			// 83.
			float screenTime = ( ( Time.time - GameManager.Instance.screenTimeCounter ) );
			AnalyticsUtils.Instance.SendScreenTiming( gameObject.name, (long) screenTime );

			SendScreenFinishedEvent( true );
		}

		else if ( sequenceName == "go_locker")
		{
			SetState( SCREEN_STATE.Idle1 );
		}
	}


	// 0 - idle
	// 1 .. 2 - faster speeds
	private void MakeElevatorShake( int level )
	{
		bool removeLight = false;

		if ( mElevatorShake != null )
		{
			mElevatorShake.Kill();
			mElevatorShake = null;
		}
		

		if ( level == 0 )
		{
			removeLight = true;
			AudioManager.Instance.StopSound2();
		} 
		else if ( level == 1 )
		{
			// SetLoops(-1) repeats the two-second shake with no end, until the tween is killed.
			mElevatorShake = ScreenObjects.transform.DOShakePosition( 2.0f, 0.02f, 8, 90.0f ).SetLoops(-1);
			mRedlightCoroutine = StartCoroutine(RedLightRestart());

			AudioManager.Instance.PlaySound2( AudioManager.Sound_s50_elevator_end_Elevator_Speed1_Loop, true, 0.0f, 1.0f, 1.0f );
		}
		else if ( level == 2 )
		{
			mElevatorShake = ScreenObjects.transform.DOShakePosition( 2.0f, 0.04f, 10, 90.0f ).SetLoops(-1);
			removeLight = true;

			AudioManager.Instance.PlaySound2( AudioManager.Sound_s50_elevator_end_Elevator_Speed1_Loop, true, 0.0f, 1.0f, 2.0f );
		}

		// Stops a pending restart before hiding the clip, so the light cannot reappear after its
		// delay.
		if ( removeLight )
		{
			if ( mRedlightCoroutine != null )
			{
				StopCoroutine( mRedlightCoroutine );
				mRedlightCoroutine = null;
			}
			mRedGAFMovieClip.gameObject.SetActive( false );
		}
	}

	public override void OnPrepareToCloseScreen()
	{
		base.OnPrepareToCloseScreen();
	}

	/// <summary>
	/// A drag starts only if the press lands on the handle's current position. With the current
	/// index at 1, a press on position 2 is ignored.
	/// </summary>
	public void OnUISpeedButtonDown( int index )
	{
		if ( mCurrentSpeedSwitchIndex == index )
		{
			mNewSpeedSwitchIndex = mCurrentSpeedSwitchIndex;
			mSpeedHandleDragged = true;
		}
	}

	/// <summary>
	/// During a drag, the handle jumps to each hovered position before release, so it already shows
	/// the chosen position.
	/// </summary>
	public void OnUISpeedButtonEnter( int index )
	{
		if ( mSpeedHandleDragged )
		{
			mNewSpeedSwitchIndex = index;

			SetHandlePosition( index );
		}
	}


	/// <summary>
	/// On release, the old and new positions select one of six transition states. For example,
	/// current 2, hovering 1 and then 0, then releasing gives new 0 and SpeedFrom2To0. Equal
	/// positions change nothing.
	/// </summary>
	public void OnUISpeedButtonUp( int index )
	{
		if ( mSpeedHandleDragged )
		{
			mSpeedHandleDragged = false;

			if ( mNewSpeedSwitchIndex == mCurrentSpeedSwitchIndex )
			{
				// do nothing
			}
			else if ( mCurrentSpeedSwitchIndex == 1 && mNewSpeedSwitchIndex == 0 )
			{
				// number 1 to 0
				SetState( SCREEN_STATE.SpeedFrom1To0 );

			} else if ( mCurrentSpeedSwitchIndex == 1 && mNewSpeedSwitchIndex == 2 )
			{
				// number 1 to 2
				SetState( SCREEN_STATE.SpeedFrom1To2 );

			}
			else if ( mCurrentSpeedSwitchIndex == 0 && mNewSpeedSwitchIndex == 1 )
			{
				// number 0 to 1
				SetState( SCREEN_STATE.SpeedFrom0To1 );
			} else if ( mCurrentSpeedSwitchIndex == 0 && mNewSpeedSwitchIndex == 2 )
			{
				// number 0 to 2
				SetState( SCREEN_STATE.SpeedFrom0To2 );
			} else if ( mCurrentSpeedSwitchIndex == 2 && mNewSpeedSwitchIndex == 1 )
			{
				// number 2 to 1
				SetState( SCREEN_STATE.SpeedFrom2To1 );

			} else if ( mCurrentSpeedSwitchIndex == 2 && mNewSpeedSwitchIndex == 0 )
			{
				// number 2 to 0
				SetState( SCREEN_STATE.SpeedFrom2To0 );

			}

			// Committed even when equal, which leaves the value unchanged.
			mCurrentSpeedSwitchIndex = mNewSpeedSwitchIndex;
		}
	}

	/// <summary>
	/// positionIndex must be 0, 1 or 2 to index both arrays.
	/// </summary>
	private void SetHandlePosition( int positionIndex )
	{
		HandleObject.localPosition = mHandlePositions[ positionIndex ];
		HandleObject.localEulerAngles = new Vector3(0.0f, 0.0f, mHandleZRotation[ positionIndex ] );
	}

	// ----------------------------------------------------------------------------------------
	public override void OnUIPress( GameObject UIObject )
	{
		if ( UIObject.Equals(mUIBoss) )
		{
			if ( mStateBossGameActive )
			{
				SetState( SCREEN_STATE.PlayGame );
			}
			else
			{
				SetState( SCREEN_STATE.TalkBoss );
			}

		} else if ( UIObject.Equals(mUITable) )
		{
			if ( mStateBossGameActive )
			{
				SetState( SCREEN_STATE.PlayGame );
			}
			else
			{
				if ( mFunnelItem.activeSelf )
				{
					SetState( SCREEN_STATE.TakeWater );
				}
				else
				{
					SetState( SCREEN_STATE.PutWatter );
				}
			}

		} else if ( UIObject.Equals(mUIFlower) )
		{
			if ( !mStateRedFlowerOnTable )
			{
				SetState( SCREEN_STATE.TakeFlower );
			}
			else if ( mStateBossGameActive )
			{
				SetState( SCREEN_STATE.PlayGame );
			}
			else
			{
				SetState( SCREEN_STATE.GiveFlower );
			}

		} else if ( UIObject.Equals(mUIButton) )
		{
			SetState( SCREEN_STATE.GoToButton );

		} else if ( UIObject.Equals(mUISpeedClose) || UIObject.Equals(mUIExitHandleMode) )
		{
			SetState( SCREEN_STATE.CloseSpeed );

		} else if ( UIObject.Equals(mUIWindow) )
		{
			// The window opens only during WindowTime. In Idle1 or ShowScreen the hero tries the
			// locker, and in other states the tap is ignored.
			if ( mState == SCREEN_STATE.WindowTime )
			{
				SetState( SCREEN_STATE.OpenWindow );
			}
			else if ( mState == SCREEN_STATE.Idle1 || mState == SCREEN_STATE.ShowScreen )
			{
				SetState( SCREEN_STATE.TryOpenLocker );
			}

		} else if ( UIObject.Equals(mUIOut) )
		{
			SetState(SCREEN_STATE.Out);
		}
	}


	/// <summary>
	/// Returns the bird-in-cage picture hint until the red flower flag is set, then 0.
	/// </summary>
	public override int GetPicHintIndex( bool activated )
	{
		int picIndex = 0;

		if ( !mStateRedFlowerOnTable )
		{
			picIndex = HintsManager.SCREEN50_BIRD_IN_CAGE;
		}

		return picIndex;
	}
}
