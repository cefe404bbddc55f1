/*
 * Runs one interactive scene as a state machine driven by GAF baked movie clips. OnStartScreen
 * enters EnterRight, and each tap on a UI object starts a one-shot animation state. When a hero
 * sequence stops, the on_stop_play handler maps the finished sequence name to the next idle state,
 * which loops an animation and enables the UI object that leads onward. Twice, a finished sequence
 * instead plays "close" on the shared opening movie held by ScreensManager. OnOpeningMovieStop
 * then swaps scenery, plays "open" and starts the next opening state, using mStateCurrentSubScreen
 * to tell the first close from the second; the last sequence, open3, reports the screen as
 * finished.
 */
using UnityEngine;
using GAF.Core;
using GAF.Assets;
using GAFInternal.Core;
using System;

public class Screen60Manager : ScreenBaseScript
{
	/// <summary>
	/// States in play order; None is the default value of mState, so the first SetState call always
	/// passes the change check.
	/// </summary>
	enum SCREEN_STATE
	{
		None,

		EnterRight,
		Idle1,
		MoveFog,
		Idle2,
		RedLight,
		Idle3,
		HandleBalloon,
		Idle4,
		Idle5,
		Open2,
		Idle6,
		ThrowMustache,
		Open3
	};

	SCREEN_STATE mState;
	GAFBakedMovieClip mHeroGAFMovieClip;
	/// <summary>
	/// Driven only in EnterRight, Idle1 and MoveFog; later states leave this clip untouched.
	/// </summary>
	GAFBakedMovieClip mCloudsGAFMovieClip;

	public GameObject mBackground60A = null;
	public GameObject mGradientOpen3 = null;
	public GameObject mGradientOpen2 = null;

	GameObject mUIBalloon;
	GameObject mUIAllFog;
	GameObject mUIRedLight;
	GameObject mUIBalloonInAir;

	/// <summary>
	/// 0 until the opening movie's first "close" ends, then 1; it picks which scenery change and
	/// opening state OnOpeningMovieStop applies.
	/// </summary>
	int mStateCurrentSubScreen;

	private void Start()
	{
		mScreenIndex = 61;
		DoNotShowHints = true;

		InitBaseScript();

		// These scene pieces start hidden and are switched on only by later states or by
		// OnOpeningMovieStop.
		mBackground60A.SetActive(false);
		mGradientOpen3.SetActive(false);
		mGradientOpen2.SetActive(false);

		mUIBalloon = GameObject.Find("UI_60Balloon");
		mUIAllFog = GameObject.Find("UI_60Fog");
		mUIRedLight = GameObject.Find("UI_60RedLight");
		mUIBalloonInAir = GameObject.Find("UI_60BalloonInAir");

		mHeroGAFMovieClip = GameObject.Find("hero60_baked").GetComponent<GAFBakedMovieClip>();
		mCloudsGAFMovieClip = GameObject.Find("clouds60_baked").GetComponent<GAFBakedMovieClip>();
		// Fires when a hero sequence stops, and the name of the sequence that just ended decides
		// the next step. One-shot states set wrap mode Once so their sequence can end and reach
		// this handler; names not listed, such as the idle loops, do nothing here.
		mHeroGAFMovieClip.on_stop_play += (movieClip) =>
		{
			switch (movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex()))
			{
				case "open1":
					SetState(SCREEN_STATE.Idle1);
					break;

				case "move_fog":
					SetState(SCREEN_STATE.Idle2);
					break;

				case "red_light":
					SetState(SCREEN_STATE.Idle3);
					break;

				case "go_to_balloon":
					SetState(SCREEN_STATE.Idle4);
					break;

				case "open_door":
					SetState(SCREEN_STATE.Idle5);
					break;

				case "throw_bags":
					{
						// After throw_bags the hero clip waits while the shared opening movie
						// closes; the end of "close" is handled in OnOpeningMovieStop, which moves
						// on to Open2.
						Singleton<ScreensManager>.Instance.mOpeningMovie.setSequence("close", true);
					}
					break;

				case "open2":
					{
						SetState(SCREEN_STATE.Idle6);
					}
					break;

				case "throw_mustache":
					{
						Singleton<ScreensManager>.Instance.mOpeningMovie.setSequence("close", true);
					}
					break;

				case "open3":
					{
						// open3 is the last sequence, so the screen reports that it has finished.
						SendScreenFinishedEvent(false, -1, true);
					}
					break;
			}
		};

		mStateCurrentSubScreen = 0;

