/*
 * Runs one game screen as a state machine: SetState moves between SCREEN_STATE values, starting
 * GAF baked movie clips and showing or hiding the UI hotspots. The on_stop_play handlers wired in
 * Start read the name of the sequence that just ended and pick the next state. OnUIPress turns
 * taps on the door, exit and screwdriver images into states, depending on mState. Progress that
 * must outlast the screen (left door opened, toilet paper given, screwdriver taken, wheel won) is
 * written to GameManager's screen7State and to ItemsManager. A riddle mini-game shuffles the
 * riddles table, picks riddles by difficulty, reveals their images with a coroutine, and checks
 * taps on four option images against the riddle's solutionIndex. OnStartScreen and SetState rely
 * on the objects and handlers that Start sets up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using GAF.Core;
using GAFInternal.Core;
using DG.Tweening;
using System.Collections.Generic;

public class Screen7Manager : ScreenBaseScript
{

	/// <summary>
	/// One riddle entry. solutionIndex is the 1-based number (1 to 4) of the correct option image
	/// and is compared with the digit read from the tapped option's name. folderIndex forms the
	/// sprite names inside the folder chosen by type. difficaulty is what RiddleHelperGetNextIndex
	/// matches on.
	/// </summary>
	public class RiddleClass
	{
		public enum DifficaultyEnum
		{
			Easy = 1,
			Medium = 2,
			Hard = 3
		}

		/// <summary>
		/// The type selects the sprite folder (TypeForth or TypeCouples), the number of small
		/// images (three or two), and the sequence names ("riddle"/"riddle_out" or
		/// "riddle_2"/"riddle2_out").
		/// </summary>
		public enum TypeRiddle
		{
			Forth = 0,
			Coupls = 1
		}

		public int solutionIndex;
		public DifficaultyEnum difficaulty;
		public TypeRiddle type;
		public int folderIndex;
	}


	/************** screen vars **************/
	private RiddleClass[] riddles;

	/// <summary>
	/// States that end with an animation are left through the on_stop_play handlers. The idle
	/// states (ReadyOnScreen, ReadyNearRightDoor, ReadyNearLeftDoor, FacingToiletB, InToilet,
	/// WaitForRiddle) show hotspots and wait for OnUIPress.
	/// </summary>
	private enum SCREEN_STATE
	{
		None,
		ShowRedLight,
		WalkIn,
		ReadyOnScreen,
		WalkToiletA,
		ReadyNearRightDoor,
		KnockOnToilet,
		WalkToiletB,
		ReadyNearLeftDoor,
		TryOpenOOO,
		OpenLeftDoor,
		FacingToiletB,
		FlushEmpty,
		ExitLeft,
		ThrowToiletPaper,
		WaitForRiddle,
		FlushWater,
		InToilet,
		TakeScrewDriver,
		WonRiddleGame,
		GetOutOfLeftToilet,
		WalkInFromPipeRoom,
		WaitingForPayment,
		ShowRiddleTutorial,
		StartRiddle
	}
	/// <summary>
	/// Starts as None, the first enum member. SetState assigns it only after its switch, so each
	/// case can read the state being left.
	/// </summary>
	private SCREEN_STATE mState;

	//animations
	private GAFBakedMovieClip mRedGAFMovieClip;
	private GAFBakedMovieClip mHeroGAFMovieClip;
	private GAFBakedMovieClip mToiletBGAFMovieClip;
	private GAFBakedMovieClip mThreeGAFMovieClip;
	private GAFBakedMovieClip mDoorBGAFMovieClip;
	private GAFBakedMovieClip mBubblesBGAFMovieClip;
	/// <summary>
	/// Plays "V" or "X" after an option is tapped. Its MeshRenderer is turned off at every other
	/// time, so the mark appears only while that sequence plays.
	/// </summary>
	private GAFBakedMovieClip mXVGAFMovieClip;

	//UI
	private GameObject mUIDoorRightImage;
	private GameObject mUIDoorLeftImage;
	private GameObject mUIDoorOOOImage;
	private GameObject mUIExitLeftImage;
	private GameObject mUIScrewDriverImage;

	/// <summary>
	/// Hidden in Start and shown only when ReadyOnScreen takes its paid branch.
	/// </summary>
	private GameObject mEnterDoor;

	//riddle
	private Image[] mRiddleForthImages;
	/// <summary>
	/// Two small images for Coupls riddles, against three for Forth riddles.
	/// </summary>
	private Image[] mRiddleCouplesImages;
	private Image mRiddleBigImage;
	private GameObject mRiddleCanvas;
	private GameObject mRiddleOptionsGroup;
	/// <summary>
	/// Four tappable answer images. Array slot i corresponds to option number i+1, which is the
	/// same numbering solutionIndex uses.
	/// </summary>
	private Image[] mRiddleOptions;
	/// <summary>
	/// Set as a side effect of RiddleHelperGetNextIndex. Both ContinueRiddlesGame and the X/V
	/// handler read it afterwards.
	/// </summary>
	private RiddleClass.TypeRiddle mCurrentRiddleType;
	/// <summary>
	/// A position in the shuffled riddles array, not a folderIndex.
	/// </summary>
	private int mCurrentRiddleIndex;
	/// <summary>
	/// The current run of correct answers. It is reset to 0 by StartRiddle and by any wrong pick,
	/// and it decides the next riddle's difficulty and when the game is won.
	/// </summary>
	private int mNumOfRiddlesSolved;



	/************** screen functions **************/
	// Use this for initialization
	void Start ()
	{
		mScreenIndex = 8;

		// 30 entries: 14 Forth and 16 Coupls. By difficulty there are 13 Easy, 12 Medium and 5
		// Hard, and every Hard entry is Forth. folderIndex values repeat across the two types
		// because each type has its own sprite folder. Entry order has no effect because
		// StartRiddle shuffles the array before each game.
		riddles = new Screen7Manager.RiddleClass[]
		{
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=1, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 1},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=2, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 2},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=3, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 3},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=1, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 4},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=1, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 5},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=3, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 6},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=1, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 7},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=4, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 8},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=1, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 9},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=3, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Hard, folderIndex = 10},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=1, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Hard, folderIndex = 11},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=3, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Hard, folderIndex = 12},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=4, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Hard, folderIndex = 13},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Forth, solutionIndex=2, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Hard, folderIndex = 14},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=2, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 1},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=3, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 2},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=3, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 3},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=2, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 4},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=3, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 5},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=1, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 6},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=3, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 7},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=2, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 8},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=3, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 9},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=2, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 10},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=2, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 11},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=1, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 12},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=2, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 13},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=1, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 14},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=3, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Easy, folderIndex = 15},
			new Screen7Manager.RiddleClass {type = Screen7Manager.RiddleClass.TypeRiddle.Coupls, solutionIndex=2, difficaulty = Screen7Manager.RiddleClass.DifficaultyEnum.Medium, folderIndex = 16}
		};

		InitBaseScript ();

		
		// GameObject.Find returns only active objects. Every object looked up here must therefore
		// be active when Start runs, or the later SetActive and GetComponent calls receive null.
		mUIDoorRightImage = GameObject.Find ("UIDoorRightImage");
		mUIDoorLeftImage = GameObject.Find ("UIDoorLeftImage");
		mUIDoorOOOImage = GameObject.Find ("UIDoorOOOImage");
		mUIExitLeftImage = GameObject.Find ("UI_ALExitLeftImage");
		mUIScrewDriverImage = GameObject.Find ("UIScrewDriverImage");

		mEnterDoor = GameObject.Find ("enter_door");
		// Stays hidden until the screen is ready for input.
		mEnterDoor.SetActive (false);

		//riddles
		mRiddleForthImages = new Image[3];
		for (int i=0; i<mRiddleForthImages.Length; i++)
		{
			// Finds Riddle1Image1 to Riddle1Image3.
			mRiddleForthImages [i] = (GameObject.Find ("Riddle1Image" + (i + 1))).GetComponent<Image> ();
		}

		mRiddleCouplesImages = new Image[2];
		for (int i=0; i<mRiddleCouplesImages.Length; i++)
		{
			// Finds Riddle2Image1 and Riddle2Image2.
			mRiddleCouplesImages [i] = (GameObject.Find ("Riddle2Image" + (i + 1))).GetComponent<Image> ();
		}

		mRiddleBigImage = (GameObject.Find ("RiddleBigImage")).GetComponent<Image> ();


		//options
		mRiddleOptions = new Image[4];
		// Each option object needs an EventTrigger component already attached. The names
		// RiddleOption1Image to RiddleOption4Image matter, because OnPointerDownDelegate reads the
		// option number from the character at position 12 of the name.
		for (int i = 0; i < 4; i++) 
		{
			GameObject o = GameObject.Find ("RiddleOption" + (i+1) + "Image");
			mRiddleOptions [i] = o.GetComponent<Image> ();
					
			EventTrigger trigger = o.GetComponent<EventTrigger> ();
			EventTrigger.Entry entry = new EventTrigger.Entry ();
			entry.eventID = EventTriggerType.PointerDown;
			// The PointerDown entry passes BaseEventData, so it is cast to PointerEventData before
			// the handler runs.
			entry.callback.AddListener ((UnityEngine.EventSystems.BaseEventData data) => { OnPointerDownDelegate((PointerEventData)data); });
			trigger.triggers.Add (entry);
		}

		mRiddleOptionsGroup = GameObject.Find ("RiddleOptions");

		mRiddleCanvas = GameObject.Find ("RiddleCanvas");
		// The canvas is hidden only after the lookups above, because GameObject.Find skips
		// inactive objects. ContinueRiddlesGame shows it again for each round.
		mRiddleCanvas.SetActive (false);



		//animations
		mRedGAFMovieClip = GameObject.Find("red7_baked").GetComponent<GAFBakedMovieClip>();
		mHeroGAFMovieClip = GameObject.Find("hero7b_baked").GetComponent<GAFBakedMovieClip>();
		
		mToiletBGAFMovieClip = GameObject.Find("toilet_B7_baked").GetComponent<GAFBakedMovieClip>();
		mThreeGAFMovieClip = GameObject.Find("three7c_baked").GetComponent<GAFBakedMovieClip>();
		mDoorBGAFMovieClip = GameObject.Find("door_B7_baked").GetComponent<GAFBakedMovieClip>();
		mBubblesBGAFMovieClip = GameObject.Find("bubbles7c_baked").GetComponent<GAFBakedMovieClip>();
		mXVGAFMovieClip = GameObject.Find ("X_V7a_baked").GetComponent<GAFBakedMovieClip>();

		// The X/V mark is hidden until an option is picked.
		mXVGAFMovieClip.GetComponent<MeshRenderer> ().enabled = false;

		// Decides what follows a riddle round. After "riddle_out" or "riddle2_out", a streak that
		// has reached NUM_OF_RIDDLES_TO_PASS_IN_SCREEN7 wins the game. Any other positive streak
		// starts the next round, and a zero streak (a wrong pick) plays the "wrong" bubble. For
		// example, with a required count of 4, correct picks raise the streak to 1, 2 and 3, and
		// each of those continues; the fourth makes it 4 and goes to WonRiddleGame.
		mBubblesBGAFMovieClip.on_stop_play += (IGAFMovieClip movieClip) => 
		{
			// Gets the name of the sequence that just stopped. Every handler below branches on
			// this name.
			var lastSequence = (movieClip as IGAFBaseClip).sequenceIndexToName((movieClip as IGAFBaseClip).getCurrentSequenceIndex());

			mXVGAFMovieClip.GetComponent<MeshRenderer> ().enabled = false;

			// mNumOfRiddlesSolved was already updated in OnPointerDownDelegate before the X/V clip
			// and this bubble-out finished.
			if (lastSequence == "riddle_out" || lastSequence == "riddle2_out")
			{
				if (mNumOfRiddlesSolved > 0)
				{
					if (mNumOfRiddlesSolved == AppConfigurationScript.NUM_OF_RIDDLES_TO_PASS_IN_SCREEN7)
					{
						Debug.Log ("Won all riddle games");
						Singleton<SocialServicesHelper>.Instance.MarkAchievment("YOUR_RIDDLER_ACHIEVEMENT_ID", 100d);

						SetState(SCREEN_STATE.WonRiddleGame);
					}
					else
					{
						ContinueRiddlesGame();
					}
				}
				else
				{
					mBubblesBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mBubblesBGAFMovieClip.setSequence("wrong", true);
				}
			} 
			else if (lastSequence == "wrong") 
			{
				// After a loss the hero returns to the right-door idle. Because the toilet paper
				// item is gone by then, the next right-door tap goes to KnockOnToilet's paper
				// branch. From there the path runs knock end, then WaitForRiddle, then a tap, then
				// ShowRiddleTutorial, then "Vx4", and finally a freshly shuffled StartRiddle.
				SetState (SCREEN_STATE.ReadyNearRightDoor);
			} 
			else if (lastSequence == "Vx4") 
			{
				// The end of the "Vx4" tutorial bubble is what starts the riddle game.
				SetState (SCREEN_STATE.StartRiddle);
			} 
		};

		// Runs when the X/V mark finishes. It hides the mark and the riddle canvas, then plays the
		// bubble-out that matches mCurrentRiddleType. The bubbles handler above then chooses among
		// win, next round or failure.
		mXVGAFMovieClip.on_stop_play += (IGAFMovieClip movieClip) => 
		{
			var lastSequence = (movieClip as IGAFBaseClip).sequenceIndexToName((movieClip as IGAFBaseClip).getCurrentSequenceIndex());
			mXVGAFMovieClip.GetComponent<MeshRenderer> ().enabled = false;
			mRiddleCanvas.SetActive (false);

			if (lastSequence == "X") 
			{
				// On a wrong pick, the three clip also plays its "wrong" reaction.
				mThreeGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mThreeGAFMovieClip.setSequence("wrong", true);

				mBubblesBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				// The out sequence matches the current type, as in the "V" branch below; the
				// bubbles handler treats both names alike.
				if (mCurrentRiddleType == RiddleClass.TypeRiddle.Forth)
				{
					mBubblesBGAFMovieClip.setSequence("riddle_out", true);
				}
				else
				{
					mBubblesBGAFMovieClip.setSequence("riddle2_out", true);
				}
			} 
			else if (lastSequence == "V") 
			{
				mBubblesBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				if (mCurrentRiddleType == RiddleClass.TypeRiddle.Forth)
				{
					mBubblesBGAFMovieClip.setSequence("riddle_out", true);
				} 
				else 
				{
					mBubblesBGAFMovieClip.setSequence("riddle2_out", true);
				}
			} 
		};
		
		// Plays only on the first visit. Its end starts the hero's entrance.
		mRedGAFMovieClip.on_stop_play  += (IGAFMovieClip movieClip) => 
		{
			var lastSequence = (movieClip as IGAFBaseClip).sequenceIndexToName((movieClip as IGAFBaseClip).getCurrentSequenceIndex());
			
			if (lastSequence == "red_toilet") 
			{
				SetState (SCREEN_STATE.WalkIn);
			}
		};
		
		// Both flush sequences end in InToilet. FlushWater always sets this clip to "walk_flash"
		// and changes only the hero's sequence.
		mToiletBGAFMovieClip.on_stop_play  += (IGAFMovieClip movieClip) => 
		{
			var lastSequence = (movieClip as IGAFBaseClip).sequenceIndexToName((movieClip as IGAFBaseClip).getCurrentSequenceIndex());
			
			if (lastSequence == "walk_flash")
			{
				SetState(SCREEN_STATE.InToilet);
			} 
			else if (lastSequence == "flash_again")
			{
				SetState(SCREEN_STATE.InToilet);
			}
		};
		
		// The main driver of the screen. Most hero sequences end by moving to an idle state next
		// to the door where the hero now stands.
		mHeroGAFMovieClip.on_stop_play  += (IGAFMovieClip movieClip) => 
		{
			var lastSequence = (movieClip as IGAFBaseClip).sequenceIndexToName((movieClip as IGAFBaseClip).getCurrentSequenceIndex());

			if (lastSequence == "enter") 
			{
				SetState (SCREEN_STATE.ReadyOnScreen);
			} 
			else if (lastSequence == "walk_toiletA")
			{
				SetState(SCREEN_STATE.ReadyNearRightDoor);
			} 
			else if (lastSequence == "start_to_toilet_B")
			{
				SetState(SCREEN_STATE.ReadyNearLeftDoor);
			} 
			else if (lastSequence == "idleB_idleA")
			{
				SetState(SCREEN_STATE.ReadyNearRightDoor);
			} 
			else if (lastSequence == "knock")
			{
				// Once the paper has been given, a knock leads to WaitForRiddle, where the next
				// right-door tap opens the riddle tutorial. Without the paper, a knock leads back
				// to the idle state.
				if (Singleton<GameManager>.Instance.screen7State.AlreadyGaveToiletPaper)
				{
					SetState(SCREEN_STATE.WaitForRiddle);
				} 
				else 
				{
					SetState(SCREEN_STATE.ReadyNearRightDoor);
				}
			} 
			else if (lastSequence == "walk_toilet_B")
			{
				SetState(SCREEN_STATE.ReadyNearLeftDoor);
			} 
			else if (lastSequence == "no")
			{
				SetState(SCREEN_STATE.ReadyOnScreen);
			} 
			else if (lastSequence == "toliet_B_open")
			{
				SetState(SCREEN_STATE.FacingToiletB);
			} 
			else if (lastSequence == "flash_empty")
			{
				SetState(SCREEN_STATE.FacingToiletB);
			} 
			else if (lastSequence == "paper")
			{
				SetState(SCREEN_STATE.WaitForRiddle);
			} 
			else if (lastSequence == "take_2")
			{
				// The screwdriver is added to the inventory and flagged when the take_2 animation
				// ends, not when it is tapped.
				Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S7_ScrewDriver);
				Singleton<GameManager>.Instance.screen7State.AlreadyGotScrewDriver = true;

				SetState(SCREEN_STATE.ReadyNearLeftDoor);
			} 
			else if (lastSequence == "win") 
			{
				// The wheel reward. Because GotWheel is now true, every later idle state hides the
				// right-door hotspot.
				Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S7_Wheel);
				Singleton<GameManager>.Instance.screen7State.GotWheel = true;

				mThreeGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mThreeGAFMovieClip.setSequence("idle_win", true);

				Singleton<ScreensManager>.Instance.EnableSelfieImage (true, 4);

				SetState(SCREEN_STATE.ReadyNearRightDoor);
			} 
			else if (lastSequence == "idleA_out" || lastSequence == "idleB_out" || lastSequence == "start_to_exit") 
			{	
				// Stops the looping walk sound started by PlaySound2 and reports that the screen
				// has finished. All three exit animations end here.
				Singleton<AudioManager>.Instance.StopSound2();
				SendScreenFinishedEvent(false, 9, true);
			} 
			else if (lastSequence == "idleWater_idleB") 
			{
				SetState(SCREEN_STATE.ReadyNearLeftDoor);
			} 
			else if (lastSequence == "in_from_pipeRoom")
			{
				SetState(SCREEN_STATE.ReadyNearLeftDoor);
			}
		};

		// The "paper" sequence is started both by ThrowToiletPaper and by KnockOnToilet after the
		// paper has been given. Afterwards the three clip loops "idle".
		mThreeGAFMovieClip.on_stop_play  += (IGAFMovieClip movieClip) => 
		{
			var lastSequence = (movieClip as IGAFBaseClip).sequenceIndexToName((movieClip as IGAFBaseClip).getCurrentSequenceIndex());

			if (lastSequence == "paper")
			{
				mThreeGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mThreeGAFMovieClip.setSequence("idle", true);
			} 
		};
		
		StartCommon ();
	}

	/// <summary>
	/// On the first visit it sends analytics, starts the screen timer, clears the flag and goes
	/// ShowRedLight, then WalkIn, then ReadyOnScreen. On later visits the red clip is hidden and
	/// the hero always walks in from the pipe room, ending in ReadyNearLeftDoor.
	/// </summary>
	public override void OnStartScreen()
	{
		HandleMarksOnUI ();
		TurnOffAllMarks ();

		mBackgroundImage.SetActive (true);

		//first time on screen
		if (Singleton<GameManager>.Instance.screen7State.FirstTimeOnScreen)
		{
			Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);

			Singleton<GameManager>.Instance.screenTimeCounter = Time.time;
			Singleton<GameManager>.Instance.screen7State.FirstTimeOnScreen = false;
			SetState(SCREEN_STATE.ShowRedLight);

			Singleton<AudioManager>.Instance.PlayBackgroundMusicScreen(-1, 1f, true);
		}
		else
		{
			mRedGAFMovieClip.gameObject.SetActive(false);

			//Hero is outside
			if (Singleton<GameManager>.Instance.screen7State.IsLeftDoorOpen)
			{
				mDoorBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				// Plays the door-opening sequence at 500 fps, so the door shows as already open
				// almost at once. OpenLeftDoor sets the rate back to 25 for normal playback.
				mDoorBGAFMovieClip.settings.targetFPS = 500;
				mDoorBGAFMovieClip.setSequence("toliet_B_open", true);

				SetState(SCREEN_STATE.WalkInFromPipeRoom);
			}
			else
			{
				SetState(SCREEN_STATE.WalkInFromPipeRoom);
			}
		}
	}


	/// <summary>
	/// Handler for "event__ucPart2P", registered by ReadyOnScreen's unpaid branch. It unsubscribes
	/// first so later events of that name do not run it again. Moving from WaitingForPayment to
	/// ReadyOnScreen makes SetState check part2Open once more.
	/// </summary>
	private void OnUserCompletedPart2Purchuase (object obj)
	{
		Singleton<EventManagerScript>.Instance.StopListening("event__ucPart2P", OnUserCompletedPart2Purchuase);

		SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN7__AFTER_PURCHASE, 0);

		SetState(SCREEN_STATE.ReadyOnScreen);
	}


	/// <summary>
	/// Requests for the current state are ignored, so repeating a request neither restarts an idle
	/// loop nor replays a sound. The switch uses mState as the previous state, and mState is
	/// assigned only after the switch. One follow-up state can be chained through stateToFire.
	/// </summary>
	private void SetState(SCREEN_STATE newState)
	{
		if (mState != newState)
		{
			Debug.Log("Screen state from: " + mState + " to: " + newState);

			// None means there is no chained state.
			SCREEN_STATE stateToFire = SCREEN_STATE.None;

			switch(newState)
			{
			case SCREEN_STATE.WaitingForPayment:
			{
				ShowONGoingAnimation();
				break;
			}

			case SCREEN_STATE.ShowRedLight:
			{
				ShowONGoingAnimation();

				mRedGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mRedGAFMovieClip.setSequence("red_toilet", true);

//sound
				Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_red);

				break;
			}

			case SCREEN_STATE.WalkIn:
			{
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("enter", true);

				break;
			}

			case SCREEN_STATE.ReadyOnScreen:
			{
				// Unpaid players get the BuyMoreContentCanvas loaded from Resources and set to
				// Chapter2. The state then chains to WaitingForPayment, which keeps the
				// ongoing-animation overlay up until the purchase event arrives.
				if (Singleton<GameManager>.Instance.playerData.payment.part2Open == false)
				{
					Singleton<EventManagerScript>.Instance.StartListening("event__ucPart2P", OnUserCompletedPart2Purchuase);
					
					GameObject UIObject = Object.Instantiate(Resources.Load("BuyMoreContentCanvas", typeof(GameObject))) as GameObject;
					BuyMoreContentCanvasScript buyMoreContentScript = UIObject.GetComponent<BuyMoreContentCanvasScript>();
					buyMoreContentScript.mChapter = BuyMoreContentCanvasScript.ChapterTypeEnum.Chapter2;

					stateToFire = SCREEN_STATE.WaitingForPayment;
				}
				else
				{
					// The paid branch shows every hotspot, including the OOO door and the enter
					// door.
					mUIDoorOOOImage.SetActive(true);
					mUIDoorRightImage.SetActive(true);
					mUIDoorLeftImage.SetActive(true);
					mUIExitLeftImage.SetActive(true);
					mEnterDoor.SetActive(true);

					HideOnGoingAnimation();
				}

				break;
			}

			case SCREEN_STATE.WalkToiletA:
			{
				ShowONGoingAnimation();

				Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s7_hero_walk, true);
				
				// The walk animation depends on where the hero stands: from ReadyOnScreen the full
				// walk plays, and from the left-door states the "idleB_idleA" transition plays.
				// Both end in ReadyNearRightDoor.
				if (mState == SCREEN_STATE.ReadyOnScreen)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("walk_toiletA", true);
				}
				else if (mState == SCREEN_STATE.ReadyNearLeftDoor || mState == SCREEN_STATE.FacingToiletB)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("idleB_idleA", true);
				}

				break;
			}

			case SCREEN_STATE.ReadyNearRightDoor:
			{
				// Stops the looping walk sound that was started by the walking states.
				Singleton<AudioManager>.Instance.StopSound2();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mHeroGAFMovieClip.setSequence("idle_A", true);

				// The right-door hotspot is hidden once the wheel has been won.
				mUIDoorRightImage.SetActive(!Singleton<GameManager>.Instance.screen7State.GotWheel);
				mUIDoorLeftImage.SetActive(true);
				mUIExitLeftImage.SetActive(true);

				HideOnGoingAnimation();

				break;
			}

			case SCREEN_STATE.KnockOnToilet:
			{
				ShowONGoingAnimation();

				// After the paper has been given, the three clip answers with "paper". Before
				// that, a knock plays the knock reactions on the three and bubbles clips.
				if (Singleton<GameManager>.Instance.screen7State.AlreadyGaveToiletPaper)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("knock", true);

					mThreeGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mThreeGAFMovieClip.setSequence("paper", true);

					SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN7__KNOCK_ON_RIGHT_DOOR_NEED_PAPER, 0);

