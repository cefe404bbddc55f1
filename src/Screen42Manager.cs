/*
 * Runs a river-crossing puzzle in which three heroes and three bosses, each drawn by its own GAF
 * baked movie clip, must be ferried from the right bank to the left in a two-seat boat. A tap in
 * OnUIPress only starts a one-shot boarding or landing animation. The state change happens later,
 * when that clip's on_stop_play handler matches the finished sequence name and updates the
 * character state, the seat count and the icon visibility. Pressing the move button plays a
 * crossing. On arrival a coroutine taps each occupied seat to unload it, and when the last landing
 * ends the bank counts decide a win (all six on the left) or a loss (bosses outnumbering a
 * non-zero number of heroes on one bank). Sequence names are therefore the contract between tap
 * code and stop handlers, and ChairsInBoatAccupied, the boat side flag and the pending-unload
 * counter are the state every step reads. A win records the result and leaves for screen 46; a
 * loss shows a summary panel and then restarts the puzzle.
 */
using Firebase;
using Firebase.Analytics;
using GAF.Core;
using GAFInternal.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Screen42Manager : ScreenBaseScript {

	/// <summary>
	/// Where one character is. The two boat values name the seat, not the bank, so a seated
	/// character counts toward neither bank in the win and lose checks.
	/// </summary>
	private enum CharacterStateEnum {
		RightSide,
		LeftSide,
		BoatChairLeft,
		BoatChairRight,
	};

	/// <summary>
	/// One state per character, set only in the stop handlers and in PrepareGAF, never directly
	/// from a tap.
	/// </summary>
	private Screen42Manager.CharacterStateEnum mHero1CharacterState =
		Screen42Manager.CharacterStateEnum.RightSide;
	private Screen42Manager.CharacterStateEnum mHero2CharacterState =
		Screen42Manager.CharacterStateEnum.RightSide;
	private Screen42Manager.CharacterStateEnum mHero3CharacterState =
		Screen42Manager.CharacterStateEnum.RightSide;
	private Screen42Manager.CharacterStateEnum mBoss1CharacterState =
		Screen42Manager.CharacterStateEnum.RightSide;
	private Screen42Manager.CharacterStateEnum mBoss2CharacterState =
		Screen42Manager.CharacterStateEnum.RightSide;
	private Screen42Manager.CharacterStateEnum mBoss3CharacterState =
		Screen42Manager.CharacterStateEnum.RightSide;

	/// <summary>
	/// Used both as the stagger between characters in the intro and win sequences and as the dip
	/// time in ShakeCharacter.
	/// </summary>
	private const float START_CHARACTER_SHOW_DELAY = 0.1f;

	// Gameplay GAF Movies
	private GAFBakedMovieClip mHero1GAFMovieClip;
	/// <summary>
	/// Each character clip is reused for every animation of that character (intro, idle, boarding,
	/// seated shake, landing, lose and win), with the sequence name telling the stop handler which
	/// step just finished.
	/// </summary>
	private GAFBakedMovieClip mHero2GAFMovieClip;
	private GAFBakedMovieClip mHero3GAFMovieClip;
	private GAFBakedMovieClip mBoss1GAFMovieClip;
	private GAFBakedMovieClip mBoss2GAFMovieClip;
	private GAFBakedMovieClip mBoss3GAFMovieClip;
	/// <summary>
	/// The boat clip plays the crossing sequences itself; its stop handler is what ends a crossing.
	/// </summary>
	private GAFBakedMovieClip mBoatGAFMovieClip;
	private GAFBakedMovieClip mArrowGAFMovieClip;
	/// <summary>
	/// Plays a one-shot "right" or "left" sequence after a loss; when it stops, its handler builds
	/// the loss summary for that side.
	/// </summary>
	private GAFBakedMovieClip mWorkGAFMovieClip;

	// Right side UI Icons
	private GameObject mUIRightHero1Image;
	/// <summary>
	/// Bank icons are tap targets that OnUIPress compares by reference to decide which character
	/// boards; CheckGameLogicAfterCharacterChange toggles them so only characters who may board can
	/// be tapped.
	/// </summary>
	private GameObject mUIRightHero2Image;
	private GameObject mUIRightHero3Image;
	private GameObject mUIRightBoss1Image;
	private GameObject mUIRightBoss2Image;
	private GameObject mUIRightBoss3Image;

	// Left side UI Icons
	private GameObject mUILeftHero1Image;
	private GameObject mUILeftHero2Image;
	private GameObject mUILeftHero3Image;
	private GameObject mUILeftBoss1Image;
	private GameObject mUILeftBoss2Image;
	private GameObject mUILeftBoss3Image;

	// Boat UI Images
	private GameObject mUIBoatLeftSeatLeftImage;
	/// <summary>
	/// Seat icons are named by the bank where the boat is docked, then by the seat:
	/// "BoatLeftSeatLeft" is the left seat while the boat is at the left bank.
	/// </summary>
	private GameObject mUIBoatLeftSeatRightImage;
	private GameObject mUIBoatRightSeatLeftImage;
	private GameObject mUIBoatRightSeatRightImage;
	/// <summary>
	/// Shown and hidden only by scale tweens in the ChairsInBoatAccupied setter, with the x sign
	/// mirroring it to the boat's bank.
	/// </summary>
	private GameObject mUIBoatMoveButton;

	// GUI
	private GameObject mGameLosePanel;

	// Transition
	private SpriteRenderer mCircleMaskSpriteRenderer;

	// Game
	private int mLoseNumberOfHero;
	/// <summary>
	/// Copied from the bank counts at the moment of a loss, and read later by ShowLoseGUI to decide
	/// how many hero and boss icons to build.
	/// </summary>
	private int mLoseNumberOfBoss;

	/// <summary>
	/// The clips sitting in each seat, recorded by ShakeBoat so both seated characters can be
	/// shaken together when the second one boards.
	/// </summary>
	private GAFBakedMovieClip mGAFCharacterOnBoatLeftSeat;
	private GAFBakedMovieClip mGAFCharacterOnBoatRightSeat;
	/// <summary>
	/// Seats taken, changed before the matching animation ends: a landing tap subtracts 1 at once,
	/// while a boarding adds 1 only when its animation finishes. The move button subtracts 2 for
	/// the crossing and the arrival adds 2 back.
	/// </summary>
	private int mChairsInBoatAccupied;
	/// <summary>
	/// True while the boat is docked at the right bank; this picks "boat1" over "boat2" sequence
	/// names and the right-bank icons over the left-bank ones.
	/// </summary>
	private bool mStateBoatPositionIsRight;
	private bool mStateBoatIsMoving;
	/// <summary>
	/// Landings still expected after a crossing. CheckGameLogicAfterCharacterChange decrements it
	/// on each finished character change and runs the end-of-game check only when it reaches zero.
	/// </summary>
	private int mNumberOfCharactersWaitingToExitBoarAfterBoatMoved;
	/// <summary>
	/// Set while the loss animation runs, so the restart button cannot start a new game on top of
	/// it; OnLoseAnimationFinished clears it.
	/// </summary>
	private bool mDuringLoseSequence;

	/// <summary>
	/// Time.time at StartGame, so the reported duration includes the 2.5-second intro.
	/// </summary>
	private float mGameStartTime;

	/// <summary>
	/// Setting the count also animates the move button. For one crossing passenger: 1 becomes -1
	/// when the move button subtracts 2, which hides the button, then 1 again on arrival, which
	/// shows it mirrored to the new bank.
	/// </summary>
	public int ChairsInBoatAccupied {
		get { return mChairsInBoatAccupied; }
		set {
			mChairsInBoatAccupied = value;
			// Uses the side flag as it is at assignment time; the move handler subtracts before
			// flipping the flag and the arrival adds after, so the button always faces the current
			// bank.
			if (mChairsInBoatAccupied >= 1)
				mUIBoatMoveButton.transform
					.DOScale(new Vector3(mStateBoatPositionIsRight ? 1 : -1, 1f, 1f), 0.2f)
					.SetEase(Ease.InElastic);
			else if (mChairsInBoatAccupied <= 0)
				mUIBoatMoveButton.transform
					.DOScale(0, 0.2f)
					.SetEase(Ease.OutElastic);
		}
	}


	void Start()
    {
	    // Every scene object is looked up by name once, here; a renamed object makes GetComponent
	    // fail on a null result.
	    mHero1GAFMovieClip = GameObject.Find("river_game_hero1_baked")
		    .GetComponent<GAF.Core.GAFBakedMovieClip>();
	    mHero2GAFMovieClip = GameObject.Find("river_game_hero2_baked")
		    .GetComponent<GAF.Core.GAFBakedMovieClip>();
	    mHero3GAFMovieClip = GameObject.Find("river_game_hero3_baked")
		    .GetComponent<GAF.Core.GAFBakedMovieClip>();
	    mBoss1GAFMovieClip = GameObject.Find("river_game_boss1_baked")
		    .GetComponent<GAF.Core.GAFBakedMovieClip>();
	    mBoss2GAFMovieClip = GameObject.Find("river_game_boss2_baked")
		    .GetComponent<GAF.Core.GAFBakedMovieClip>();
	    mBoss3GAFMovieClip = GameObject.Find("river_game_boss3_baked")
		    .GetComponent<GAF.Core.GAFBakedMovieClip>();
	    mBoatGAFMovieClip = GameObject.Find("river_game_boata_baked")
		    .GetComponent<GAF.Core.GAFBakedMovieClip>();
	    mArrowGAFMovieClip = GameObject.Find("river_game_arrow_baked")
		    .GetComponent<GAF.Core.GAFBakedMovieClip>();
	    mWorkGAFMovieClip = GameObject.Find("river_game_work_baked")
		    .GetComponent<GAF.Core.GAFBakedMovieClip>();

	    // Get UI images to show/hide
	    mUIRightHero1Image = GameObject.Find("UI_42RightHero1Image");
	    mUIRightHero2Image = GameObject.Find("UI_42RightHero2Image");
	    mUIRightHero3Image = GameObject.Find("UI_42RightHero3Image");
	    mUIRightBoss1Image = GameObject.Find("UI_42RightBoss1Image");
	    mUIRightBoss2Image = GameObject.Find("UI_42RightBoss2Image");
	    mUIRightBoss3Image = GameObject.Find("UI_42RightBoss3Image");
	    mUILeftHero1Image = GameObject.Find("UI_42LeftHero1Image");
	    mUILeftHero2Image = GameObject.Find("UI_42LeftHero2Image");
	    mUILeftHero3Image = GameObject.Find("UI_42LeftHero3Image");
	    mUILeftBoss1Image = GameObject.Find("UI_42LeftBoss1Image");
	    mUILeftBoss2Image = GameObject.Find("UI_42LeftBoss2Image");
	    mUILeftBoss3Image = GameObject.Find("UI_42LeftBoss3Image");
	    mUIBoatLeftSeatLeftImage = GameObject.Find("UI_42BoatLeftSeat1Image");
	    mUIBoatLeftSeatRightImage = GameObject.Find("UI_42BoatLeftSeat2Image");
	    mUIBoatRightSeatLeftImage = GameObject.Find("UI_42BoatRightSeat1Image");
	    mUIBoatRightSeatRightImage = GameObject.Find("UI_42BoatRightSeat2Image");
	    mCircleMaskSpriteRenderer = GameObject.Find("circle_mask")
		    .GetComponent<SpriteRenderer>();
	    mGameLosePanel = GameObject.Find("GameLosePanel");
	    mUIBoatMoveButton = GameObject.Find("DT_42BoatMoveButton");

	    // Register GAF finish event handlers
	    mBoatGAFMovieClip.on_stop_play += movieClip => {
			// Decides what the boat does next from the name of the sequence that just ended, so
			// any new boat sequence needs its own branch here.
			string sequence =
				movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());

			// The intro "open" sequence hands over to a looping idle.
			if (sequence == "open") {
				mBoatGAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Loop;
				mBoatGAFMovieClip.setSequence("idle", true);
			} else if (sequence == "boat_left1" || sequence == "boat_left2" ||
			           sequence == "boat_left3" || sequence == "boat_left4" ||
			           sequence == "boat_left5" || sequence == "boat_left6" ||
			           sequence == "boat_left7" || sequence == "boat_left8") {
				// "boat_left" sequences start from the right bank, so their end means the boat is
				// now at the left bank. The side flag was already flipped when the crossing
				// started.
				HandleCharactersOnBoatWhenReachOtherSide(true);
			} else if (sequence == "boat_right1" || sequence == "boat_right2" ||
			           sequence == "boat_right3" || sequence == "boat_right4" ||
			           sequence == "boat_right5" || sequence == "boat_right6" ||
			           sequence == "boat_right7" || sequence == "boat_right8") {
				HandleCharactersOnBoatWhenReachOtherSide(false);
			} else if (sequence == "boat1_shake") {
				mBoatGAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Loop;
				mBoatGAFMovieClip.setSequence("boat1_idle", true);
			} else if (sequence == "boat2_shake") {
				mBoatGAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Loop;
				mBoatGAFMovieClip.setSequence("boat2_idle", true);
			}
		};
		// A finished "right" sequence reports a right-bank loss; any other name, in practice
		// "left", builds the left-bank loss summary.
		mWorkGAFMovieClip.on_stop_play += movieClip =>
			ShowLoseGUI(movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex()) == "right");
	    // One handler serves all three hero clips. Intro and landing names are unique per clip, so
	    // branches address clips by field; shake names are shared, so those branches use the clip
	    // passed in.
	    mHero1GAFMovieClip.on_stop_play += OnHeroGAFMovieStopPlay;
	    mHero2GAFMovieClip.on_stop_play += OnHeroGAFMovieStopPlay;
	    mHero3GAFMovieClip.on_stop_play += OnHeroGAFMovieStopPlay;
	    mBoss1GAFMovieClip.on_stop_play += OnBossGAFMovieStopPlay;
	    mBoss2GAFMovieClip.on_stop_play += OnBossGAFMovieStopPlay;
	    mBoss3GAFMovieClip.on_stop_play += OnBossGAFMovieStopPlay;

		// Set before InitBaseScript and StartCommon are called.
		mScreenIndex = 43;

		InitBaseScript();
		StartCommon();
	}

	// Change show/hide object
	private void HandleCharactersOnBoatWhenReachOtherSide(bool reachedLeftSide) {
		// Clearing the flag lets the move button work again once the unloading below has finished
		// and the on-going lock is released.
		mStateBoatIsMoving = false;

		// Play boat idle
		string boat = reachedLeftSide ? "boat2" : "boat1";
		mBoatGAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Loop;
		mBoatGAFMovieClip.setSequence($"{boat}_idle", true);

		// Play characters on boat idle
		// Hero 1
		if (mHero1CharacterState == CharacterStateEnum.BoatChairLeft ||
		    mHero1CharacterState == CharacterStateEnum.BoatChairRight) {
			// Seated clips were hidden when the crossing began; they are shown again with a
			// looping seat idle whose name comes from the bank and the seat. A hero in the right
			// seat arriving left plays "boat2_chair2_idle".
			mHero1GAFMovieClip.GetComponent<Renderer>().enabled = true;
			mHero1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero1GAFMovieClip.setSequence(
				$"{boat}_chair"
				+ (mHero1CharacterState == CharacterStateEnum.BoatChairLeft
					? "1"
					: "2")
				+ "_idle", true);
		}
		// Hero 2
		if (mHero2CharacterState == CharacterStateEnum.BoatChairLeft ||
		    mHero2CharacterState == CharacterStateEnum.BoatChairRight) {
			mHero2GAFMovieClip.GetComponent<Renderer>().enabled = true;
			mHero2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero2GAFMovieClip.setSequence(
				$"{boat}_chair"
				+ (mHero2CharacterState == CharacterStateEnum.BoatChairLeft
					? "1"
					: "2")
				+ "_idle", true);
		}
		// Hero 3
		if (mHero3CharacterState == CharacterStateEnum.BoatChairLeft ||
		    mHero3CharacterState == CharacterStateEnum.BoatChairRight) {
			mHero3GAFMovieClip.GetComponent<Renderer>().enabled = true;
			mHero3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero3GAFMovieClip.setSequence(
				$"{boat}_chair"
				+ (mHero3CharacterState == CharacterStateEnum.BoatChairLeft
					? "1"
					: "2")
				+ "_idle", true);
		}
		// Boss 1
		if (mBoss1CharacterState == CharacterStateEnum.BoatChairLeft ||
		    mBoss1CharacterState == CharacterStateEnum.BoatChairRight) {
			mBoss1GAFMovieClip.GetComponent<Renderer>().enabled = true;
			mBoss1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss1GAFMovieClip.setSequence(
				$"{boat}_chair"
				+ (mBoss1CharacterState == CharacterStateEnum.BoatChairLeft
					? "1"
					: "2")
				+ "_idle", true);
		}
		// Boss 2
		if (mBoss2CharacterState == CharacterStateEnum.BoatChairLeft ||
		    mBoss2CharacterState == CharacterStateEnum.BoatChairRight) {
			mBoss2GAFMovieClip.GetComponent<Renderer>().enabled = true;
			mBoss2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss2GAFMovieClip.setSequence(
				$"{boat}_chair"
				+ (mBoss2CharacterState == CharacterStateEnum.BoatChairLeft
					? "1"
					: "2")
				+ "_idle", true);
		}
		// Boss 3
		if (mBoss3CharacterState == CharacterStateEnum.BoatChairLeft ||
		    mBoss3CharacterState == CharacterStateEnum.BoatChairRight) {
			mBoss3GAFMovieClip.GetComponent<Renderer>().enabled = true;
			mBoss3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss3GAFMovieClip.setSequence(
				$"{boat}_chair"
				+ (mBoss3CharacterState == CharacterStateEnum.BoatChairLeft
					? "1"
					: "2")
				+ "_idle", true);
		}

		// Restores the 2 subtracted when the move button was pressed, so the count again equals
		// the passengers, and the setter shows the move button.
		ChairsInBoatAccupied += 2;

		// Prepare to take out character after few seconds
		// when boat idle animation has been played
		StartCoroutine(TakeOutCharactersOfBoat());
	}


	/// <summary>
	/// Unloads the boat on arrival by simulating seat-icon taps on the bank now docked, so landings
	/// go through the same OnUIPress path as player taps.
	/// </summary>
	private IEnumerator TakeOutCharactersOfBoat() {
		// Get number of character on boat right now
		mNumberOfCharactersWaitingToExitBoarAfterBoatMoved =
			ChairsInBoatAccupied;

		// Take out first character
		if (mNumberOfCharactersWaitingToExitBoarAfterBoatMoved == 1) {
			if (IsBoatLeftSeatOccupied()) {
				// The side flag has already been flipped, so false selects the left-bank seat
				// icons.
				OnUIPress(!mStateBoatPositionIsRight
					? mUIBoatLeftSeatLeftImage
					: mUIBoatRightSeatLeftImage);
			} else {
				OnUIPress(!mStateBoatPositionIsRight
					? mUIBoatLeftSeatRightImage
					: mUIBoatRightSeatRightImage);
			}
		} else if (mNumberOfCharactersWaitingToExitBoarAfterBoatMoved == 2) {
			// The first tap runs synchronously inside StartCoroutine, before
			// HandleCharactersOnBoatWhenReachOtherSide returns; the second is delayed 0.2 seconds
			// so the two landings do not start together.
			OnUIPress(!mStateBoatPositionIsRight
				? mUIBoatLeftSeatLeftImage
				: mUIBoatRightSeatLeftImage);
			yield return new WaitForSeconds(0.2f);
			OnUIPress(!mStateBoatPositionIsRight
				? mUIBoatLeftSeatRightImage
				: mUIBoatRightSeatRightImage);
		}
	}

	/// <summary>
	/// Boarding names number bank positions rather than clips: 1 to 3 are right-bank spots and 4 to
	/// 6 left-bank spots, with mHero3 at 1 and 4, mHero2 at 2 and 5, and mHero1 at 3 and 6. For
	/// example "hero1ToBoat1_*" sets mHero3's state.
	/// </summary>
	private void OnHeroGAFMovieStopPlay(IGAFMovieClip movieClip) {
		string sequence =
			movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());

		// Intro sequences end by switching to the looping idle of each hero's right-bank spot.
		if (sequence == "open1") {
			mHero1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero1GAFMovieClip.setSequence("idle1", true);
		} else if (sequence == "open2") {
			mHero2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero2GAFMovieClip.setSequence("idle2", true);
		} else if (sequence == "open3") {
			mHero3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero3GAFMovieClip.setSequence("idle3", true);
		} else if (sequence == "boat1_chair1_shake") {
			(movieClip as GAFBakedMovieClip).settings.wrapMode 
				= GAFWrapMode.Loop;
			movieClip.setSequence("boat1_chair1_idle", true);
		} else if (sequence == "boat1_chair2_shake") {
			(movieClip as GAFBakedMovieClip).settings.wrapMode 
				= GAFWrapMode.Loop;
			movieClip.setSequence("boat1_chair2_idle", true);
		} else if (sequence == "boat2_chair1_shake") {
			(movieClip as GAFBakedMovieClip).settings.wrapMode 
				= GAFWrapMode.Loop;
			movieClip.setSequence("boat2_chair1_idle", true);
		} else if (sequence == "boat2_chair2_shake") {
			(movieClip as GAFBakedMovieClip).settings.wrapMode 
				= GAFWrapMode.Loop;
			movieClip.setSequence("boat2_chair2_idle", true);
		} else if (sequence == "hero1ToBoat1_chair1") {
			mHero3CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero3GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero1ToBoat1_chair2") {
			mHero3CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero3GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero6ToBoat2_chair1") {
			mHero1CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero1GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero6ToBoat2_chair2") {
			mHero1CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero1GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero2ToBoat1_chair1") {
			mHero2CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero2GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero2ToBoat1_chair2") {
			mHero2CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero2GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero5ToBoat2_chair1") {
			mHero2CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero2GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero5ToBoat2_chair2") {
			mHero2CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero2GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero3ToBoat1_chair1") {
			mHero1CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero1GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero3ToBoat1_chair2") {
			mHero1CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero1GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero4ToBoat2_chair1") {
			mHero3CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero3GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "hero4ToBoat2_chair2") {
			mHero3CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mHero3GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toHero3") {
			mHero1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero1GAFMovieClip.setSequence("idle1", true);
			mHero1CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toHero2") {
			mHero2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero2GAFMovieClip.setSequence("idle2", true);
			mHero2CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toHero1") {
			mHero3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero3GAFMovieClip.setSequence("idle3", true);
			mHero3CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toHero6") {
			mHero1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero1GAFMovieClip.setSequence("idle6", true);
			mHero1CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toHero5") {
			mHero2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero2GAFMovieClip.setSequence("idle5", true);
			mHero2CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toHero4") {
			mHero3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero3GAFMovieClip.setSequence("idle4", true);
			mHero3CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toHero3") {
			mHero1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero1GAFMovieClip.setSequence("idle1", true);
			mHero1CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toHero2") {
			mHero2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero2GAFMovieClip.setSequence("idle2", true);
			mHero2CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toHero1") {
			mHero3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero3GAFMovieClip.setSequence("idle3", true);
			mHero3CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toHero4") {
			mHero3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero3GAFMovieClip.setSequence("idle4", true);
			mHero3CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toHero5") {
			mHero2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero2GAFMovieClip.setSequence("idle5", true);
			mHero2CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toHero6") {
			mHero1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mHero1GAFMovieClip.setSequence("idle6", true);
			mHero1CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		}
	}

	/// <summary>
	/// Shakes the boat and everyone seated when a character finishes boarding. It must run after
	/// ChairsInBoatAccupied has been incremented for the newcomer, since the count picks the
	/// branch.
	/// </summary>
	private void ShakeBoat(GAFBakedMovieClip characterGAF, bool isLeftSeat) {
		mBoatGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
		mBoatGAFMovieClip.setSequence(
			mStateBoatPositionIsRight ? "boat1_shake" : "boat2_shake", true);

		// "boat1" names apply at the right bank and "boat2" at the left, matching the idles the
		// stop handlers return to.
		string boat = mStateBoatPositionIsRight ? "boat1" : "boat2";
		// With a single passenger, the other seat reference is cleared so a character who has
		// already landed is not shaken later.
		if (ChairsInBoatAccupied == 1) {
			if (isLeftSeat) {
				mGAFCharacterOnBoatLeftSeat = characterGAF;
				mGAFCharacterOnBoatRightSeat = null;
			} else {
				mGAFCharacterOnBoatRightSeat = characterGAF;
				mGAFCharacterOnBoatLeftSeat = null;
			}

			characterGAF.settings.wrapMode = GAFWrapMode.Once;
			characterGAF.setSequence(
				isLeftSeat ? $"{boat}_chair1_shake" : $"{boat}_chair2_shake", true);
		} else if (ChairsInBoatAccupied == 2) {
			if (isLeftSeat)
				mGAFCharacterOnBoatLeftSeat = characterGAF;
			else
				mGAFCharacterOnBoatRightSeat = characterGAF;

			// play shake boat animation
			mGAFCharacterOnBoatLeftSeat.settings.wrapMode = GAFWrapMode.Once;
			mGAFCharacterOnBoatLeftSeat.setSequence(
				$"{boat}_chair1_shake", true);
			mGAFCharacterOnBoatRightSeat.settings.wrapMode 
				= GAFWrapMode.Once;
			mGAFCharacterOnBoatRightSeat.setSequence(
				$"{boat}_chair2_shake", true);
		}
	}

	/// <summary>
	/// Builds a two-step tween that dips the transform 0.05 units down over
	/// START_CHARACTER_SHOW_DELAY seconds and then moves it back over 0.2 seconds, at a fixed z of
	/// 1.
	/// </summary>
	private void ShakeCharacter(Transform characterTransform) {
		Sequence seq = DOTween.Sequence();
		seq.Append(characterTransform
			.DOMove(new Vector3(characterTransform.localPosition.x, characterTransform.localPosition.y - 0.05f, 1), START_CHARACTER_SHOW_DELAY)
			.SetEase(Ease.OutExpo));
		seq.Append(characterTransform
			.DOMove(new Vector3(characterTransform.localPosition.x, characterTransform.localPosition.y, 1), 0.2f)
			.SetEase(Ease.Linear));
	}

	/// <summary>
	/// The boss counterpart of OnHeroGAFMovieStopPlay. Numbers 1 to 3 in names are right-bank
	/// positions and 4 to 6 are left-bank positions, for example "boss4ToBoat2_*" and
	/// "chair*_toBoss4" both belong to mBoss1.
	/// </summary>
	void OnBossGAFMovieStopPlay(IGAFMovieClip movieClip) {
		// Shake branches use the clip passed in because any boss may be seated; intro and landing
		// branches address clips by field because those names are unique to one clip.
		string sequence =
			movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());

		// Intro sequences end by switching to the looping idle of each boss's right-bank spot.
		if (sequence == "open1") {
			mBoss1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss1GAFMovieClip.setSequence("idle1", true);
		} else if (sequence == "open2") {
			mBoss2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss2GAFMovieClip.setSequence("idle2", true);
		} else if (sequence == "open3") {
			mBoss3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss3GAFMovieClip.setSequence("idle3", true);
		} else if (sequence == "boat1_chair1_shake") {
			(movieClip as GAFBakedMovieClip).settings.wrapMode 
				= GAFWrapMode.Loop;
			movieClip.setSequence("boat1_chair1_idle", true);
		} else if (sequence == "boat1_chair2_shake") {
			(movieClip as GAFBakedMovieClip).settings.wrapMode 
				= GAFWrapMode.Loop;
			movieClip.setSequence("boat1_chair2_idle", true);
		} else if (sequence == "boat2_chair1_shake") {
			(movieClip as GAFBakedMovieClip).settings.wrapMode 
				= GAFWrapMode.Loop;
			movieClip.setSequence("boat2_chair1_idle", true);
		} else if (sequence == "boat2_chair2_shake") {
			(movieClip as GAFBakedMovieClip).settings.wrapMode 
				= GAFWrapMode.Loop;
			movieClip.setSequence("boat2_chair2_idle", true);
		} else if (sequence == "boss1ToBoat1_chair1") {
			mBoss1CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss1GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "boss1ToBoat1_chair2") {
			mBoss1CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss1GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "boss2ToBoat1_chair1") {
			mBoss2CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss2GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "boss2ToBoat1_chair2") {
			mBoss2CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss2GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "bos3ToBoat1_chair1") {
			mBoss3CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss3GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "bos3ToBoat1_chair2") {
			mBoss3CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss3GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "boss4ToBoat2_chair1") {
			mBoss1CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss1GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "boss4ToBoat2_chair2") {
			mBoss1CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss1GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "boss5ToBoat2_chair1") {
			mBoss2CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss2GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "boss5ToBoat2_chair2") {
			mBoss2CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss2GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "boss6ToBoat2_chair1") {
			mBoss3CharacterState = CharacterStateEnum.BoatChairLeft;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss3GAFMovieClip, true);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "boss6ToBoat2_chair2") {
			mBoss3CharacterState = CharacterStateEnum.BoatChairRight;
			ChairsInBoatAccupied += 1;

			ShakeBoat(mBoss3GAFMovieClip, false);
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toBoss1") {
			mBoss1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss1GAFMovieClip.setSequence("idle1", true);
			mBoss1CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toBoss2") {
			mBoss2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss2GAFMovieClip.setSequence("idle2", true);
			mBoss2CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toBoss3") {
			mBoss3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss3GAFMovieClip.setSequence("idle3", true);
			mBoss3CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toBoss1") {
			mBoss1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss1GAFMovieClip.setSequence("idle1", true);
			mBoss1CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toBoss2") {
			mBoss2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss2GAFMovieClip.setSequence("idle2", true);
			mBoss2CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toBoss3") {
			mBoss3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss3GAFMovieClip.setSequence("idle3", true);
			mBoss3CharacterState = CharacterStateEnum.RightSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toBoss4") {
			mBoss1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss1GAFMovieClip.setSequence("idle4", true);
			mBoss1CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toBoss5") {
			mBoss2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss2GAFMovieClip.setSequence("idle5", true);
			mBoss2CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair1_toBoss6") {
			mBoss3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss3GAFMovieClip.setSequence("idle6", true);
			mBoss3CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toBoss4") {
			mBoss1GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss1GAFMovieClip.setSequence("idle4", true);
			mBoss1CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toBoss5") {
			mBoss2GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss2GAFMovieClip.setSequence("idle5", true);
			mBoss2CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		} else if (sequence == "chair2_toBoss6") {
			mBoss3GAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Loop;
			mBoss3GAFMovieClip.setSequence("idle6", true);
			mBoss3CharacterState = CharacterStateEnum.LeftSide;
			CheckGameLogicAfterCharacterChange();
		}
	}

	/// <summary>
	/// Resets the puzzle and starts the intro; it is called when the screen opens, from the restart
	/// button, and after the loss animation.
	/// </summary>
	private void StartGame() {
		Singleton<AudioManager>.Instance.PlaySound2(
				AudioManager.Sound_rivergame_open, false, 0.05f);

		// Remove all old result
		foreach (Transform item in mGameLosePanel.transform)
			Destroy(item.gameObject);

		// Assigning zero through the property also tweens the move button away.
		ChairsInBoatAccupied = 0;
		mStateBoatPositionIsRight = true;
		mStateBoatIsMoving = false;
		mNumberOfCharactersWaitingToExitBoarAfterBoatMoved = 0;
		// Character states are not reset here but at the end of PrepareGAF, after the intro.
		mDuringLoseSequence = false;

		// Track time
		mGameStartTime = Time.time;

		// Makes the mask fully transparent, undoing the fade ShowLoseGUI applies on a loss.
		mCircleMaskSpriteRenderer.color = new Color(0,0,0,0);

		// Locks input until the intro finishes; PrepareGAF ends with the icon refresh, which
		// releases it.
		ShowONGoingAnimation();

		// Every clip is hidden and set to its intro sequence with false; PrepareGAF later shows
		// each clip and sets the same sequence again with true.
		mHero1GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Once;
		mHero1GAFMovieClip.GetComponent<Renderer>().enabled = false;
		mHero1GAFMovieClip.setSequence("open1", false);
		mHero2GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Once;
		mHero2GAFMovieClip.GetComponent<Renderer>().enabled = false;
		mHero2GAFMovieClip.setSequence("open2", false);
		mHero3GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Once;
		mHero3GAFMovieClip.GetComponent<Renderer>().enabled = false;
		mHero3GAFMovieClip.setSequence("open3", false);
		mBoss1GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Once;
		mBoss1GAFMovieClip.GetComponent<Renderer>().enabled = false;
		mBoss1GAFMovieClip.setSequence("open1", false);
		mBoss2GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Once;
		mBoss2GAFMovieClip.GetComponent<Renderer>().enabled = false;
		mBoss2GAFMovieClip.setSequence("open2", false);
		mBoss3GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Once;
		mBoss3GAFMovieClip.GetComponent<Renderer>().enabled = false;
		mBoss3GAFMovieClip.setSequence("open3", false);
		mBoatGAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Once;
		mBoatGAFMovieClip.GetComponent<Renderer>().enabled = false;
		mBoatGAFMovieClip.setSequence("open", false);
		mWorkGAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Once;
		// Puts the work clip on a one-shot "right" sequence set with false, as the other clips are
		// here.
		mWorkGAFMovieClip.setSequence("right", false);
		// Hides the move button at once, without waiting for the scale tween started by the count
		// reset.
		mUIBoatMoveButton.transform.localScale = Vector2.zero;
		
		StartCoroutine(PrepareGAF());
	}

	/// <summary>
	/// Plays the intro: the arrow and boat start together, then heroes 1 to 3 and bosses 3 to 1
	/// appear 0.1 seconds apart. After a final 2-second wait (about 2.5 seconds in all), the
	/// characters are placed on the right bank and input is enabled.
	/// </summary>
	private IEnumerator PrepareGAF() {
		mArrowGAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Once;
		mArrowGAFMovieClip.setSequence("Default", true);

		// Boat
		mBoatGAFMovieClip.GetComponent<Renderer>().enabled = true;
		mBoatGAFMovieClip.setSequence("open", true);

		// Hero 1
		mHero1GAFMovieClip.GetComponent<Renderer>().enabled = true;
		mHero1GAFMovieClip.setSequence("open1", true);
		yield return new WaitForSeconds(START_CHARACTER_SHOW_DELAY);

		// Hero 2
		mHero2GAFMovieClip.GetComponent<Renderer>().enabled = true;
		mHero2GAFMovieClip.setSequence("open2", true);
		yield return new WaitForSeconds(START_CHARACTER_SHOW_DELAY);

		// Hero 3
		mHero3GAFMovieClip.GetComponent<Renderer>().enabled = true;
		mHero3GAFMovieClip.setSequence("open3", true);
		yield return new WaitForSeconds(START_CHARACTER_SHOW_DELAY);

		// Boss 3
		mBoss3GAFMovieClip.GetComponent<Renderer>().enabled = true;
		mBoss3GAFMovieClip.setSequence("open3", true);
		yield return new WaitForSeconds(START_CHARACTER_SHOW_DELAY);

		// Boss 2
		mBoss2GAFMovieClip.GetComponent<Renderer>().enabled = true;
		mBoss2GAFMovieClip.setSequence("open2", true);
		yield return new WaitForSeconds(START_CHARACTER_SHOW_DELAY);

		// Boss 1
		mBoss1GAFMovieClip.GetComponent<Renderer>().enabled = true;
		mBoss1GAFMovieClip.setSequence("open1", true);
		yield return new WaitForSeconds(2f);

		// All six start on the right bank; this overwrites any states left from a previous round.
		mHero1CharacterState = CharacterStateEnum.RightSide;
		mHero2CharacterState = CharacterStateEnum.RightSide;
		mHero3CharacterState = CharacterStateEnum.RightSide;
		mBoss1CharacterState = CharacterStateEnum.RightSide;
		mBoss2CharacterState = CharacterStateEnum.RightSide;
		mBoss3CharacterState = CharacterStateEnum.RightSide;

		// The pending-unload counter is zero here, so this only refreshes the icons and releases
		// the on-going lock.
		CheckGameLogicAfterCharacterChange();
	}

	/// <summary>
	/// Decides win or loss from the bank counts once a crossing has been fully unloaded; it returns
	/// true when the game ended, so the caller skips the icon refresh and input stays locked.
	/// </summary>
	private bool CheckGameLogicAfterBoatMove() {
		bool oppositeSideIsFinished = true;

		// Check Win, Lose
		int heroRightCount =
			(mHero1CharacterState == CharacterStateEnum.RightSide ? 1 : 0) +
			(mHero2CharacterState == CharacterStateEnum.RightSide ? 1 : 0) +
			(mHero3CharacterState == CharacterStateEnum.RightSide ? 1 : 0);
		int heroLeftCount =
			(mHero1CharacterState == CharacterStateEnum.LeftSide ? 1 : 0) +
			(mHero2CharacterState == CharacterStateEnum.LeftSide ? 1 : 0) +
			(mHero3CharacterState == CharacterStateEnum.LeftSide ? 1 : 0);
		int bossesRightCount =
			(mBoss1CharacterState == CharacterStateEnum.RightSide ? 1 : 0) +
			(mBoss2CharacterState == CharacterStateEnum.RightSide ? 1 : 0) +
			(mBoss3CharacterState == CharacterStateEnum.RightSide ? 1 : 0);
		int bossesLeftCount =
			(mBoss1CharacterState == CharacterStateEnum.LeftSide ? 1 : 0) +
			(mBoss2CharacterState == CharacterStateEnum.LeftSide ? 1 : 0) +
			(mBoss3CharacterState == CharacterStateEnum.LeftSide ? 1 : 0);

		// Whole seconds since StartGame, truncated: 47.8 seconds is reported as 47.
		int timeUsedPuzzle = (int)(Time.time - mGameStartTime);

		// A win needs all six on the left bank, which can only be true once the boat is empty.
		if (heroLeftCount == 3 && bossesLeftCount == 3) {
			// WIN
			Debug.Log("Won river game!");
			
			Singleton<AnalyticsUtils>.Instance.SendRiverGameResult(true,
				timeUsedPuzzle);
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_win);
			StartCoroutine(ShowWinSequence());
		} else if (bossesRightCount > heroRightCount && heroRightCount > 0) {
			// LOSE RIGHT
			Debug.Log("Lost game right side!");

			Singleton<AnalyticsUtils>.Instance.SendRiverGameResult(false,
				timeUsedPuzzle);
			Singleton<AudioManager>.Instance.PlaySound2(
				AudioManager.Sound_rivergame_lose, false, 0.5f);

			// Saved for ShowLoseGUI, which runs later when the work clip finishes.
			mLoseNumberOfHero = heroRightCount;
			mLoseNumberOfBoss = bossesRightCount;

			ShowONGoingAnimation();

			// Lose animation names follow the spot numbering, so mHero1 on the right plays "lose3"
			// and mHero3 plays "lose1".
			if (mHero1CharacterState == 
			    CharacterStateEnum.RightSide) {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero1GAFMovieClip.setSequence("lose3", true);
			}
			if (mHero2CharacterState == 
			    CharacterStateEnum.RightSide) {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("lose2", true);
			}
			if (mHero3CharacterState == 
			    CharacterStateEnum.RightSide) {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("lose1", true);
			}
			if (mBoss1CharacterState == 
			    CharacterStateEnum.RightSide) {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("lose1", true);
			}
			if (mBoss2CharacterState == 
			    CharacterStateEnum.RightSide) {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("lose2", true);
			}
			if (mBoss3CharacterState == 
			    CharacterStateEnum.RightSide) {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("lose3", true);
			}

			// When this one-shot ends, its stop handler calls ShowLoseGUI(true).
			mWorkGAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Once;
			mWorkGAFMovieClip.setSequence("right", true);

			// Blocks the restart button until the loss panel animation completes.
			mDuringLoseSequence = true;
		} else if (bossesLeftCount > heroLeftCount && heroLeftCount > 0) {
			// LOSE LEFT
			Debug.Log("Lost game left side!");

			Singleton<AnalyticsUtils>.Instance.SendRiverGameResult(false,
				timeUsedPuzzle);
			Singleton<AudioManager>.Instance.PlaySound2(
				AudioManager.Sound_rivergame_lose, false, 0.5f);

			mLoseNumberOfHero = heroLeftCount;
			mLoseNumberOfBoss = bossesLeftCount;

			ShowONGoingAnimation();

			// Left-bank lose names use spots 4 to 6, for example "lose6" for mHero1 and "lose4"
			// for mBoss1.
			if (mHero1CharacterState ==
			    CharacterStateEnum.LeftSide) {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero1GAFMovieClip.setSequence("lose6", true);
			}
			if (mHero2CharacterState ==
			    CharacterStateEnum.LeftSide) {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("lose5", true);
			}
			if (mHero3CharacterState ==
			    CharacterStateEnum.LeftSide) {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("lose4", true);
			}
			if (mBoss1CharacterState ==
			    CharacterStateEnum.LeftSide) {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("lose4", true);
			}
			if (mBoss2CharacterState ==
			    CharacterStateEnum.LeftSide) {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("lose5", true);
			}
			if (mBoss3CharacterState == 
			    CharacterStateEnum.LeftSide) {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("lose6", true);
			}

			mWorkGAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Once;
			// The "left" name makes the work clip's stop handler call ShowLoseGUI(false).
			mWorkGAFMovieClip.setSequence("left", true);

			mDuringLoseSequence = true;
		} else {
			// No result yet: the caller goes on to refresh the icons and release input.
			oppositeSideIsFinished = false;
		}

		return oppositeSideIsFinished;
	}

	/// <summary>
	/// Plays looping left-bank win sequences for all six characters, 0.1 seconds apart, holds for 3
	/// seconds, then marks the puzzle solved and leaves for screen 46.
	/// </summary>
	private IEnumerator ShowWinSequence() {
		// Hero 1
		mHero1GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Loop;
		mHero1GAFMovieClip.setSequence("win6", true);
		yield return new WaitForSeconds(START_CHARACTER_SHOW_DELAY);

		// Hero 2
		mHero2GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Loop;
		mHero2GAFMovieClip.setSequence("win5", true);
		yield return new WaitForSeconds(START_CHARACTER_SHOW_DELAY);

		// Hero 3
		mHero3GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Loop;
		mHero3GAFMovieClip.setSequence("win4", true);
		yield return new WaitForSeconds(START_CHARACTER_SHOW_DELAY);

		// Boss 1
		mBoss1GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Loop;
		mBoss1GAFMovieClip.setSequence("win4", true);
		yield return new WaitForSeconds(START_CHARACTER_SHOW_DELAY);

		// Boss 2
		mBoss2GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Loop;
		mBoss2GAFMovieClip.setSequence("win5", true);
		yield return new WaitForSeconds(START_CHARACTER_SHOW_DELAY);

		// Boss 3
		mBoss3GAFMovieClip.settings.wrapMode 
			= GAFWrapMode.Loop;
		mBoss3GAFMovieClip.setSequence("win6", true);

		yield return new WaitForSeconds(3f);

		// Unlike the close button path, the win also sets the solved flag before finishing the
		// screen.
		Singleton<GameManager>.Instance.screen45State.solvedBossBrainTest
			= true;
		Singleton<GameManager>.Instance.screen45State.enterFrom
			= GameManager.Screen45State.EnterFromEnum.BrainTest;
		SendScreenFinishedEvent(false, 46);
	}

	/// <summary>
	/// Called after every finished boarding or landing and after the intro. It counts down pending
	/// post-crossing landings and checks the end of the game when the last one is done, or
	/// refreshes which icons can be tapped.
	/// </summary>
	private void CheckGameLogicAfterCharacterChange() {
		bool boatMoved = false;
		// The counter is only positive after a crossing. Each finished change, landing or
		// boarding, takes one off it.
		if (mNumberOfCharactersWaitingToExitBoarAfterBoatMoved > 0) {
			mNumberOfCharactersWaitingToExitBoarAfterBoatMoved--;
			if (mNumberOfCharactersWaitingToExitBoarAfterBoatMoved == 0)
				boatMoved = CheckGameLogicAfterBoatMove();
		}

		// Check character position swap from one boat side to another
		if (mNumberOfCharactersWaitingToExitBoarAfterBoatMoved == 0 &&
		    !boatMoved) {
			HideOnGoingAnimation();

			// Riverbank icons
			mUIRightHero1Image.SetActive(
				mHero1CharacterState == CharacterStateEnum.RightSide &&
				ChairsInBoatAccupied < 2 && mStateBoatPositionIsRight);
			mUIRightHero2Image.SetActive(
				mHero2CharacterState == CharacterStateEnum.RightSide &&
				ChairsInBoatAccupied < 2 && mStateBoatPositionIsRight);
			mUIRightHero3Image.SetActive(
				mHero3CharacterState == CharacterStateEnum.RightSide &&
				ChairsInBoatAccupied < 2 && mStateBoatPositionIsRight);
			mUILeftHero1Image.SetActive(
				mHero1CharacterState == CharacterStateEnum.LeftSide &&
				ChairsInBoatAccupied < 2 && !mStateBoatPositionIsRight);
			mUILeftHero2Image.SetActive(
				mHero2CharacterState == CharacterStateEnum.LeftSide &&
				ChairsInBoatAccupied < 2 && !mStateBoatPositionIsRight);
			mUILeftHero3Image.SetActive(
				mHero3CharacterState == CharacterStateEnum.LeftSide &&
				ChairsInBoatAccupied < 2 && !mStateBoatPositionIsRight);
			mUIRightBoss1Image.SetActive(
				mBoss1CharacterState == CharacterStateEnum.RightSide &&
				ChairsInBoatAccupied < 2 && mStateBoatPositionIsRight);
			mUIRightBoss2Image.SetActive(
				mBoss2CharacterState == CharacterStateEnum.RightSide &&
				ChairsInBoatAccupied < 2 && mStateBoatPositionIsRight);
			mUIRightBoss3Image.SetActive(
				mBoss3CharacterState == CharacterStateEnum.RightSide &&
				ChairsInBoatAccupied < 2 && mStateBoatPositionIsRight);
			mUILeftBoss1Image.SetActive(
				mBoss1CharacterState == CharacterStateEnum.LeftSide &&
				ChairsInBoatAccupied < 2 && !mStateBoatPositionIsRight);
			mUILeftBoss2Image.SetActive(
				mBoss2CharacterState == CharacterStateEnum.LeftSide &&
				ChairsInBoatAccupied < 2 && !mStateBoatPositionIsRight);
			mUILeftBoss3Image.SetActive(
				mBoss3CharacterState == CharacterStateEnum.LeftSide &&
				ChairsInBoatAccupied < 2 && !mStateBoatPositionIsRight);
			// Boat side icons
			bool leftSeatOccupied = IsBoatLeftSeatOccupied();
			bool rightSeatOccupied = IsBoatRightSeatOccupied();
			mUIBoatLeftSeatLeftImage.SetActive(
				leftSeatOccupied &&
				!mStateBoatPositionIsRight);
			mUIBoatLeftSeatRightImage.SetActive(
				rightSeatOccupied &&
				!mStateBoatPositionIsRight);
			mUIBoatRightSeatLeftImage.SetActive(
				leftSeatOccupied &&
				mStateBoatPositionIsRight);
			mUIBoatRightSeatRightImage.SetActive(
				rightSeatOccupied &&
				mStateBoatPositionIsRight);
		}
	}

	/// <summary>
	/// True if any of the six characters is in the left seat. Boarding taps use this to send a
	/// newcomer to the right seat when the left one is taken.
	/// </summary>
	private bool IsBoatLeftSeatOccupied() {
		return (mHero1CharacterState == CharacterStateEnum.BoatChairLeft ||
		        mHero2CharacterState == CharacterStateEnum.BoatChairLeft ||
		        mHero3CharacterState == CharacterStateEnum.BoatChairLeft ||
		        mBoss1CharacterState == CharacterStateEnum.BoatChairLeft ||
		        mBoss2CharacterState == CharacterStateEnum.BoatChairLeft ||
		        mBoss3CharacterState == CharacterStateEnum.BoatChairLeft);
	}

	/// <summary>
	/// True if any of the six characters is in the right seat; used by the icon refresh.
	/// </summary>
	private bool IsBoatRightSeatOccupied() {
		return (mHero1CharacterState == CharacterStateEnum.BoatChairRight ||
		        mHero2CharacterState == CharacterStateEnum.BoatChairRight ||
		        mHero3CharacterState == CharacterStateEnum.BoatChairRight ||
		        mBoss1CharacterState == CharacterStateEnum.BoatChairRight ||
		        mBoss2CharacterState == CharacterStateEnum.BoatChairRight ||
		        mBoss3CharacterState == CharacterStateEnum.BoatChairRight);
	}

	/// <summary>
	/// Prepares the shared UI for this screen, locks input, and starts the puzzle; StartGame's
	/// intro coroutine later releases the lock.
	/// </summary>
	public override void OnStartScreen() {
		Singleton<ItemsManager>.Instance.HideBar();
		Singleton<ScreensManager>.Instance.ShowHintButtons(false, false);
		HandleMarksOnUI();
		TurnOffAllMarks();

		ShowONGoingAnimation();
		mBackgroundImage.SetActive(true);

		StartGame();

		Singleton<AudioManager>.Instance
			.PlayBackgroundMusicScreen(-1, 1f, true);
	}

	// Handle Close Button
	public void OnUICloseButtonPressed() {
		// Leaves for screen 46 with the same entry marker the win uses, but without setting the
		// solved flag.
		BackToPreviousScreen();
	}

	// Handle Restart Button
	public void OnUIRestartButtonPressed() {
		// Ignored during the loss animation; OnLoseAnimationFinished clears the flag before
		// calling this, so the automatic restart still runs.
		if (!mDuringLoseSequence)
			StartGame();
	}

	// Move boat
	public void OnUIMoveBoatButtonPressed() {
		// Refused while a crossing is under way or while any boarding, landing or intro animation
		// holds the on-going lock.
		if (!mStateBoatIsMoving && !IsOnGoingAnimation()) {
			mStateBoatIsMoving = true;
			ShowONGoingAnimation();

			// Hide character GAF
			if (mHero1CharacterState == CharacterStateEnum.BoatChairLeft ||
			    mHero1CharacterState == CharacterStateEnum.BoatChairRight) {
				mHero1GAFMovieClip.GetComponent<Renderer>().enabled = false;
			}
			if (mHero2CharacterState == CharacterStateEnum.BoatChairLeft ||
			    mHero2CharacterState == CharacterStateEnum.BoatChairRight) {
				mHero2GAFMovieClip.GetComponent<Renderer>().enabled = false;
			}
			if (mHero3CharacterState == CharacterStateEnum.BoatChairLeft ||
			    mHero3CharacterState == CharacterStateEnum.BoatChairRight) {
				mHero3GAFMovieClip.GetComponent<Renderer>().enabled = false;
			}
			if (mBoss1CharacterState == CharacterStateEnum.BoatChairLeft ||
			    mBoss1CharacterState == CharacterStateEnum.BoatChairRight) {
				mBoss1GAFMovieClip.GetComponent<Renderer>().enabled = false;
			}
			if (mBoss2CharacterState == CharacterStateEnum.BoatChairLeft ||
			    mBoss2CharacterState == CharacterStateEnum.BoatChairRight) {
				mBoss2GAFMovieClip.GetComponent<Renderer>().enabled = false;
			}
			if (mBoss3CharacterState == CharacterStateEnum.BoatChairLeft ||
			    mBoss3CharacterState == CharacterStateEnum.BoatChairRight) {
				mBoss3GAFMovieClip.GetComponent<Renderer>().enabled = false;
			}

			// Move boat
			string boatMoveDirection = "boat_";
			boatMoveDirection += (!mStateBoatPositionIsRight ? "right" : "left");

			// These flags depend on seat, not on which character.
			bool heroOnLeftSeat =
				mHero1CharacterState == CharacterStateEnum.BoatChairLeft ||
				mHero2CharacterState == CharacterStateEnum.BoatChairLeft ||
				mHero3CharacterState == CharacterStateEnum.BoatChairLeft;
			bool heroOnRightSeat =
				mHero1CharacterState == CharacterStateEnum.BoatChairRight ||
				mHero2CharacterState == CharacterStateEnum.BoatChairRight ||
				mHero3CharacterState == CharacterStateEnum.BoatChairRight;
			bool bossOnLeftSeat =
				mBoss1CharacterState == CharacterStateEnum.BoatChairLeft ||
				mBoss2CharacterState == CharacterStateEnum.BoatChairLeft ||
				mBoss3CharacterState == CharacterStateEnum.BoatChairLeft;
			bool bossOnRightSeat =
				mBoss1CharacterState == CharacterStateEnum.BoatChairRight ||
				mBoss2CharacterState == CharacterStateEnum.BoatChairRight ||
				mBoss3CharacterState == CharacterStateEnum.BoatChairRight;
			// With two aboard, the digit comes from where the heroes sit: 1 for a hero only in the
			// right seat, 2 for two heroes, 3 for two bosses, 4 for a hero only in the left seat.
			if (ChairsInBoatAccupied == 2) {
				if (!heroOnLeftSeat && heroOnRightSeat) {
					boatMoveDirection += "1";
				} else if (heroOnLeftSeat && heroOnRightSeat) {
					boatMoveDirection += "2";
				} else if (!heroOnLeftSeat && !heroOnRightSeat) {
					boatMoveDirection += "3";
				} else if (heroOnLeftSeat && !heroOnRightSeat) {
					boatMoveDirection += "4";
				}
			} else {
				if (heroOnLeftSeat) {
					boatMoveDirection += (!mStateBoatPositionIsRight ? "6" : "5");
				} else if (heroOnRightSeat) {
					boatMoveDirection += (!mStateBoatPositionIsRight ? "7" : "7");
				} else if (bossOnLeftSeat) {
					boatMoveDirection += (!mStateBoatPositionIsRight ? "5" : "6");
				} else if (bossOnRightSeat) {
					boatMoveDirection += (!mStateBoatPositionIsRight ? "8" : "8");
				}
			}
			// Subtracted before the side flips, so the setter hides the move button for the
			// crossing; arrival adds 2 back.
			ChairsInBoatAccupied -= 2;
			// Flipped now, not on arrival, so the arrival handler and unloading coroutine already
			// see the destination bank.
			mStateBoatPositionIsRight = !mStateBoatPositionIsRight;

			mBoatGAFMovieClip.settings.wrapMode 
				= GAFWrapMode.Once;
			// When this one-shot ends, the boat stop handler takes over the arrival.
			mBoatGAFMovieClip.setSequence(boatMoveDirection, true);

			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_move);
		}
	}

	/// <summary>
	/// Builds the loss summary as child icons of the panel and animates it. On the right the order
	/// is heroes, the big icon, then bosses; on the left it is reversed and every icon is mirrored.
	/// For 1 hero and 2 bosses on the right, four children are added.
	/// </summary>
	private void ShowLoseGUI(bool isRightSide) {
		if (isRightSide) {
			ShowLoseGUIHelperHero(isRightSide);
		} else {
			ShowLoseGUIHelperBoss(isRightSide);
		}

		// The big icon sits between the two groups and is created here so it falls between the two
		// helper calls in child order.
		GameObject operatorMarkGameObject = new GameObject();
		Image operatorMarkSpriteRenderer = operatorMarkGameObject
			.AddComponent<Image>();
		operatorMarkSpriteRenderer.sprite = Resources
			.Load<Sprite>("river_game_icon_big");
		operatorMarkGameObject.transform.SetParent(
			mGameLosePanel.transform, false);
		((RectTransform)operatorMarkGameObject.transform).sizeDelta =
			new Vector2(80f, 110f);
		// A negative x scale mirrors the icon horizontally for a left-bank loss.
		operatorMarkGameObject.transform.localScale =
			new Vector2(isRightSide ? 1 : -1, 1);

		if (isRightSide) {
			ShowLoseGUIHelperBoss(isRightSide);
		} else {
			ShowLoseGUIHelperHero(isRightSide);
		}

		// Fades the mask in while the panel pops from 0.2 to full size over 0.2 seconds. It stays
		// for 3 seconds, shrinks to zero, and then OnLoseAnimationFinished runs; StartGame later
		// makes the mask transparent again.
		mCircleMaskSpriteRenderer.DOFade(1f, 0.2f);
		mGameLosePanel.transform.localScale = new Vector2(0.2f, 0.2f);
		Sequence showLoseAnimationSequence = DOTween
			.Sequence();
		showLoseAnimationSequence
			.Append(mGameLosePanel.transform.DOScale(1, 0.2f)
				.SetEase(Ease.OutBack));
		showLoseAnimationSequence.Append(mGameLosePanel.transform.DOScale(0, 0.2f)
			.SetEase(Ease.InBack)
			.SetDelay(3f)
			.OnComplete(OnLoseAnimationFinished));
	}

	/// <summary>
	/// Clears the lose flag first; otherwise OnUIRestartButtonPressed would ignore the call and the
	/// puzzle would never restart.
	/// </summary>
	private void OnLoseAnimationFinished () {
		mDuringLoseSequence = false;
		OnUIRestartButtonPressed();
	}

	/// <summary>
	/// Shared by the close button only; it sets the entry marker for the destination screen and
	/// finishes toward screen 46.
	/// </summary>
	private void BackToPreviousScreen() {
		Singleton<GameManager>.Instance.screen45State.enterFrom
			= GameManager.Screen45State.EnterFromEnum.BrainTest;
		SendScreenFinishedEvent(false, 46);
	}

	/// <summary>
	/// Adds one 130 by 260 hero icon per hero on the losing bank; zero heroes adds none, though a
	/// loss always has at least one.
	/// </summary>
	private void ShowLoseGUIHelperHero(bool isRightSide) {
		for (int i = 0 ; i < mLoseNumberOfHero ; i++) {
			GameObject operatorMarkGameObject = new GameObject();
			Image operatorMarkSpriteRenderer 
				= operatorMarkGameObject.AddComponent<Image>();
			operatorMarkSpriteRenderer.sprite = Resources
				.Load<Sprite>("river_game_icon_hero");
			operatorMarkGameObject.transform
				.SetParent(mGameLosePanel.transform, false);
			((RectTransform)operatorMarkGameObject.transform).sizeDelta 
				= new Vector2(130, 260);
			operatorMarkGameObject.transform.localScale 
				= new Vector2(isRightSide ? 1 : -1, 1);
		}
	}

	/// <summary>
	/// Adds one 170 by 200 boss icon per boss on the losing bank, loading the sprite again for each
	/// icon.
	/// </summary>
	private void ShowLoseGUIHelperBoss(bool isRightSide) {
		for (int i = 0 ; i < mLoseNumberOfBoss ; i++) {
			GameObject operatorMarkGameObject = new GameObject();
			Image operatorMarkSpriteRenderer 
				= operatorMarkGameObject.AddComponent<Image>();
			operatorMarkSpriteRenderer.sprite = Resources
				.Load<Sprite>("river_game_icon_boss");
			operatorMarkGameObject.transform
				.SetParent(mGameLosePanel.transform, false);
			((RectTransform)operatorMarkGameObject.transform).sizeDelta 
				= new Vector2(170, 200);
			operatorMarkGameObject.transform.localScale 
				= new Vector2(isRightSide ? 1 : -1, 1);
		}
	}

	
	/// <summary>
	/// Dispatches a tapped icon by reference comparison. Bank icons start a boarding animation and
	/// seat icons start a landing. Nothing else changes until the clip's stop handler sees the
	/// finished sequence name.
	/// </summary>
	public override void OnUIPress(GameObject UIObject) {
		// Move character to boat
		if (UIObject.Equals(mUIRightHero1Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_ina);
			// The boarding seat is picked from the states, not the count: an empty boat or a free
			// left seat gives chair1, and a taken left seat gives chair2.
			if (ChairsInBoatAccupied == 0) {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				// mUIRightHero1Image drives mHero1 with "hero3*" names. These must match the
				// branches in OnHeroGAFMovieStopPlay that set mHero1's state.
				mHero1GAFMovieClip.setSequence("hero3ToBoat1_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero1GAFMovieClip.setSequence("hero3ToBoat1_chair2", true);
			} else {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero1GAFMovieClip.setSequence("hero3ToBoat1_chair1", true);
			}
		} if (UIObject.Equals(mUILeftHero1Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_ina);
			if (ChairsInBoatAccupied == 0) {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				// Left-bank boarding uses "Boat2" names and the spot number, 6 for mHero1, which
				// OnHeroGAFMovieStopPlay maps back to mHero1.
				mHero1GAFMovieClip.setSequence("hero6ToBoat2_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero1GAFMovieClip.setSequence("hero6ToBoat2_chair2", true);
			} else {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero1GAFMovieClip.setSequence("hero6ToBoat2_chair1", true);
			}
		} else if (UIObject.Equals(mUIRightHero2Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_ina);
			if (ChairsInBoatAccupied == 0) {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("hero2ToBoat1_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("hero2ToBoat1_chair2", true);
			} else {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("hero2ToBoat1_chair1", true);
			}
		} if (UIObject.Equals(mUILeftHero2Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_ina);
			if (ChairsInBoatAccupied == 0) {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("hero5ToBoat2_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("hero5ToBoat2_chair2", true);
			} else {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("hero5ToBoat2_chair1", true);
			}
		} else if (UIObject.Equals(mUIRightHero3Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_ina);
			if (ChairsInBoatAccupied == 0) {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				// mHero3 stands at right-bank spot 1, so its boarding uses "hero1" names; the stop
				// handler maps those back to mHero3.
				mHero3GAFMovieClip.setSequence("hero1ToBoat1_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("hero1ToBoat1_chair2", true);
			} else {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("hero1ToBoat1_chair1", true);
			}
		} if (UIObject.Equals(mUILeftHero3Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_ina);
			if (ChairsInBoatAccupied == 0) {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("hero4ToBoat2_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("hero4ToBoat2_chair2", true);
			} else {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("hero4ToBoat2_chair1", true);
			}
		}

		// Move character out of boat
		// Boat right seat left
		if (UIObject.Equals(mUIBoatRightSeatLeftImage)) {
			ShowONGoingAnimation();
			ChairsInBoatAccupied -= 1;
			// The six characters are tested in a fixed order, and the first found in the tapped
			// seat lands. Boarding never assigns a taken seat, so at most one matches.
			if (mHero1CharacterState == 
			    CharacterStateEnum.BoatChairLeft) {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				// The landing name encodes the seat and the destination spot; "chair1_toHero3"
				// returns mHero1 to right-bank spot 3.
				mHero1GAFMovieClip.setSequence("chair1_toHero3", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mHero2CharacterState == 
			           CharacterStateEnum.BoatChairLeft) {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("chair1_toHero2", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mHero3CharacterState == 
			           CharacterStateEnum.BoatChairLeft) {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("chair1_toHero1", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mBoss1CharacterState == 
			           CharacterStateEnum.BoatChairLeft) {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("chair1_toBoss1", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			} else if (mBoss2CharacterState == 
			           CharacterStateEnum.BoatChairLeft) {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("chair1_toBoss2", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			} else if (mBoss3CharacterState == 
			           CharacterStateEnum.BoatChairLeft) {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("chair1_toBoss3", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			}
		}
		// Boat right seat right
		else if (UIObject.Equals(mUIBoatRightSeatRightImage)) {
			ShowONGoingAnimation();
			ChairsInBoatAccupied -= 1;
			if (mHero1CharacterState ==
			    CharacterStateEnum.BoatChairRight) {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero1GAFMovieClip.setSequence("chair2_toHero3", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mHero2CharacterState == 
			           CharacterStateEnum.BoatChairRight) {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("chair2_toHero2", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mHero3CharacterState == 
			           CharacterStateEnum.BoatChairRight) {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("chair2_toHero1", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mBoss1CharacterState == 
			           CharacterStateEnum.BoatChairRight) {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("chair2_toBoss1", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			} else if (mBoss2CharacterState == 
			           CharacterStateEnum.BoatChairRight) {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("chair2_toBoss2", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			} else if (mBoss3CharacterState == 
			           CharacterStateEnum.BoatChairRight) {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("chair2_toBoss3", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			}
		}
		// Boat left seat left
		else if (UIObject.Equals(mUIBoatLeftSeatLeftImage)) {
			ShowONGoingAnimation();
			ChairsInBoatAccupied -= 1;
			if (mHero1CharacterState ==
			    CharacterStateEnum.BoatChairLeft) {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero1GAFMovieClip.setSequence("chair1_toHero6", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mHero2CharacterState == 
			           CharacterStateEnum.BoatChairLeft) {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("chair1_toHero5", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mHero3CharacterState == 
			           CharacterStateEnum.BoatChairLeft) {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("chair1_toHero4", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mBoss1CharacterState == 
			           CharacterStateEnum.BoatChairLeft) {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("chair1_toBoss4", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			} else if (mBoss2CharacterState == 
			           CharacterStateEnum.BoatChairLeft) {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("chair1_toBoss5", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			} else if (mBoss3CharacterState == 
			           CharacterStateEnum.BoatChairLeft) {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("chair1_toBoss6", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			}
		}
		// Boat left seat right
		else if (UIObject.Equals(mUIBoatLeftSeatRightImage)) {
			ShowONGoingAnimation();
			ChairsInBoatAccupied -= 1;
			if (mHero1CharacterState ==
			    CharacterStateEnum.BoatChairRight) {
				mHero1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero1GAFMovieClip.setSequence("chair2_toHero6", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mHero2CharacterState == 
			           CharacterStateEnum.BoatChairRight) {
				mHero2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero2GAFMovieClip.setSequence("chair2_toHero5", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mHero3CharacterState == 
			           CharacterStateEnum.BoatChairRight) {
				mHero3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mHero3GAFMovieClip.setSequence("chair2_toHero4", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outa);
			} else if (mBoss1CharacterState == 
			           CharacterStateEnum.BoatChairRight) {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("chair2_toBoss4", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			} else if (mBoss2CharacterState == 
			           CharacterStateEnum.BoatChairRight) {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("chair2_toBoss5", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			} else if (mBoss3CharacterState == 
			           CharacterStateEnum.BoatChairRight) {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("chair2_toBoss6", true);
				Singleton<AudioManager>.Instance.PlaySound(
					AudioManager.Sound_rivergame_outb);
			}
		}

		// Boss bank taps follow the same seat rule as heroes but play the boss boarding sound;
		// right-bank names use spots 1 to 3.
		if (UIObject.Equals(mUIRightBoss1Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_inb);
			if (ChairsInBoatAccupied == 0) {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("boss1ToBoat1_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("boss1ToBoat1_chair2", true);
			} else {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("boss1ToBoat1_chair1", true);
			}
		} else if (UIObject.Equals(mUIRightBoss2Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_inb);
			if (ChairsInBoatAccupied == 0) {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("boss2ToBoat1_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("boss2ToBoat1_chair2", true);
			} else {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("boss2ToBoat1_chair1", true);
			}
		} else if (UIObject.Equals(mUIRightBoss3Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_inb);
			if (ChairsInBoatAccupied == 0) {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				// This must use the "bos3" spelling matched in OnBossGAFMovieStopPlay, or the
				// state never changes when the animation ends.
				mBoss3GAFMovieClip.setSequence("bos3ToBoat1_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("bos3ToBoat1_chair2", true);
			} else {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("bos3ToBoat1_chair1", true);
			}
		} if (UIObject.Equals(mUILeftBoss1Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_inb);
			// Left-bank boss boarding uses spots 4 to 6, so mBoss1 plays "boss4ToBoat2" names.
			if (ChairsInBoatAccupied == 0) {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("boss4ToBoat2_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("boss4ToBoat2_chair2", true);
			} else {
				mBoss1GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss1GAFMovieClip.setSequence("boss4ToBoat2_chair1", true);
			}
		}
		else if (UIObject.Equals(mUILeftBoss2Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_inb);
			if (ChairsInBoatAccupied == 0) {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("boss5ToBoat2_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("boss5ToBoat2_chair2", true);
			} else {
				mBoss2GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss2GAFMovieClip.setSequence("boss5ToBoat2_chair1", true);
			}
		} else if (UIObject.Equals(mUILeftBoss3Image)) {
			ShowONGoingAnimation();
			Singleton<AudioManager>.Instance.PlaySound(
				AudioManager.Sound_rivergame_inb);
			if (ChairsInBoatAccupied == 0) {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("boss6ToBoat2_chair1", true);
			} else if (IsBoatLeftSeatOccupied()) {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("boss6ToBoat2_chair2", true);
			} else {
				mBoss3GAFMovieClip.settings.wrapMode 
					= GAFWrapMode.Once;
				mBoss3GAFMovieClip.setSequence("boss6ToBoat2_chair1", true);
			}
		}
	}
}
