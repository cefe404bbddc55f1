/*
 * Runs one puzzle screen as a state machine over a hero animation and two worker animations,
 * keeping progress in the shared GameManager screen states and in the ItemsManager inventory.
 * OnStartScreen restores the scene's objects from the saved flags and picks an entry state from
 * screen53State.enterFrom. OnUIPress turns a tapped hotspot into a state. SetState then starts
 * Once-mode sequences and sounds. When a sequence stops, the on_stop_play handlers wired in Start
 * look up its name, update flags and items, and then move to the next state or end the screen.
 * Most finished sequences lead back to Idle, which re-enables the hotspots that the current flags
 * allow.
 */
using UnityEngine;
using GAF.Core;
using GAF.Assets;
using GAFInternal.Core;

public class Screen53Manager : ScreenBaseScript {

	/// <summary>
	/// Scene coins: Coin1 shows while tookCoin1 is false, and Coin2 shows while coin2OnFloor is
	/// true.
	/// </summary>
	public GameObject Coin1;
	public GameObject Coin2;

	/// <summary>
	/// Rope variants: at most one right-hand rope is shown, chosen by whether the workers are on a
	/// break. RopeStick shows once the rope has been disconnected.
	/// </summary>
	public GameObject RopeLeft;
	public GameObject RopeRightWork;
	public GameObject RopeRightNoWork;
	public GameObject RopeStick;

	/// <summary>
	/// Callback type the phone popup calls after it has finished closing.
	/// </summary>
	public delegate void PhoneClosedDelegate();

	/// <summary>
	/// Each state except Idle and ShowPhone starts Once-mode sequences, and the stop handlers in
	/// Start choose the state that follows when they end.
	/// </summary>
	enum SCREEN_STATE {
		None,
		Open,
		EnterRight,
		EnterLeft,
		Idle,
		HandleCumb,
		HandleRatach,
		TakeCoin2,
		GoOutLeft,
		GoOutRight,
		HandleRope,
		ShowBreak,
		ShowBackToWork,
		AskForCumbCoin,
		ShowPhone,
		ClosePhone
	}

	/// <summary>
	/// Starts as None so that the first SetState call, to any real state, gets past the same-state
	/// check.
	/// </summary>
	private SCREEN_STATE mState = SCREEN_STATE.None;

	private GAFBakedMovieClip mHeroGAFMovieClip;
	private GAFBakedMovieClip mCloudsGAFMovieClip;
	private GAFBakedMovieClip mCumbGAFMovieClip;
	private GAFBakedMovieClip mRatachGAFMovieClip;

	/// <summary>
	/// Tappable hotspots, found by name in Start. Idle switches each one on or off from the saved
	/// flags.
	/// </summary>
	private GameObject mUIOutLeft;
	private GameObject mUIOutRight;
	private GameObject mUIRatach;
	private GameObject mUICumb;
	private GameObject mUICoin2;
	private GameObject mUIRope;
	private GameObject mUICumbCoin;