//sound
					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s7_knock_and_open);
				}
				else
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("knock", true);

					mThreeGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mThreeGAFMovieClip.setSequence("knock", true);

					mBubblesBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mBubblesBGAFMovieClip.setSequence("knock", true);

					SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN7__KNOCK_ON_RIGHT_DOOR, 0);

//sound
					Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_knock);
				}

				break;
			}

			case SCREEN_STATE.WalkToiletB:
			{
				ShowONGoingAnimation();

				Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s7_hero_walk, true);

				// From the right door the hero plays "walk_toilet_B", and from the screen entry it
				// plays "start_to_toilet_B". Both end in ReadyNearLeftDoor.
				if (mState == SCREEN_STATE.ReadyNearRightDoor)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("walk_toilet_B", true);
				}
				else if (mState == SCREEN_STATE.ReadyOnScreen)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("start_to_toilet_B", true);
				}

				break;
			}

			case SCREEN_STATE.ReadyNearLeftDoor:
			{
				Singleton<AudioManager>.Instance.StopSound2();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mHeroGAFMovieClip.setSequence("idle_toilet_B", true);

				mUIDoorRightImage.SetActive(!Singleton<GameManager>.Instance.screen7State.GotWheel);
				// The left-door hotspot is hidden once the screwdriver is held or has already been
				// taken.
				mUIDoorLeftImage.SetActive(!Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S7_ScrewDriver) && !Singleton<GameManager>.Instance.screen7State.AlreadyGotScrewDriver);
				mUIExitLeftImage.SetActive(true);

				HideOnGoingAnimation();

				break;
			}

			case SCREEN_STATE.TryOpenOOO:
			{
				ShowONGoingAnimation();
				
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("no", true);
			
				break;
			}

			case SCREEN_STATE.OpenLeftDoor:
			{
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("toliet_B_open", true);

				// Normal playback speed, after the 500 fps jump that OnStartScreen may have used.
				mDoorBGAFMovieClip.settings.targetFPS = 25;
				mDoorBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mDoorBGAFMovieClip.setSequence("toliet_B_open", true);

				// Saved now, so later visits restore the open door in OnStartScreen and skip this
				// state on the next left-door tap.
				Singleton<GameManager>.Instance.screen7State.IsLeftDoorOpen = true;

				SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN7__OPEN_LEFT_DOOR, 0);

