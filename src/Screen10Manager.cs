/*
 * Drives one game screen as a state machine. The hero walks in from the bottom, left or right, and
 * then waits for one of three direction buttons. SetState starts the hero sequences, the red-light
 * sequences on a first bottom entry, and the sounds for each state. The on_stop_play handler set
 * up in Start reacts to each finished sequence by moving to the next state, or by leaving through
 * SendScreenFinishedEvent with a target index, sometimes after setting the entry side of that
 * target screen in the GameManager. mExitDirection carries the chosen exit from a button press,
 * through a shared crawl-out sequence, to its completion branch.
 */
using UnityEngine;
using System;
using Facebook.MiniJSON;
using UnityEngine.UI;
using DG.Tweening;

public class Screen10Manager : ScreenBaseScript
{
	private enum SCREEN_STATE
	{
		None,
		WalkInBottom,
		WalkInFromLeft,
		WalkInFromRight,
		ShowRedLight,

		ReadyOnBottom,
		GoDown,
		GoLeft,
		GoRight,

		ReadyOnLeft,
		ReadyOnRight
	}

	/// <summary>
	/// Read only when p3_left_out or p3_right_out finishes, to pick the screen reached after the
	/// crawl-out.
	/// </summary>
	private enum ExitDirection
	{
		Right,
		Left,
		Bottom
	}

	/// <summary>
	/// Starts at None, the enum's default value, so the first SetState call always goes through.
	/// </summary>
	private SCREEN_STATE		mState;
	private GAF.Core.GAFBakedMovieClip mHeroGAFMovieClip;
	private GAF.Core.GAFBakedMovieClip mRedGAFMovieClip;
	private GameObject 			mUIGoLeftImage;
	private GameObject 			mUIGoDownImage;
	private GameObject 			mUIGoRightImage;

	ExitDirection 				mExitDirection;


	public Screen10Manager():base()
	{
	}

	private void Start() 
	{
		mScreenIndex = 11;

		InitBaseScript();

		mUIGoLeftImage = GameObject.Find("UI_AL10GoLeftImage");
		mUIGoDownImage = GameObject.Find("UI_AD10GoDownImage");
		mUIGoRightImage = GameObject.Find("UI_AR10GoRightImage");

		mHeroGAFMovieClip = (GameObject.Find("hero10_baked")).GetComponent<GAF.Core.GAFBakedMovieClip>();
		mRedGAFMovieClip = (GameObject.Find("red10a_baked")).GetComponent<GAF.Core.GAFBakedMovieClip>();

		// Dispatches on the name of the sequence that just stopped. Each sequence is set to play
		// once, so each one reaches this handler after it finishes.
		mHeroGAFMovieClip.on_stop_play += delegate(GAFInternal.Core.IGAFMovieClip movieClip) {		
			string			sequenceName;

			sequenceName = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());

			if(sequenceName.Equals("p3_in"))
			{
				// The red-light sequence plays only on the first bottom entry. Clearing the flag
				// makes later bottom entries go straight to the ready state.
				if(Singleton<GameManager>.Instance.screen10State.FirstTimeOnScreen)
				{
					Singleton<GameManager>.Instance.screen10State.FirstTimeOnScreen = false;
					SetState(SCREEN_STATE.ShowRedLight);
				}
				else
				{
					SetState(SCREEN_STATE.ReadyOnBottom);
				}
			}
			else if(sequenceName.Equals("p3_red"))
			{
				// The red clip is needed only for the first-visit sequence and is removed once
				// that sequence ends.
				Destroy(mRedGAFMovieClip);
				SetState(SCREEN_STATE.ReadyOnBottom);
			}
			else if(sequenceName.Equals("p3_down_left"))
			{
				SendScreenFinishedEvent(false, 12, true);
			}
			else if(sequenceName.Equals("p3_down_right"))
			{
				Singleton<GameManager>.Instance.screen12State.EnterFrom = GameManager.Screen12State.EnterFromEnum.Left;
				SendScreenFinishedEvent(false, 13, true);
			}
			else if(sequenceName.Equals("p3_right_out"))
			{
				// Leaving the right side toward the left or the bottom uses the same animation, so
				// the direction stored at the button press picks the destination.
				if(mExitDirection == ExitDirection.Left)
				{
					SendScreenFinishedEvent(false, 12, true);
				}
				else if(mExitDirection == ExitDirection.Bottom)
				{
					Singleton<GameManager>.Instance.screen9State.EnterFrom = GameManager.Screen9State.EnterFromEnum.Top;
					SendScreenFinishedEvent(false, 10, true);
				}
			}
			else if(sequenceName.Equals("p3_in_left"))
			{					
				SetState(SCREEN_STATE.ReadyOnLeft);
			}
			else if(sequenceName.Equals("p3_in_right"))
			{
				SetState(SCREEN_STATE.ReadyOnRight);
			}
			else if(sequenceName.Equals("p3_left_out"))
			{
				// Mirrors the p3_right_out branch: leaving the left side toward the right or the
				// bottom shares one animation.
				if(mExitDirection == ExitDirection.Right)
				{
					Singleton<GameManager>.Instance.screen12State.EnterFrom = GameManager.Screen12State.EnterFromEnum.Left;
					SendScreenFinishedEvent(false, 13, true);
				}
				else if(mExitDirection == ExitDirection.Bottom)
				{
					Singleton<GameManager>.Instance.screen9State.EnterFrom = GameManager.Screen9State.EnterFromEnum.Top;
					SendScreenFinishedEvent(false, 10, true);
				}
			}
			return;
		};