	/// <summary>
	/// The scene objects named here must exist and be active when Start runs, because
	/// GameObject.Find does not return inactive objects and the GetComponent calls would then fail.
	/// </summary>
	void Start () {
		mScreenIndex = 54;
		InitBaseScript ();

		mUIOutLeft = GameObject.Find ("UI_53OutLeft");
		mUIOutRight = GameObject.Find ("UI_53OutRight");
		mUIRatach = GameObject.Find ("UI_53Ratach");
		mUICumb = GameObject.Find ("UI_53Cumb");
		mUICoin2 = GameObject.Find ("UI_53Coin2");
		mUIRope = GameObject.Find ("UI_53Rope");
		mUICumbCoin = GameObject.Find ("UI_53CumbCoin");


		mHeroGAFMovieClip = GameObject.Find ("hero53b_baked").GetComponent<GAFBakedMovieClip> ();
		mCloudsGAFMovieClip = GameObject.Find ("clouds53_baked").GetComponent<GAFBakedMovieClip> ();
		mCumbGAFMovieClip = GameObject.Find ("cumb53d_baked").GetComponent<GAFBakedMovieClip> ();
		mRatachGAFMovieClip = GameObject.Find ("ratach53b_baked").GetComponent<GAFBakedMovieClip> ();

		// Fires when a hero sequence stops, and the name of the sequence that just played picks
		// the reaction. Sequence names with no branch here are ignored.
		mHeroGAFMovieClip.on_stop_play += (IGAFMovieClip movieClip) => {
			string sequenceName = movieClip.sequenceIndexToName (movieClip.getCurrentSequenceIndex ());
			if (sequenceName == "boss") {
				SetState (SCREEN_STATE.EnterRight);
			} else if (sequenceName == "right_idle1") {
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "left_idle1") {
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "cuc_hello2") {
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "cuc_hello3") {
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "hero_no") {
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "hero_pick_ratach") {
				// Game flags and inventory change only when the pick-up animation ends, not when
				// TakeCoin2 starts it.
				Singleton<GameManager>.Instance.screen53State.coin2OnFloor = false;
				Singleton<GameManager>.Instance.screen53State.tookCoin2 = true;
				Singleton<ItemsManager>.Instance.AddItem (ItemsManager.GAME_ITEMS.S53_Coin2);
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "idle1_left") {
				// Leaving to the left tells screen 54 that the hero enters from its right side
				// before this screen is ended.
				Singleton<GameManager>.Instance.screen54State.enterFrom = GameManager.Screen54State.EnterFromEnum.Right;
				SendScreenFinishedEvent (false, -1, true);
			} else if (sequenceName == "idle1_right") {
				Singleton<GameManager>.Instance.screen52State.enterFrom = GameManager.Screen52State.EnterFromEnum.Left;
				SendScreenFinishedEvent (false, 53, true);
			} else if (sequenceName == "rope_no") {
				// HandleRope hid all ropes before playing rope_no, so the working rope is shown
				// again here.
				RopeRightWork.SetActive (true);
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "hero_ratach3") {
				// Using both bars turns them into the hook, and tookHook is part of what later
				// hides the Ratach hotspot in Idle.
				Singleton<ItemsManager>.Instance.RemoveItem (ItemsManager.GAME_ITEMS.S51_Bar1);
				Singleton<ItemsManager>.Instance.RemoveItem (ItemsManager.GAME_ITEMS.S51_Bar2);
				Singleton<ItemsManager>.Instance.AddItem (ItemsManager.GAME_ITEMS.S53_Hook);
				Singleton<GameManager>.Instance.screen53State.tookHook = true;
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "hero_rope_break") {
				// Taking the rope disconnects it for good: the Rope hotspot stays off in Idle from
				// now on, and RopeStick is shown instead.
				Singleton<GameManager>.Instance.screen53State.ropeConnected = false;
				Singleton<ItemsManager>.Instance.AddItem (ItemsManager.GAME_ITEMS.S53_Rope);
				RopeStick.SetActive (true);
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "cuc_break_coin") {
				Singleton<ItemsManager>.Instance.AddItem (ItemsManager.GAME_ITEMS.S53_Coin1);
				Singleton<GameManager>.Instance.screen53State.tookCoin1 = true;
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "hero_ratach_break") {
				// This break variant ends in the phone popup instead of Idle, and Idle returns
				// only after the popup closes.
				SetState (SCREEN_STATE.ShowPhone);
			} else if (sequenceName == "hero_ratach_break2") {
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "phone_down") {
				SetState (SCREEN_STATE.Idle);
			} else if (sequenceName == "hero_ratach_2") {
				SetState (SCREEN_STATE.Idle);
			}
		};

		// Fires when a Ratach sequence stops. The break and back-to-work sequences end this screen
		// and set screen52's enterFrom so that it knows which scene finished.
		mRatachGAFMovieClip.on_stop_play += (GAFInternal.Core.IGAFMovieClip movieClip) => {
			string sequenceName = movieClip.sequenceIndexToName (movieClip.getCurrentSequenceIndex ());
			if (sequenceName == "break") {
				Singleton<GameManager>.Instance.screen52State.enterFrom = GameManager.Screen52State.EnterFromEnum.ShowBreakEnd;
				SendScreenFinishedEvent (false, 53, true);
			} else if (sequenceName == "ratach_back_to_work_coin") {
				// The coin variant drops Coin2 onto the floor. Setting ratachDropedCoin makes
				// later back-to-work visits play the variant without the coin.
				Singleton<GameManager>.Instance.screen53State.ratachDropedCoin = true;
				Singleton<GameManager>.Instance.screen53State.coin2OnFloor = true;
				Coin2.SetActive (true);
				Singleton<GameManager>.Instance.screen52State.enterFrom = GameManager.Screen52State.EnterFromEnum.ShowBackToWorkEnd;
				SendScreenFinishedEvent (false, 53, true);
			} else if (sequenceName == "ratach_back_to_work") {
				Singleton<GameManager>.Instance.screen52State.enterFrom = GameManager.Screen52State.EnterFromEnum.ShowBackToWorkEnd;
				SendScreenFinishedEvent (false, 53, true);
			}
		};

		// Runs after both stop handlers are attached, so a sequence that stops from here on is
		// already handled.
		StartCommon ();
	}