		StartCommon();
	}

	override public void OnStartScreen()
	{
		HandleMarksOnUI();
		TurnOffAllMarks();

		// The first state change; with mState still None it always runs and starts open1 on both
		// clips.
		SetState(SCREEN_STATE.EnterRight);

		// Removed again in OnPrepareToCloseScreen, because the opening movie is held by the
		// ScreensManager singleton rather than by this screen; without the removal, its later
		// stops would still call this screen's handler.
		Singleton<ScreensManager>.Instance.mOpeningMovie.on_stop_play += OnOpeningMovieStop;

		if (!Singleton<AudioManager>.Instance.IsBackgroundMusicPlaying())
		{
			Singleton<AudioManager>.Instance.PlayBackgroundMusicScreen(-1);
		}

		SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN60__ENTER, 0);

		Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);
	}

	void SetState(SCREEN_STATE newState)
	{
		// Asking for the current state again does nothing, so a repeated tap on the same UI object
		// does not restart its animation.
		if (mState != newState)
		{
			Debug.Log("Screen state from: " + mState + " to: " + newState);
			SCREEN_STATE newStateAdded = SCREEN_STATE.None;
			switch (newState)
			{
				case SCREEN_STATE.EnterRight:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("open1", true);

						mCloudsGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mCloudsGAFMovieClip.setSequence("open1", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s60_sky_9_open1);
						break;
					}

				case SCREEN_STATE.Idle1:
					{
						HideOnGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mHeroGAFMovieClip.setSequence("idle1", true);

						mCloudsGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mCloudsGAFMovieClip.setSequence("idle1", true);

						mUIAllFog.SetActive(true);
						break;
					}

				case SCREEN_STATE.MoveFog:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("move_fog", true);

						mCloudsGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mCloudsGAFMovieClip.setSequence("move_fog", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s60_sky_9_move_fog);
						break;
					}

				case SCREEN_STATE.Idle2:
					{
						HideOnGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mHeroGAFMovieClip.setSequence("idle2", true);

						mUIRedLight.SetActive(true);
						break;
					}

				case SCREEN_STATE.RedLight:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("red_light", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s60_sky_9_red_light);
						break;
					}

				case SCREEN_STATE.Idle3:
					{
						HideOnGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mHeroGAFMovieClip.setSequence("idle3", true);

						mUIBalloon.SetActive(true);
						break;
					}

				case SCREEN_STATE.HandleBalloon:
					{
						ShowONGoingAnimation();

						// mState still holds the state being left, because it is assigned only
						// after the switch. The same balloon tap therefore plays go_to_balloon
						// from Idle3, open_door from Idle4 and throw_bags from Idle5, and the end
						// of each sequence leads to the next idle state.
						if (mState == SCREEN_STATE.Idle3)
						{
							mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
							mHeroGAFMovieClip.setSequence("go_to_balloon", true);

							Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s60_sky_9_go_to_balloon);
						}
						else if (mState == SCREEN_STATE.Idle4)
						{
							mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
							mHeroGAFMovieClip.setSequence("open_door", true);

							Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s60_sky_9_open_door);
						}
						else if (mState == SCREEN_STATE.Idle5)
						{
							mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
							mHeroGAFMovieClip.setSequence("throw_bags", true);

							Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s60_sky_9_throw_bags);
						}
						break;
					}

				case SCREEN_STATE.Idle4:
					{
						HideOnGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mHeroGAFMovieClip.setSequence("idle4", true);

						mUIBalloon.SetActive(true);
						break;
					}

				case SCREEN_STATE.Idle5:
					{
						HideOnGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mHeroGAFMovieClip.setSequence("idle5", true);

						mUIBalloon.SetActive(true);
						break;
					}

				case SCREEN_STATE.Open2:
					{
						ShowONGoingAnimation();

						mGradientOpen2.SetActive(true);

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("open2", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s60_sky_9_open2_WithSwooshSound);
						break;
					}

				case SCREEN_STATE.Idle6:
					{
						HideOnGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mHeroGAFMovieClip.setSequence("idle6", true);

						mUIBalloonInAir.SetActive(true);
						break;
					}

				case SCREEN_STATE.ThrowMustache:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("throw_mustache", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s60_sky_9_throw_mustache);
						break;
					}

				case SCREEN_STATE.Open3:
					{
						ShowONGoingAnimation();

						mGradientOpen2.SetActive(false);
						mGradientOpen3.SetActive(true);

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("open3", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s60_sky_9_open3_WithSwooshSound);
						break;
					}
			}

			// Stored only after the switch so that cases can read the state being left; the hint
			// checks below run after this and see the new state.
			mState = newState;

			CheckPicHintActivation();
			CheckBHintActivation();

			if (newStateAdded != SCREEN_STATE.None)
			{
				SetState(newStateAdded);
			}
		}
	}

	void OnOpeningMovieStop(IGAFMovieClip movieClip)
	{
		switch (movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex()))
		{
			case "close":
				// Example: throw_bags ends, "close" plays, and this runs with 0, so the counter
				// becomes 1, background 60A appears and Open2 starts. After throw_mustache, the
				// second "close" lands in the else branch.
				if (mStateCurrentSubScreen == 0)
				{
					mStateCurrentSubScreen = 1;

					mBackground60A.SetActive(true);
					Singleton<ScreensManager>.Instance.mOpeningMovie.setSequence("open", true);
					SetState(SCREEN_STATE.Open2);
				}
				else
				{
					// The same background is reused for the last part, flipped horizontally by a
					// negative x scale.
					mBackground60A.transform.localScale = new Vector2(-1, 1);
					Singleton<ScreensManager>.Instance.mOpeningMovie.setSequence("open", true);
					SetState(SCREEN_STATE.Open3);
				}
				break;
		}
	}

	override public void OnPrepareToCloseScreen()
	{
		Singleton<ScreensManager>.Instance.mOpeningMovie.on_stop_play -= OnOpeningMovieStop;

		base.OnPrepareToCloseScreen();
	}

	override public void OnUIPress(GameObject UIObject)
	{
		// Each UI object maps to one state, and objects not listed here are ignored. HandleBalloon
		// serves three taps on the same balloon, which SetState tells apart by the state being
		// left.
		if (UIObject.Equals(mUIAllFog))
		{
			SetState(SCREEN_STATE.MoveFog);
		}
		else if (UIObject.Equals(mUIRedLight))
		{
			SetState(SCREEN_STATE.RedLight);
		}
		else if (UIObject.Equals(mUIBalloon))
		{
			SetState(SCREEN_STATE.HandleBalloon);
		}
		else if (UIObject.Equals(mUIBalloonInAir))
		{
			SetState(SCREEN_STATE.ThrowMustache);
		}
	}

	override public int GetPicHintIndex(bool activated)
	{
		// Always 0, whatever activated is.
		return 0;
	}
}