//sound
				Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_open_toilet_b);

				break;
			}

			case SCREEN_STATE.FacingToiletB:
			{
				mUIDoorLeftImage.SetActive(true);
				mUIDoorRightImage.SetActive(!Singleton<GameManager>.Instance.screen7State.GotWheel);
				mUIExitLeftImage.SetActive(true);

				HideOnGoingAnimation();

				break;
			}

			case SCREEN_STATE.FlushEmpty:
			{
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("flash_empty", true);

				mToiletBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mToiletBGAFMovieClip.setSequence("flash_empty", true);

				SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN7__FLUSH_EMPTY, 0);

//sound
				Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_toilet_flush_empty);

				break;
			}

			case SCREEN_STATE.ExitLeft:
			{
				ShowONGoingAnimation();

				Singleton<ScreensManager>.Instance.EnableSelfieImage(false);

				Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s7_hero_walk, true);
				
				// The exit animation is chosen by where the hero stands. The hero handler treats
				// the end of any of the three as the end of the screen.
				if (mState == SCREEN_STATE.ReadyNearLeftDoor || mState == SCREEN_STATE.FacingToiletB)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("idleB_out", true);
				}
				else if (mState == SCREEN_STATE.ReadyNearRightDoor || mState == SCREEN_STATE.WaitForRiddle)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("idleA_out", true);
				}
				else if (mState == SCREEN_STATE.ReadyOnScreen)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("start_to_exit", true);
				}
				
				break;
			}

			case SCREEN_STATE.ThrowToiletPaper:
			{
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("paper", true);

				mThreeGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mThreeGAFMovieClip.setSequence("paper", true);

				// The flag is set and the item removed when the throw starts. After this,
				// right-door taps go to KnockOnToilet's paper branch, because the item check in
				// OnUIPress fails.
				Singleton<GameManager>.Instance.screen7State.AlreadyGaveToiletPaper = true;
				Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S7_ToiletPaper);

				Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_throw_paper);

				break;
			}

			case SCREEN_STATE.WaitForRiddle:
			{
				mUIDoorRightImage.SetActive (true);
				mUIExitLeftImage.SetActive(true);

				HideOnGoingAnimation();

				break;
			}

			case SCREEN_STATE.ShowRiddleTutorial:
			{
				ShowONGoingAnimation();

				mBubblesBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mBubblesBGAFMovieClip.setSequence("Vx4", true);

				mThreeGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mThreeGAFMovieClip.setSequence("Vx4", true);


//sound
				Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s7_vx4, false, 0.5f);

				break;
			}

			case SCREEN_STATE.StartRiddle:
			{
				// Makes riddles.Length * 2 random swaps (60 with 30 entries); a swap may pick the
				// same slot twice. The new order changes which riddle each difficulty position in
				// ContinueRiddlesGame returns.
				for (int i = 0; i < riddles.Length*2; i++)
				{
					int index1 = UnityEngine.Random.Range(0, riddles.Length);
					int index2 = UnityEngine.Random.Range(0, riddles.Length);
					
					RiddleClass tempRiddle;
					tempRiddle = riddles[index1];
					riddles[index1] = riddles[index2];
					riddles[index2] = tempRiddle;
				}

				// A new game always starts from a zero streak. mState then stays StartRiddle
				// through every round until the game is won or lost.
				mNumOfRiddlesSolved = 0;

				TurnOffAllMarks ();
				ContinueRiddlesGame ();

				SetPicHintActive (false);
				SetBinocularHintActive (false);

				SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN7__START_RIDDLE_GAME, 0);
				
				break;
			}

			case SCREEN_STATE.FlushWater:
			{
				ShowONGoingAnimation();

				// The screwdriver hotspot appears when a flush starts. InToilet hides it again, so
				// it can be tapped only while the flush plays.
				mUIScrewDriverImage.SetActive(true);

				// Flushing again from inside plays "flash_again". From outside, the hero plays
				// "walk_flash".
				if (mState == SCREEN_STATE.InToilet)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("flash_again", true);
					
					mToiletBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mToiletBGAFMovieClip.setSequence("walk_flash", true);

					Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_flush_water);
				}
				else
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("walk_flash", true);

					mToiletBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mToiletBGAFMovieClip.setSequence("walk_flash", true);

					Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_walk_and_flush);
				}

				break;
			}

			case SCREEN_STATE.InToilet:
			{
				mUIScrewDriverImage.SetActive(false);
				mUIDoorLeftImage.SetActive(true);
				mUIDoorRightImage.SetActive(!Singleton<GameManager>.Instance.screen7State.GotWheel);
				mUIExitLeftImage.SetActive(true);

				HideOnGoingAnimation();

				break;
			}

			case SCREEN_STATE.TakeScrewDriver:
			{
				ShowONGoingAnimation();

				mUIScrewDriverImage.SetActive(false);

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("take_2", true);
				
				mToiletBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mToiletBGAFMovieClip.setSequence("take_2", true);

				SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN7__TOOK_SCREWSRIVER, 0);