	/// <summary>
	/// Resets every visual from the persisted flags, because objects may have been left in any
	/// state by an earlier visit.
	/// </summary>
	public override void OnStartScreen() {
		HandleMarksOnUI ();
		TurnOffAllMarks ();

		Coin1.SetActive (!Singleton<GameManager>.Instance.screen53State.tookCoin1);
		Coin2.SetActive (Singleton<GameManager>.Instance.screen53State.coin2OnFloor);

		mCloudsGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
		mCloudsGAFMovieClip.setSequence ("Default", true);

		// All rope variants are hidden first, and the branches below switch on only the one that
		// matches the current case.
		RopeLeft.SetActive (false);
		RopeRightWork.SetActive (false);
		RopeRightNoWork.SetActive (false);

		// The first visit plays the boss intro with the working rope. When the boss sequence ends,
		// the hero handler moves to EnterRight.
		if (Singleton<GameManager>.Instance.screen53State.firstTimeOnScreen) {

			Singleton<AnalyticsUtils>.Instance.SendScreenEvent (gameObject.name);

			Singleton<GameManager>.Instance.screen53State.firstTimeOnScreen = false;
			RopeRightWork.SetActive (true);
			SetState (SCREEN_STATE.Open);
		} else {
			// Screen 53 also has its own enterFrom, set elsewhere. If it matches none of the four
			// values below, no state is entered.
			RopeStick.SetActive (!Singleton<GameManager>.Instance.screen53State.ropeConnected);

			if (Singleton<GameManager>.Instance.screen53State.enterFrom == GameManager.Screen53State.EnterFromEnum.Right) {

				if (Singleton<GameManager>.Instance.screen53State.ropeConnected) {
					// Example: rope connected and workers on a break shows RopeLeft and
					// RopeRightNoWork and hides RopeRightWork. Not on a break shows only
					// RopeRightWork.
					RopeLeft.SetActive (Singleton<GameManager>.Instance.screen52State.workersAreInBrake);
					RopeRightWork.SetActive (!Singleton<GameManager>.Instance.screen52State.workersAreInBrake);
					RopeRightNoWork.SetActive (Singleton<GameManager>.Instance.screen52State.workersAreInBrake);
				}
				SetState (SCREEN_STATE.EnterRight);
			} else if (Singleton<GameManager>.Instance.screen53State.enterFrom == GameManager.Screen53State.EnterFromEnum.Left) {

				if (Singleton<GameManager>.Instance.screen53State.ropeConnected) {
					RopeLeft.SetActive (Singleton<GameManager>.Instance.screen52State.workersAreInBrake);
					RopeRightWork.SetActive (!Singleton<GameManager>.Instance.screen52State.workersAreInBrake);
					RopeRightNoWork.SetActive (Singleton<GameManager>.Instance.screen52State.workersAreInBrake);
				}
				SetState (SCREEN_STATE.EnterLeft);
			} else if (Singleton<GameManager>.Instance.screen53State.enterFrom == GameManager.Screen53State.EnterFromEnum.Break) {
				// Break and back-to-work scenes show the non-working rope whenever the rope is
				// still connected.
				if (Singleton<GameManager>.Instance.screen53State.ropeConnected) {
					RopeRightNoWork.SetActive (true);
				}

				SetState (SCREEN_STATE.ShowBreak);
			} else if (Singleton<GameManager>.Instance.screen53State.enterFrom == GameManager.Screen53State.EnterFromEnum.BackToWork) {
				if (Singleton<GameManager>.Instance.screen53State.ropeConnected) {
					RopeRightNoWork.SetActive (true);
				}

				SetState (SCREEN_STATE.ShowBackToWork);
			}
		}
	}