		StartCommon();
	}

	public override void OnStartScreen() 
	{
		HandleMarksOnUI();
		TurnOffAllMarks();
		mBackgroundImage.SetActive(true);

		// Only a bottom entry can show the red light; side entries remove the red clip straight
		// away.
		if(Singleton<GameManager>.Instance.screen10State.EnterFrom == GameManager.Screen10State.EnterFromEnum.Bottom)
		{
			SetState(SCREEN_STATE.WalkInBottom);
		}
		else if(Singleton<GameManager>.Instance.screen10State.EnterFrom == GameManager.Screen10State.EnterFromEnum.Left)
		{
			Destroy(mRedGAFMovieClip);
			SetState(SCREEN_STATE.WalkInFromLeft);
		}
		else if(Singleton<GameManager>.Instance.screen10State.EnterFrom == GameManager.Screen10State.EnterFromEnum.Right)
		{
			Destroy(mRedGAFMovieClip);
			SetState(SCREEN_STATE.WalkInFromRight);
		}

		SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN10__ENTER);

	}
	
	private void SetState(SCREEN_STATE newState)
	{
		// A request for the current state is ignored, so pressing the same direction twice does
		// not restart its sequence.
		if (mState != newState)
		{
			Debug.Log("Screen state from: " + mState + " to: " + newState);

			SCREEN_STATE eventToFire = SCREEN_STATE.None;
			switch (newState)
			{
			case SCREEN_STATE.WalkInBottom:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("p3_in", true);

				Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_pipes_grab_after_jump, false, 0.5f);

				// On a first visit the red clip loops during the walk-in, until ShowRedLight
				// switches it to a single playthrough.
				if(Singleton<GameManager>.Instance.screen10State.FirstTimeOnScreen)
				{
					mRedGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
					mRedGAFMovieClip.setSequence("p3_in", true);

					Singleton<AudioManager>.Instance.PlaySound3(AudioManager.Sound_pipes_red, false, 2f);
				}
				else
				{
					Destroy(mRedGAFMovieClip);
				}
				break;

			case SCREEN_STATE.WalkInFromLeft:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("p3_in_left", true);
				Destroy(mRedGAFMovieClip);

				Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_pipes_crawl_loop, true);
				break;


			case SCREEN_STATE.WalkInFromRight:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("p3_in_right", true);
				Destroy(mRedGAFMovieClip);

				Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_pipes_crawl_loop, true);
				break;

			case SCREEN_STATE.ShowRedLight:
				ShowONGoingAnimation();

				mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence("p3_red", true);

				mRedGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
				mRedGAFMovieClip.setSequence("p3_red", true);
				break;

			// Every ready state stops the looping crawl sound and shows all three direction
			// buttons.
			case SCREEN_STATE.ReadyOnBottom:
			case SCREEN_STATE.ReadyOnLeft:
			case SCREEN_STATE.ReadyOnRight:
				Singleton<AudioManager>.Instance.StopSound2();

				mUIGoDownImage.SetActive(true);
				mUIGoLeftImage.SetActive(true);
				mUIGoRightImage.SetActive(true);
				HideOnGoingAnimation();
				break;

			case SCREEN_STATE.GoDown:
				ShowONGoingAnimation();

				// These branches test the previous state, which is why mState is assigned only
				// after the switch. For example, GoDown from ReadyOnLeft stores Bottom and plays
				// p3_left_out; when that sequence finishes, the handler sets the entry side for
				// screen 10 to Top and finishes toward 10.
				if(mState == SCREEN_STATE.ReadyOnBottom)
				{
					Singleton<GameManager>.Instance.screen9State.EnterFrom = GameManager.Screen9State.EnterFromEnum.Top;
					SendScreenFinishedEvent(false, 10, true);
				}
				else if(mState == SCREEN_STATE.ReadyOnLeft)
				{
					mExitDirection = ExitDirection.Bottom;
					mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("p3_left_out", true);

					Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_pipes_crawl_loop, true);
				}
				else if(mState == SCREEN_STATE.ReadyOnRight)
				{
					mExitDirection = ExitDirection.Bottom;
					mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("p3_right_out", true);

					Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_pipes_crawl_loop, true);
				}
				break;

			case SCREEN_STATE.GoLeft:
				ShowONGoingAnimation();

				// From the bottom, going left needs a jump animation; from the left side the
				// screen ends at once; from the right side the hero first crawls out through
				// p3_right_out.
				if(mState == SCREEN_STATE.ReadyOnBottom)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("p3_down_left", true);

					Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_pipes_jump_and_hang);
					Singleton<AudioManager>.Instance.PlaySound3(AudioManager.Sound_pipes_crawl_loop, true, 3.2f);
				}
				else if(mState == SCREEN_STATE.ReadyOnLeft)
				{
					SendScreenFinishedEvent(false, 12, true);
				}
				else if(mState == SCREEN_STATE.ReadyOnRight)
				{
					mExitDirection = ExitDirection.Left;
					mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("p3_right_out", true);

					Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_pipes_crawl_loop, true);
				}
				break;

			case SCREEN_STATE.GoRight:
				ShowONGoingAnimation();

				// Going right from the right side ends at once, with the entry side for screen 13
				// set to Left, as in the other right-side exits.
				if(mState == SCREEN_STATE.ReadyOnBottom)
				{
					mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("p3_down_right", true);

					Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_pipes_jump_and_hang);
					Singleton<AudioManager>.Instance.PlaySound3(AudioManager.Sound_pipes_crawl_loop, true, 3.2f);
				}
				else if(mState == SCREEN_STATE.ReadyOnLeft)
				{
					mExitDirection = ExitDirection.Right;
					mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence("p3_left_out", true);

					Singleton<AudioManager>.Instance.PlaySound2(AudioManager.Sound_pipes_crawl_loop, true);
				}
				else if(mState == SCREEN_STATE.ReadyOnRight)
				{
					Singleton<GameManager>.Instance.screen12State.EnterFrom = GameManager.Screen12State.EnterFromEnum.Left;
					SendScreenFinishedEvent(false, 13, true);
				}
				break;
			}

			// Assigned after the switch so that the Go cases above could still read the state
			// being left.
			mState = newState;

			// The hint buttons are re-evaluated after every state change.
			CheckPicHintActivation();
			CheckBHintActivation();

			if(eventToFire != SCREEN_STATE.None)
			{
				SetState(eventToFire);
			}
		}
	}

	public override void OnUIPress(GameObject UIObject)
	{
		// Matches the pressed object against the three button objects found in Start.
		if(UIObject.Equals(mUIGoDownImage))
		{
			SetState(SCREEN_STATE.GoDown);
		}
		else if(UIObject.Equals(mUIGoLeftImage))
		{
			SetState(SCREEN_STATE.GoLeft);
		}
		else if(UIObject.Equals(mUIGoRightImage))
		{
			SetState(SCREEN_STATE.GoRight);
		}
	}

	/// <summary>
	/// The activated argument is not used; the result depends only on whether the wheel item is
	/// owned.
	/// </summary>
	public override int GetPicHintIndex(bool	activated)
	{
		int	hintIndex = 0;

		if(Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S7_Wheel)){
			hintIndex = HintsManager.SCREEN7__MAZE_TO_WHEEL;
		}
		else
		{
			hintIndex = HintsManager.SCREENX__MAZE_MAP;
		}

		return hintIndex;
	}
}
