/*
 * Runs a second interactive scene as a state machine over one GAF baked hero clip. OnStartScreen
 * enters Open4, taps on UI objects start one-shot states, and the hero clip's on_stop_play handler
 * turns each finished sequence into the next state. The hero walks left twice, and each walk ends
 * by playing "close" on the shared opening movie. OnOpeningMovieStop then reveals new scenery,
 * reopens and starts Open5 or Open6 according to mStateCurrentSubScreen. In the last part four
 * flowers are picked in any order and tracked in mStateFlowersPicked; once all four are picked the
 * hero thinks, and the finish tap ends the screen.
 */
using UnityEngine;
using DG.Tweening;
using GAF.Core;
using GAF.Assets;
using GAFInternal.Core;
using System;

public class Screen61Manager : ScreenBaseScript
{
	/// <summary>
	/// None is the default value of mState, so the first SetState(Open4) always passes the change
	/// check.
	/// </summary>
	enum SCREEN_STATE
	{
		None,

		Open4,
		Idle7,
		GoLeft,
		Open5,
		Idle8,
		Open6,
		Idle9,
		PickFlower1,
		PickFlower2,
		PickFlower3,
		PickFlower4,
		Think,
		Idle10,
		Finish
	};

	SCREEN_STATE mState;
	GAFBakedMovieClip mHeroGAFMovieClip;

	public GameObject mBackground61A = null;
	public GameObject mBackground61B = null;
	public GameObject mForeground61B = null;
	/// <summary>
	/// Scene flowers, hidden until the second close. The PickFlower states index entries 0 to 3, so
	/// the array needs at least four entries; entry 0 is the one hidden by PickFlower1, and so on.
	/// </summary>
	public GameObject[] mFlowers = null;

	GameObject mUIOutLeft;
	GameObject mUIFlower1;
	GameObject mUIFlower2;
	GameObject mUIFlower3;
	GameObject mUIFlower4;
	GameObject mUIFinish;

	/// <summary>
	/// 0 during the first walk and 1 after the first close; GoLeft reads it to choose go_left1 or
	/// go_left2, and OnOpeningMovieStop reads it to choose the scenery and the opening state.
	/// </summary>
	int mStateCurrentSubScreen;
	/// <summary>
	/// One flag per flower, index N-1 for PickFlowerN. A flag is set when its pick starts and is
	/// never cleared, so a picked flower's button stays hidden.
	/// </summary>
	bool[] mStateFlowersPicked;

	private void Start()
	{
		mScreenIndex = 62;
		DoNotShowHints = true;

		InitBaseScript();

		mBackground61A.SetActive(false);
		mBackground61B.SetActive(false);
		mForeground61B.SetActive(false);

		for (int index = 0; index < mFlowers.Length; index++)
		{
			mFlowers[index].SetActive(false);
		}

		mUIOutLeft = GameObject.Find("UI_61OutLeft");
		mUIFlower1 = GameObject.Find("UI_61Flower1");
		mUIFlower2 = GameObject.Find("UI_61Flower2");
		mUIFlower3 = GameObject.Find("UI_61Flower3");
		mUIFlower4 = GameObject.Find("UI_61Flower4");
		mUIFinish = GameObject.Find("UI_61Finish");

		mHeroGAFMovieClip = GameObject.Find("hero61_baked").GetComponent<GAFBakedMovieClip>();
		// Maps the name of the hero sequence that just stopped to the next step; names not listed,
		// such as the idle loops, do nothing here.
		mHeroGAFMovieClip.on_stop_play += (movieClip) =>
		{
			switch (movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex()))
			{
				case "open4":
					SetState(SCREEN_STATE.Idle7);
					break;

				case "go_left1":
					{
						// Both walks hand over to the shared opening movie, and the end of its
						// "close" is handled by OnOpeningMovieStop.
						Singleton<ScreensManager>.Instance.mOpeningMovie.setSequence("close", true);
					}
					break;

				case "open5":
					{
						SetState(SCREEN_STATE.Idle8);
					}
					break;

				case "go_left2":
					{
						Singleton<ScreensManager>.Instance.mOpeningMovie.setSequence("close", true);
					}
					break;

				case "open6":
					SetState(SCREEN_STATE.Idle9);
					break;

				case "think":
					SetState(SCREEN_STATE.Idle10);
					break;

				case "finish":
					SendScreenFinishedEvent(false, -1, false);
					break;

				case "take_flower1":
				case "take_flower2":
				case "take_flower3":
				case "take_flower4":
					// All four take_flower sequences share this check. Example: after picking
					// flowers 2 and 4 the flags are false, true, false, true, so Idle9 returns
					// with only buttons 1 and 3 shown; the fourth pick makes every flag true and
					// leads to Think.
					if (mStateFlowersPicked[0] && mStateFlowersPicked[1] && mStateFlowersPicked[2] && mStateFlowersPicked[3])
					{
						SetState(SCREEN_STATE.Think);
					}
					else
					{
						SetState(SCREEN_STATE.Idle9);
					}
					break;
			}
		};