	/// <summary>
	/// A repeated request for the current state does nothing. mState is assigned only after the
	/// switch, so code inside the switch still sees the previous state.
	/// </summary>
	private void SetState(SCREEN_STATE newState) {
		if (mState != newState) {
			Debug.Log ("Screen state from: " + mState + " to: " + newState);
			SCREEN_STATE pendingState = SCREEN_STATE.None;
			// Leaving Idle stops the sound started by StopSound2's counterpart, so that no idle
			// sound plays over an action.
			if (mState == SCREEN_STATE.Idle) {
				Singleton<AudioManager>.Instance.StopSound2 ();
			}

			switch (newState) {
			// Intro sequence. Its end is handled as a move to EnterRight, so the first visit runs
			// boss, then right_idle1, then Idle.
			case SCREEN_STATE.Open:
				ShowONGoingAnimation ();
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence ("boss", true);
				HandleWorkersIdle ();

				Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_boss);

				SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN53__ENTER, 0);
				break;
			case SCREEN_STATE.EnterRight:
				ShowONGoingAnimation ();
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence ("right_idle1", true);

				Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_right_idle1);
				HandleWorkersIdle ();

				break;
			case SCREEN_STATE.EnterLeft:
				ShowONGoingAnimation ();
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence ("left_idle1", true);

				Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_left_idle1);
				HandleWorkersIdle ();
				break;
			// Example: workers on a break with coin 1 not yet taken shows CumbCoin and hides Cumb.
			// Not on a break shows Cumb instead. The Ratach hotspot stays on until the safe is
			// solved and the hook is taken.
			case SCREEN_STATE.Idle:
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mHeroGAFMovieClip.setSequence ("hero_idle", true);
				HandleWorkersIdle ();
				HideOnGoingAnimation ();
				mUIOutLeft.SetActive (true);
				mUIOutRight.SetActive (true);

				mUICumbCoin.SetActive (Singleton<GameManager>.Instance.screen52State.workersAreInBrake && !Singleton<GameManager>.Instance.screen53State.tookCoin1);
				mUIRatach.SetActive (!Singleton<GameManager>.Instance.screen54State.solvedSafe || !Singleton<GameManager>.Instance.screen53State.tookHook);
				mUICumb.SetActive (!Singleton<GameManager>.Instance.screen52State.workersAreInBrake && !Singleton<GameManager>.Instance.screen53State.tookCoin1);
				mUIRope.SetActive (Singleton<GameManager>.Instance.screen53State.ropeConnected);
				mUICoin2.SetActive (Singleton<GameManager>.Instance.screen53State.coin2OnFloor);
				break;
			// Cumb and hero play a sequence with the same name. The hero's copy ends the action,
			// and the greeting differs by whether the rope is still connected.
			case SCREEN_STATE.HandleCumb:
				ShowONGoingAnimation ();
				if (Singleton<GameManager>.Instance.screen53State.ropeConnected) {
					mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mCumbGAFMovieClip.setSequence ("cuc_hello2", true);
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence ("cuc_hello2", true);

					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_cuc_hello2);
				}
				else {
					mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mCumbGAFMovieClip.setSequence ("cuc_hello3", true);
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence ("cuc_hello3", true);

					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_cuc_hello3);
				}
				break;
			// The branches are checked in order: on a break with the safe solved, on a break
			// without it (which leads to the phone), not on a break but holding both bars (which
			// gives the hook), and otherwise a plain refusal.
			case SCREEN_STATE.HandleRatach:
				ShowONGoingAnimation ();
				if (Singleton<GameManager>.Instance.screen52State.workersAreInBrake) {
					if (Singleton<GameManager>.Instance.screen54State.solvedSafe) {
						mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence ("hero_ratach_break2", true);
						mRatachGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
						mRatachGAFMovieClip.setSequence ("hero_ratach_break2", true);

						Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_hero_ratach_break2);
					} else {
						mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
						mHeroGAFMovieClip.setSequence ("hero_ratach_break", true);
						mRatachGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
						mRatachGAFMovieClip.setSequence ("hero_ratach_break", true);

						Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_hero_ratach_break);
					}
				} else if(Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S51_Bar1) && Singleton<ItemsManager>.Instance.HaveItem(ItemsManager.GAME_ITEMS.S51_Bar2)) {
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence ("hero_ratach3", true);
					mRatachGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mRatachGAFMovieClip.setSequence ("hero_ratach3", true);

					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_hero_ratach3);

					SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN53__FIX_HOOK, 0);
				} else {
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence ("hero_ratach_2", true);
					mRatachGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mRatachGAFMovieClip.setSequence ("hero_ratach_2", true);

					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_hero_ratach_2);
				}
				break;
			// Coin2 is hidden at once, while the flags and the item are updated by the hero
			// handler when hero_pick_ratach ends.
			case SCREEN_STATE.TakeCoin2:
				ShowONGoingAnimation ();
				Coin2.SetActive (false);
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence ("hero_pick_ratach", true);

				Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_hero_pick_ratach);

				SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN53__TAKE_COIN2, 0);
				break;
			case SCREEN_STATE.GoOutLeft:
				ShowONGoingAnimation ();
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence ("idle1_left", true);

				Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_idle1_left);

				break;
			case SCREEN_STATE.GoOutRight:
				ShowONGoingAnimation ();
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence ("idle1_right", true);

				Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_idle1_right);
				break;
			// All ropes are hidden in both branches. On a break the hero takes the rope. Otherwise
			// rope_no plays and its end handler shows RopeRightWork again.
			case SCREEN_STATE.HandleRope:
				ShowONGoingAnimation ();
				if (Singleton<GameManager>.Instance.screen52State.workersAreInBrake) {
					RopeLeft.SetActive (false);
					RopeRightWork.SetActive (false);
					RopeRightNoWork.SetActive (false);
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence ("hero_rope_break", true);

					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_hero_rope_break);

					SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN53__TAKE_ROPE, 0);
				} else {
					RopeLeft.SetActive (false);
					RopeRightWork.SetActive (false);
					RopeRightNoWork.SetActive (false);
					mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mHeroGAFMovieClip.setSequence ("rope_no", true);
					mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mCumbGAFMovieClip.setSequence ("rope_no", true);

					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_rope_no);
				}
				break;
			// The ratach break sequence ends the screen. Cumb plays break or break_no_rope
			// depending on whether the rope is still there.
			case SCREEN_STATE.ShowBreak:
				ShowONGoingAnimation ();
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence ("left_idle1", false);
				if (Singleton<GameManager>.Instance.screen53State.ropeConnected) {
					mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mCumbGAFMovieClip.setSequence ("break", true);

					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_break);

				} else {
					mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mCumbGAFMovieClip.setSequence ("break_no_rope", true);

					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_break_no_rope);
				}
				mRatachGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mRatachGAFMovieClip.setSequence ("break", true);
				break;
			case SCREEN_STATE.ShowBackToWork:
				ShowONGoingAnimation ();
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence ("left_idle1", false);
				if (Singleton<GameManager>.Instance.screen53State.ropeConnected) {
					mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mCumbGAFMovieClip.setSequence ("back_to_work_rope", true);

					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_back_to_work_rope);

				} else {
					mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mCumbGAFMovieClip.setSequence ("back_to_work_no_rope", true);

					Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_back_to_work_no_rope);
				}
				// Example: on the first back-to-work, ratachDropedCoin is false, so the coin
				// variant plays. Its end sets the flag, so later visits play ratach_back_to_work.
				if (Singleton<GameManager>.Instance.screen53State.ratachDropedCoin) {
					mRatachGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mRatachGAFMovieClip.setSequence("ratach_back_to_work", true);
				}
				else {
					mRatachGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
					mRatachGAFMovieClip.setSequence("ratach_back_to_work_coin", true);					
				}
				break;
			// Coin1 is hidden at once, and the hero handler grants the item and sets tookCoin1
			// when cuc_break_coin ends.
			case SCREEN_STATE.AskForCumbCoin:
				ShowONGoingAnimation ();
				Coin1.SetActive (false);
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence ("cuc_break_coin", true);
				mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mCumbGAFMovieClip.setSequence ("cuc_break_coin", true);

				SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN53__TAKE_COIN1, 0);

				Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_cuc_break_coin);
				break;
			// No animation is started here, and the state stays ShowPhone until the popup calls
			// OnPhoneClose. ratachShoedPhone feeds the picture hint in GetPicHintIndex.
			case SCREEN_STATE.ShowPhone:
				Singleton<GameManager>.Instance.screen53State.ratachShoedPhone = true;
				TurnOffAllMarks ();
				(Instantiate (Resources.Load ("Screen53PhoneCanvas")) as GameObject).GetComponent<Screen53PhoneScript> ().SetPhoneClose(OnPhoneClose);
				SetPicHintActive (false);
				Singleton<ScreensManager>.Instance.ShowHintButtons (false, false);
				// The bar hidden here is shown again in OnPhoneClose.
				Singleton<ItemsManager>.Instance.HideBar ();

				Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_phone_popup);

				SendGameFlowEventWithCheck (AnalyticsUtils.FLOW__SCREEN53__SHOW_PHONE, 0);
				break;
			// When phone_down ends, the hero handler returns the screen to Idle.
			case SCREEN_STATE.ClosePhone:
				ShowONGoingAnimation ();
				mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mHeroGAFMovieClip.setSequence ("phone_down", true);
				mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
				mCumbGAFMovieClip.setSequence ("phone_down", true);	

				Singleton<AudioManager>.Instance.PlaySound (AudioManager.Sound_s53_sky_3_phone_down);

				break;
			}

			mState = newState;

			// Hint availability is recomputed after mState changes, so the checks see the new
			// state.
			CheckPicHintActivation ();
			CheckBHintActivation ();

			if (pendingState != SCREEN_STATE.None) {
				SetState (pendingState);
			}
		}
	}

	/// <summary>
	/// Restores the item bar hidden in ShowPhone before the closing animation starts.
	/// </summary>
	void OnPhoneClose() {
		Singleton<ItemsManager>.Instance.ShowBar ();
		SetState (SCREEN_STATE.ClosePhone);
	}

	/// <summary>
	/// Sets looping background sequences for both workers. Example: not on a break with the rope
	/// disconnected gives Ratach work_idle and Cumb work_idle_no_rope. On a break, both play
	/// break_idle.
	/// </summary>
	private void HandleWorkersIdle() {
		if (Singleton<GameManager>.Instance.screen52State.workersAreInBrake) {
			mRatachGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
			mRatachGAFMovieClip.setSequence ("break_idle", true);
			mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
			mCumbGAFMovieClip.setSequence ("break_idle", true);
		} else {
			mRatachGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
			mRatachGAFMovieClip.setSequence ("work_idle", true);
			if (Singleton<GameManager>.Instance.screen53State.ropeConnected) {
				mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mCumbGAFMovieClip.setSequence ("work_idle", true);
			}
			else {
				mCumbGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
				mCumbGAFMovieClip.setSequence ("work_idle_no_rope", true);
			}
		}
	}

	public override void OnPrepareToCloseScreen() {
		base.OnPrepareToCloseScreen ();
	}

	/// <summary>
	/// Compares the tapped object with each hotspot found in Start. Objects that match none of them
	/// are ignored.
	/// </summary>
	public override void OnUIPress(GameObject UIObject) {
		if (UIObject.Equals (mUIRatach)) {
			SetState (SCREEN_STATE.HandleRatach);
		} else if (UIObject.Equals (mUICumb)) {
			SetState (SCREEN_STATE.HandleCumb);
		} else if (UIObject.Equals (mUICoin2)) {
			SetState (SCREEN_STATE.TakeCoin2);
		} else if (UIObject.Equals (mUIOutLeft)) {
			SetState (SCREEN_STATE.GoOutLeft);
		} else if (UIObject.Equals (mUIOutRight)) {
			SetState (SCREEN_STATE.GoOutRight);
		} else if (UIObject.Equals (mUIRope)) {
			SetState (SCREEN_STATE.HandleRope);
		} else if (UIObject.Equals (mUICumbCoin)) {
			SetState (SCREEN_STATE.AskForCumbCoin);
		}
	}

	/// <summary>
	/// Returns 0 when no hint applies. The break hint takes priority over the phone-solution hint,
	/// which needs the phone shown and the safe still unsolved.
	/// </summary>
	public override int GetPicHintIndex(bool activated) {
		int hintIndex = 0;
		if (Singleton<GameManager>.Instance.screen52State.workerTookABreak == false) {
			hintIndex = HintsManager.SCREEN53__SHOW_BREAK;
		} else if(Singleton<GameManager>.Instance.screen53State.ratachShoedPhone == true && Singleton<GameManager>.Instance.screen54State.solvedSafe == false) {
			hintIndex = HintsManager.SCREEN53__SHOW_PHONE_SOLUTION;
		}
		return hintIndex;
	}
}