//sound
				Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_take_screw);

				break;
			}

			case SCREEN_STATE.WonRiddleGame:
			{
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("win", true);

				mThreeGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mThreeGAFMovieClip.setSequence("win", true);

				SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN7__WON_RIDDLE_GAME, 0);

//sound
				Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_riddle_win);

				break;
			}

			case SCREEN_STATE.GetOutOfLeftToilet:
			{
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				// Its end returns the hero to ReadyNearLeftDoor.
				mHeroGAFMovieClip.setSequence("idleWater_idleB", true);

				break;
			}

			case SCREEN_STATE.WalkInFromPipeRoom:
			{
				ShowONGoingAnimation();
				Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_s7_hero_walk, true);

				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("in_from_pipeRoom", true);

				break;
			}



			default:
			{
				break;
			}
			}



			// Assigned before the hint checks and the chained call, so both see the new state.
			mState = newState;

			CheckPicHintActivation();
			CheckBHintActivation();
		
			if (stateToFire != SCREEN_STATE.None)
			{
				// Recursive call for a chained state. The guard at the top passes because mState
				// was just changed.
				SetState(stateToFire);
			}
		}
	}


	//buttons function
	public override void OnUIPress(GameObject UIObject)
	{
		// Its "no" animation ends back in ReadyOnScreen.
		if (UIObject.Equals(mUIDoorOOOImage))
		{
			SetState(SCREEN_STATE.TryOpenOOO);
		}
		else if (UIObject.Equals(mUIDoorRightImage))
		{
			// This check stands outside the else-if chain below. Once it moves to WalkToiletA,
			// none of the chain's conditions match, so one tap cannot trigger two transitions.
			if (mState == SCREEN_STATE.ReadyOnScreen)
			{
				SetState(SCREEN_STATE.WalkToiletA);
			}

			if (mState == SCREEN_STATE.WaitForRiddle)
			{
				SetState(SCREEN_STATE.ShowRiddleTutorial);
			}
			else if (mState == SCREEN_STATE.ReadyNearRightDoor)
			{
				if (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S7_ToiletPaper))
				{
					SetState(SCREEN_STATE.ThrowToiletPaper);
				}
				else
				{
					SetState(SCREEN_STATE.KnockOnToilet);
				}
			}
			else if (mState == SCREEN_STATE.ReadyNearLeftDoor || mState == SCREEN_STATE.FacingToiletB)
			{
				SetState(SCREEN_STATE.WalkToiletA);
			}
			else if (mState == SCREEN_STATE.InToilet)
			{
				SetState(SCREEN_STATE.GetOutOfLeftToilet);
			}
		}
		else if (UIObject.Equals(mUIDoorLeftImage))
		{
			if (mState == SCREEN_STATE.ReadyOnScreen)
			{
				SetState(SCREEN_STATE.WalkToiletB);
			}
			else if (mState == SCREEN_STATE.ReadyNearRightDoor)
			{
				SetState(SCREEN_STATE.WalkToiletB);
			}
			else if (mState == SCREEN_STATE.ReadyNearLeftDoor)
			{
				// A closed left door opens first. An open door flushes with water if the pipe-room
				// water (screen8State.WaterIsOpen) is on, and flushes empty otherwise.
				if (Singleton<GameManager>.Instance.screen7State.IsLeftDoorOpen)
				{
					if (Singleton<GameManager>.Instance.screen8State.WaterIsOpen)
					{
						SetState(SCREEN_STATE.FlushWater);
					}
					else
					{
						SetState(SCREEN_STATE.FlushEmpty);
					}
				}
				else
				{
					SetState(SCREEN_STATE.OpenLeftDoor);
				}
			}
			else if (mState == SCREEN_STATE.FacingToiletB)
			{
				if (Singleton<GameManager>.Instance.screen8State.WaterIsOpen)
				{
					SetState(SCREEN_STATE.FlushWater);
				}
				else
				{
					SetState(SCREEN_STATE.FlushEmpty);
				}
			}
			else if (mState == SCREEN_STATE.InToilet)
			{
				SetState(SCREEN_STATE.FlushWater);
			}
		}
		else if (UIObject.Equals(mUIExitLeftImage))
		{
			// Inside the toilet the exit hotspot only steps back out. Everywhere else it leaves
			// the screen.
			if (mState == SCREEN_STATE.InToilet)
			{
				SetState(SCREEN_STATE.GetOutOfLeftToilet);
			}
			else
			{
				SetState(SCREEN_STATE.ExitLeft);
			}
		}
		else if (UIObject.Equals(mUIScrewDriverImage))
		{
			SetState(SCREEN_STATE.TakeScrewDriver);
		}
	}




	




	//riddle functions
	private void ContinueRiddlesGame()
	{
		// Starts one riddle round. It resets the option overlays, picks a riddle by streak, loads
		// its sprites, starts the matching animations, and hands the reveal to ShowRiddleImages.
		// RiddleHelperGetNextIndex must run before the type check, because it sets
		// mCurrentRiddleType.
		int i;
		SetPicHintActive (false);

		//print screen
		for (i = 0; i < 4; i++)
		{
			// A transparent overlay means the option is live. RiddleGamesMake5050 sets a half-dark
			// overlay to mark an option it has removed.
			mRiddleOptions[i].color = new Color(0, 0, 0, 0);
			mRiddleOptions[i].raycastTarget = true;
		}

		RiddleClass.DifficaultyEnum curDifficaulty;
		// Streak 0 picks the 1st Easy riddle and streak 1 the 2nd Easy; streak 2 picks the 1st
		// Medium and streak 3 the 1st Hard. A streak of 4 or more picks the Easy riddle at that
		// position, so streak 4 gives the 5th Easy. Since every Hard entry is Forth, round four is
		// always a Forth riddle.
		if (mNumOfRiddlesSolved == 2) //starting from 0
		{
			curDifficaulty = RiddleClass.DifficaultyEnum.Medium;
			mCurrentRiddleIndex = RiddleHelperGetNextIndex(curDifficaulty, 0);
		}
		else if (mNumOfRiddlesSolved == 3) //starting from 0
		{
			curDifficaulty = RiddleClass.DifficaultyEnum.Hard;
			mCurrentRiddleIndex = RiddleHelperGetNextIndex(curDifficaulty, 0);	
		}
		else
		{
			curDifficaulty = RiddleClass.DifficaultyEnum.Easy;
			mCurrentRiddleIndex = RiddleHelperGetNextIndex(curDifficaulty, mNumOfRiddlesSolved);
		}
		
		Debug.Log("Current game: " + mNumOfRiddlesSolved + ", Difficaulty: " + curDifficaulty + ", Starting Couple riddle type, riddle index: " + mCurrentRiddleIndex + ", folder index: " + riddles[mCurrentRiddleIndex].folderIndex);

		if (mCurrentRiddleType == RiddleClass.TypeRiddle.Forth)
		{
			for (i = 0; i < mRiddleForthImages.Length; i++)
			{
				// For example, a Forth riddle with folderIndex 7 loads
				// "Riddles/TypeForth/riddle_7_i1" to "_i3", plus "riddle_7_bi" for the big image.
				string spriteName = "riddle_" + riddles[mCurrentRiddleIndex].folderIndex + "_i" + (i + 1);
				// Each image is disabled now and revealed one by one by the coroutine.
				mRiddleForthImages [i].enabled = false;
				mRiddleForthImages [i].sprite = Resources.Load<Sprite> ("Riddles/TypeForth/" + spriteName);
			}
			
			for (i = 0; i < mRiddleCouplesImages.Length; i++)
			{
				mRiddleCouplesImages [i].enabled = false;
			}

			string bigRiddleSpriteName = "riddle_" + riddles[mCurrentRiddleIndex].folderIndex + "_bi";
			mRiddleBigImage.sprite = Resources.Load<Sprite> ("Riddles/TypeForth/" + bigRiddleSpriteName);

			mThreeGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
			mThreeGAFMovieClip.setSequence("riddle", true);
			
			mBubblesBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
			mBubblesBGAFMovieClip.setSequence("riddle", true);

	
			Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_riddle1);
		}
		else if (mCurrentRiddleType == RiddleClass.TypeRiddle.Coupls)
		{
			for (i = 0; i < mRiddleCouplesImages.Length; i++)
			{
				string spriteName = "riddle_" + riddles[mCurrentRiddleIndex].folderIndex + "_i" + (i + 1);
				mRiddleCouplesImages [i].enabled = false;
				mRiddleCouplesImages [i].sprite = Resources.Load<Sprite> ("Riddles/TypeCouples/" + spriteName);
			}
			
			for (i = 0; i < mRiddleForthImages.Length; i++)
			{
				mRiddleForthImages [i].enabled = false;
			}

			string bigRiddleSpriteName = "riddle_" + riddles[mCurrentRiddleIndex].folderIndex + "_bi";
			mRiddleBigImage.sprite = Resources.Load<Sprite> ("Riddles/TypeCouples/" + bigRiddleSpriteName);

			mThreeGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
			mThreeGAFMovieClip.setSequence("riddle_2", true);
			
			mBubblesBGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
			mBubblesBGAFMovieClip.setSequence("riddle_2", true);
		

			Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s7_riddle2);
		}
		
		// The big image, and the options group below, stay hidden until the reveal finishes, so no
		// pick can be made early.
		mRiddleBigImage.enabled = false;

		//DELAY

		mRiddleCanvas.SetActive (true);
		mRiddleOptionsGroup.SetActive (false);

		// The rest of the round runs in the coroutine. The state changes only when an option is
		// tapped.
		StartCoroutine(ShowRiddleImages());
		

	}



	/// <summary>
	/// Reveals the images on a timer: for Forth, after 0.56 s, 0.6 s, 0.8 s and 1.3 s (3.26 s in
	/// total); for Coupls, after 0.6 s, 0.95 s and 1.88 s (3.43 s). It then enables the options and
	/// the picture hint.
	/// </summary>
	private IEnumerator ShowRiddleImages() 
	{
		if (mCurrentRiddleType == RiddleClass.TypeRiddle.Forth)
		{
			yield return new WaitForSeconds(0.56f);
			mRiddleForthImages[0].enabled = true;

			yield return new WaitForSeconds(0.6f);
			mRiddleForthImages[1].enabled = true;

			yield return new WaitForSeconds(0.8f);
			mRiddleForthImages[2].enabled = true;

			yield return new WaitForSeconds(1.3f);
			mRiddleBigImage.enabled = true;
		}
		else if (mCurrentRiddleType == RiddleClass.TypeRiddle.Coupls)
		{

			yield return new WaitForSeconds(0.6f);
			mRiddleCouplesImages[0].enabled = true;
			
			yield return new WaitForSeconds(0.95f);
			mRiddleCouplesImages[1].enabled = true;
			
			yield return new WaitForSeconds(1.88f);
			mRiddleBigImage.enabled = true;
		}

		mRiddleOptionsGroup.SetActive (true);

		// The 50/50 hint becomes available only once the options can be tapped.
		SetPicHintActive (true);
	}



	/**************** hints functions *************/
	private void RiddleGamesMake5050()
	{
		// Row s-1 lists the three wrong option numbers for solution s.
		int[][] answersArr = new int[][]{
			new int[]{2,3,4},
			new int[]{1,3,4},
			new int[]{1,2,4},
			new int[]{1,2,3}
		};

		// The three ways to choose two of those three wrong options.
		int[][] randIndexesArr = new int[][]{
			new int[]{0,1},
			new int[]{0,2},
			new int[]{1,2}
		};

		int solutionIndex = riddles[mCurrentRiddleIndex].solutionIndex;
		int[] tempAnswersArr = answersArr[solutionIndex-1];
		// Random.Range with int arguments excludes the upper bound, so the row is 0, 1 or 2. For
		// example, solution 3 gives {1,2,4}; row 2 ({1,2}) dims options 2 and 4, leaving 1 and 3.
		int[] randIndexes = randIndexesArr[UnityEngine.Random.Range(0, 3)];
		for (int i = 0; i < 2; i++)
		{
			int index = tempAnswersArr[randIndexes[i]];
			// Dimmed options stop taking raycasts, so they cannot be tapped. The next
			// ContinueRiddlesGame or tap resets them.
			mRiddleOptions[index-1].color = new Color(0, 0, 0, 0.5f);
			mRiddleOptions[index-1].raycastTarget = false;
		}
	}


	/// <summary>
	/// Returns the array position of the riddleIndex-th riddle (0-based) of the given difficulty in
	/// the current order, and stores that riddle's type in mCurrentRiddleType. If no match exists
	/// it returns 0 and leaves the type unchanged. For example, with Easy riddles at positions 2, 5
	/// and 9, riddleIndex 1 returns 5.
	/// </summary>
	public int RiddleHelperGetNextIndex(RiddleClass.DifficaultyEnum riddleDifficaulty, int riddleIndex)
	{
		int realIndex = 0;
		int count = 0;
		for (int i = 0; i < riddles.Length; i++)
		{
			if (riddles[i].difficaulty == riddleDifficaulty)
			{
				if (count == riddleIndex)
				{
					mCurrentRiddleType = riddles[i].type;
					realIndex = i;
					break;
				}
				
				count++;
			}
		}
		
		return realIndex;
	}

	

	//detect trigger click
	private void OnPointerDownDelegate (PointerEventData data)
	{
		// A pointer event with nothing under the pointer is ignored.
		if (data.pointerEnter != null) 
		{
			Debug.Log ("OnPointerDownDelegate called. " + data.pointerEnter.gameObject.name);

			// "RiddleOption" is 12 characters long, so the character at position 12 is the option
			// digit: "RiddleOption3Image" gives 3. Only single-digit option numbers fit this
			// scheme.
			string itemName = data.pointerEnter.gameObject.name;

			//itemName = RiddleOption1Image => char index is: 12
			int index = int.Parse (itemName [12].ToString ());
			Debug.Log ("Object index: " + index + ", solution index: " + riddles [mCurrentRiddleIndex].solutionIndex);
				

			//display x/v
			mXVGAFMovieClip.GetComponent<MeshRenderer> ().enabled = true;
			mXVGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
			mRiddleBigImage.enabled = false; 
			// The round number sent is the streak plus one, measured before the streak changes
			// below.
			Singleton<AnalyticsUtils>.Instance.SendRiddleGameProgress((mNumOfRiddlesSolved+1).ToString(), riddles[mCurrentRiddleIndex].difficaulty.ToString(), (index == riddles[mCurrentRiddleIndex].solutionIndex));
				
			//remove all options
			for (int i = 0; i < 4; i++)
			{
				// Clears any 50/50 dimming, and takes no further pick until ContinueRiddlesGame
				// makes the options clickable again at the start of the next round.
				mRiddleOptions[i].color = new Color(0, 0, 0, 0);
				mRiddleOptions[i].raycastTarget = false;
			}
				
			// A correct pick extends the streak and plays "V". A wrong pick zeroes it and plays
			// "X". The X/V handler in Start then decides what follows.
			if (index == riddles [mCurrentRiddleIndex].solutionIndex) 
			{
				Debug.Log ("Won riddle");
				mNumOfRiddlesSolved++;
				mXVGAFMovieClip.setSequence("V", true);
			} 
			else 
			{
				Debug.Log ("Lose riddle");
				mNumOfRiddlesSolved = 0;
				mXVGAFMovieClip.setSequence("X", true);

				Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s7_riddle_wrong);
			}
		}
	}


	//hint is ready, it is used when we want to make touch on toast (because we need to do touch in some screens because of 1\10 hint and 1\10 hint with lock)
	public override int GetPicHintIndex(bool activated)
	{
		// Checks conditions in priority order, and the first match wins; 0 means no hint. During
		// the riddle game (mState StartRiddle) the 50/50 hint takes precedence over all the
		// others.
		int retHintIndex = 0;

		if (mState == SCREEN_STATE.StartRiddle)
		{
			retHintIndex = HintsManager.SCREEN7_RIDDLE_50_50;
		}
		//need take the screwdriver
		else if (Singleton<GameManager>.Instance.screen8State.WaterIsOpen && !Singleton<GameManager>.Instance.screen7State.AlreadyGotScrewDriver)
		{
			retHintIndex = HintsManager.SCREEN7__NEED_TAKE_SCREWDRIVER;
		}
		//use toilet paper
		else if (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S7_ToiletPaper))
		{
			retHintIndex = HintsManager.SCREEN7__NEED_TOILET_PAPER;
		}
		//abstract hint - "what about the water dear friend, what about the water?”
		else if (!Singleton<GameManager>.Instance.screen8State.WaterIsOpen && !Singleton<GameManager>.Instance.screen8State.FirstTimeOnScreen) 
		{
			retHintIndex = HintsManager.SCREEN7__DROP_OF_WATER;
		}
		//open hatch
		else if (Singleton<GameManager>.Instance.screen7State.AlreadyGotScrewDriver && !Singleton<GameManager>.Instance.screen8State.HatchIsOpen)
		{
			retHintIndex = HintsManager.SCREEN7__NEED_OPEN_HATCH;
		}
		else if (Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S7_Wheel))
		{
			retHintIndex = HintsManager.SCREEN7__MAZE_TO_WHEEL;
		}

		return retHintIndex;
	}



	//used to handled pic hint showing - sent from main app
	public override void HandleSelfPicHint(int picHintIndex)
	{
		// The hint is switched off after one use. The next round's ShowRiddleImages turns it back
		// on, and ContinueRiddlesGame clears the dimming.
		if (picHintIndex == HintsManager.SCREEN7_RIDDLE_50_50)
		{
			SetPicHintActive (false);
			RiddleGamesMake5050();
		}
	}


}