		mStateCurrentSubScreen = 0;
		// Allocated once here, with all four flags starting false.
		mStateFlowersPicked = new bool[4];

		StartCommon();
	}

	override public void OnStartScreen()
	{
		HandleMarksOnUI();
		TurnOffAllMarks();

		SetState(SCREEN_STATE.Open4);

		// Subscribed on each start and removed in OnPrepareToCloseScreen, so the shared opening
		// movie stops calling this screen's handler once the screen closes.
		Singleton<ScreensManager>.Instance.mOpeningMovie.on_stop_play += OnOpeningMovieStop;

		if (!Singleton<AudioManager>.Instance.IsBackgroundMusicPlaying())
		{
			Singleton<AudioManager>.Instance.PlayBackgroundMusicScreen(60);
		}

		SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN61__ENTER, 0);

		Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);
	}

	void SetState(SCREEN_STATE newState)
	{
		// Same-state requests are ignored, for example a second tap on the exit while GoLeft
		// plays. Each return to Idle9 comes from a PickFlower state, so it always passes this
		// check.
		if (mState != newState)
		{
			Debug.Log("Screen state from: " + mState + " to: " + newState);
			SCREEN_STATE newStateAdded = SCREEN_STATE.None;
			switch (newState)
			{
				case SCREEN_STATE.Open4:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("open4", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_open4_WithSwooshSound);
						break;
					}

				case SCREEN_STATE.Idle7:
					{
						HideOnGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mHeroGAFMovieClip.setSequence("idle7", true);

						mUIOutLeft.SetActive(true);

						break;
					}

				case SCREEN_STATE.GoLeft:
					{
						ShowONGoingAnimation();

						// Example: the first walk sees 0 and plays go_left1. OnOpeningMovieStop
						// then sets the counter to 1 before Open5, so the walk started from Idle8
						// plays go_left2.
						if (mStateCurrentSubScreen == 0)
						{
							mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
							mHeroGAFMovieClip.setSequence("go_left1", true);

							Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_go_left1);
						}
						else
						{
							mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
							mHeroGAFMovieClip.setSequence("go_left2", true);

							Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_go_left2);
						}
						break;
					}

				case SCREEN_STATE.Open5:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("open5", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_open5_WithSwooshSound);
						break;
					}

				case SCREEN_STATE.Idle8:
					{
						HideOnGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mHeroGAFMovieClip.setSequence("idle8", true);

						// The same exit button as in Idle7 now leads to the second walk.
						mUIOutLeft.SetActive(true);

						break;
					}

				case SCREEN_STATE.Open6:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("open6", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_open6_WithSwooshSound);
						break;
					}

				case SCREEN_STATE.Idle9:
					{
						HideOnGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mHeroGAFMovieClip.setSequence("idle9", true);

						// Only buttons for unpicked flowers are shown. Picked ones are switched
						// off here, because the PickFlower states do not touch the buttons.
						mUIFlower1.SetActive(!mStateFlowersPicked[0]);
						mUIFlower2.SetActive(!mStateFlowersPicked[1]);
						mUIFlower3.SetActive(!mStateFlowersPicked[2]);
						mUIFlower4.SetActive(!mStateFlowersPicked[3]);

						break;
					}

				case SCREEN_STATE.PickFlower1:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("take_flower1", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_take_flower1);

						// Hides the scene flower and records the pick at the start of the
						// sequence, so the flag is already set when take_flower1 ends and the
						// all-picked check runs.
						mFlowers[0].SetActive(false);
						mStateFlowersPicked[0] = true;

						break;
					}

				case SCREEN_STATE.PickFlower2:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("take_flower2", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_take_flower2);

						mFlowers[1].SetActive(false);
						mStateFlowersPicked[1] = true;
						break;
					}

				case SCREEN_STATE.PickFlower3:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("take_flower3", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_take_flower3);

						mFlowers[2].SetActive(false);
						mStateFlowersPicked[2] = true;
						break;
					}

				case SCREEN_STATE.PickFlower4:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("take_flower4", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_take_flower4);

						mFlowers[3].SetActive(false);
						mStateFlowersPicked[3] = true;
						break;
					}

				case SCREEN_STATE.Think:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("think", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_think);
						break;
					}

				case SCREEN_STATE.Idle10:
					{
						HideOnGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
						mHeroGAFMovieClip.setSequence("idle10", true);

						mUIFinish.SetActive(true);
						break;
					}

				case SCREEN_STATE.Finish:
					{
						ShowONGoingAnimation();

						mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence("finish", true);

						Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s61_sky_9_finish);
						break;
					}
			}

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
				// First close, after go_left1, shows background 61A and starts Open5. Second
				// close, after go_left2, shows background 61B, the foreground and every flower
				// before Open6, so the flowers can be picked.
				if (mStateCurrentSubScreen == 0)
				{
					mStateCurrentSubScreen = 1;

					mBackground61A.SetActive(true);
					Singleton<ScreensManager>.Instance.mOpeningMovie.setSequence("open", true);
					SetState(SCREEN_STATE.Open5);
				}
				else
				{
					mBackground61B.SetActive(true);
					mForeground61B.SetActive(true);
					for (int index = 0; index < mFlowers.Length; index++)
					{
						mFlowers[index].SetActive(true);
					}

					Singleton<ScreensManager>.Instance.mOpeningMovie.setSequence("open", true);
					SetState(SCREEN_STATE.Open6);
				}
				break;
		}
	}

	override public void OnPrepareToCloseScreen()
	{
		// Pairs with the subscription in OnStartScreen; without the removal, the shared opening
		// movie would keep calling this screen's handler.
		Singleton<ScreensManager>.Instance.mOpeningMovie.on_stop_play -= OnOpeningMovieStop;

		base.OnPrepareToCloseScreen();
	}

	/// <summary>
	/// Each UI object maps to one state, and other objects are ignored. The exit button serves both
	/// walks, which SetState tells apart by mStateCurrentSubScreen.
	/// </summary>
	override public void OnUIPress(GameObject UIObject)
	{
		if (UIObject.Equals(mUIOutLeft))
		{
			SetState(SCREEN_STATE.GoLeft);
		}
		else if (UIObject.Equals(mUIFlower1))
		{
			SetState(SCREEN_STATE.PickFlower1);
		}
		else if (UIObject.Equals(mUIFlower2))
		{
			SetState(SCREEN_STATE.PickFlower2);
		}
		else if (UIObject.Equals(mUIFlower3))
		{
			SetState(SCREEN_STATE.PickFlower3);
		}
		else if (UIObject.Equals(mUIFlower4))
		{
			SetState(SCREEN_STATE.PickFlower4);
		}
		else if (UIObject.Equals(mUIFinish))
		{
			SetState(SCREEN_STATE.Finish);
		}
	}

	override public int GetPicHintIndex(bool activated)
	{
		// Always 0, whatever activated is.
		return 0;
	}
}
