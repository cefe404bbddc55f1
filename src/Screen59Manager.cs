/*
 * Runs one interactive game screen as a small state machine: the player taps three flower targets
 * and then a gate, and each tap plays a one-shot hero animation. SetState is where clip sequences,
 * sounds and object visibility change. OnUIPress maps taps to states, and the hero clip's
 * on_stop_play callback maps finished sequences back to idle states while recording progress.
 * Per-flower and gate flags persist across states and decide which gray or red flower objects and
 * which UI targets are shown. The finished "finish" sequence ends the screen.
 */
using System;
using DG.Tweening;
using GAF.Core;
using GAFInternal.Core;
using UnityEngine;

//---------------------------------------------------------------------------------------
public class Screen59Manager : ScreenBaseScript
{
    //-----------------------------------------------------------------------------------
    enum SCREEN_STATE
    {
        /// <summary>
        /// None is the default value of mState, so the first SetState call always passes the
        /// same-state guard; SetState also uses it to mean "no follow-up state".
        /// </summary>
        None,
        EnterRight, // вход
        Idle,       // ожидание действий от игрока
        /// <summary>
        /// Reached only after the "open_gate" sequence completes; the next gate tap then plays
        /// "finish".
        /// </summary>
        Idle3,      // ожидание действий от игрока в тот момент, когда дальше пути нет
        HandleFlower1,
        HandleFlower2,
        HandleFlower3,
        HandleGate
    };

	//--- Public data -------------------------------------------------------------------

	//--- Private data ------------------------------------------------------------------
    SCREEN_STATE mState;

    /// <summary>
    /// Each flower has a gray and a red object, with gray shown while the flower is not activated
    /// and red once it is; flower 1's gray is hidden on every Idle entry.
    /// </summary>
    public GameObject mFlower1Gray;
    public GameObject mFlower2Gray;
    public GameObject mFlower3Gray;

    public GameObject mFlower1Red;
    public GameObject mFlower2Red;
    public GameObject mFlower3Red;

    /// <summary>
    /// The hero clip's sequence is set only in SetState, and its stop event is what moves the
    /// screen forward.
    /// </summary>
    GAFBakedMovieClip mHeroGAFMovieClip;
    GAFBakedMovieClip mCloudsGAFMovieClip;

    GameObject mUIFlower1;
    GameObject mUIFlower2;
    GameObject mUIFlower3;
    GameObject mUIGate;

    /// <summary>
    /// Progress flags are set to true only in the stop callback, after the matching sequence has
    /// played, and are reset to false in Start.
    /// </summary>
    bool mStateFlower1Active;
    bool mStateFlower2Active;
    bool mStateFlower3Active;
    bool mStateGateIsOpen;

    //-----------------------------------------------------------------------------------
    // MonoBehaviour
    void Start()
	{
        mScreenIndex = 60;
        DoNotShowHints = true;

        InitBaseScript();

        // GameObject.Find returns only active objects, so these targets must be active when Start
        // runs; the stored references are later toggled and compared against taps in OnUIPress.
        mUIFlower1 = GameObject.Find("UI_59Flower1");
        mUIFlower2 = GameObject.Find("UI_59Flower2");
        mUIFlower3 = GameObject.Find("UI_59Flower3");
        mUIGate    = GameObject.Find("UI_59Gate");

        // GetComponent is called directly on the Find result, so a missing object throws here.
        mHeroGAFMovieClip   = GameObject.Find("hero59c_baked").GetComponent<GAFBakedMovieClip>();
        mCloudsGAFMovieClip = GameObject.Find("clouds59_baked").GetComponent<GAFBakedMovieClip>();

        // The handler reads the name of the sequence that just stopped and advances progress;
        // names not listed, such as the idle sequences, do nothing.
        mHeroGAFMovieClip.on_stop_play += movieClip =>
        {
            string lSequenceName = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());
            if (lSequenceName == "open")
            {
                SetState(SCREEN_STATE.Idle);
            }
            else if (lSequenceName == "flower1")
            {
                mStateFlower1Active = true;
                SetState(SCREEN_STATE.Idle);
            }
            else if (lSequenceName == "flower2")
            {
                // Red flower 1, which HandleFlower2 may have shown during the animation, is hidden
                // again here.
                mStateFlower2Active = true;
                mFlower2Red.SetActive(true);

                mFlower1Red.SetActive(false);

                SetState(SCREEN_STATE.Idle);
            }
            else if (lSequenceName == "flower3")
            {
                mStateFlower3Active = true;
                mFlower1Red.SetActive(false);
                mFlower3Red.SetActive(true);

                SetState(SCREEN_STATE.Idle);
            }
            else if (lSequenceName == "open_gate")
            {
                // Goes to Idle3 rather than Idle, so the hero loops "idle3" and the gate stays
                // tappable for the final step.
                mStateGateIsOpen = true;
                SetState(SCREEN_STATE.Idle3);
            }
            else if (lSequenceName == "finish")
            {
                // Ends the screen without changing state.
                SendScreenFinishedEvent();
            }
        };

        mStateFlower1Active = false;
        mStateFlower2Active = false;
        mStateFlower3Active = false;
        mStateGateIsOpen = false;

        StartCommon();
    }

    //-------------------------------------------------------------------------------------------------------------------
    // event of ScreenBaseScript
    public override void OnStartScreen()
    {
        // Flowers 2 and 3 start gray with their red versions hidden; flower 1's objects are left
        // as the scene set them.
        HandleMarksOnUI();
        TurnOffAllMarks();

        mFlower2Gray.SetActive(true);
        mFlower3Gray.SetActive(true);

        mFlower2Red.SetActive(false);
        mFlower3Red.SetActive(false);

        // Clouds loop on their own, independent of the screen state.
        mCloudsGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
        mCloudsGAFMovieClip.setSequence("Default", true);

        // Plays the one-shot "open" sequence; its stop event leads to Idle.
        SetState(SCREEN_STATE.EnterRight);

        // Music is started only if none is playing, so music already running carries over.
        if (Singleton<AudioManager>.Instance.IsBackgroundMusicPlaying() != true)
			AudioManager.Instance.PlayBackgroundMusicScreen (mScreenIndex, 1f, true /*--- loop*/);

        SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN59__ENTER);
        AnalyticsUtils.Instance.SendScreenEvent(gameObject.name);
    }

    //-------------------------------------------------------------------------------------------------------------------
    void SetState(SCREEN_STATE newState)
    {
        // Calls for the current state are ignored, so tapping the same target twice does not
        // restart its animation.
        if (mState != newState)
        {
            Debug.Log("Screen state from: " + mState + " to: " + newState);
            SCREEN_STATE lStateOnExit = SCREEN_STATE.None;

            switch (newState)
            {
                // entering
                case SCREEN_STATE.EnterRight:
                    ShowONGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("open", true);

                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s59_sky_8_open);
                    break;

                case SCREEN_STATE.Idle:
                    HideOnGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
                    // Uses "idle1" until flower 1 has been activated, then "idle2".
                    mHeroGAFMovieClip.setSequence(mStateFlower1Active == false ? "idle1" : "idle2", true);

                    // Example: with flowers 1 and 2 done and flower 3 not, gray 3 and red 2 show,
                    // UI targets 1 and 2 hide, UI 3 shows, and the gate stays hidden.
                    mFlower1Gray.SetActive(false);
                    mFlower2Gray.SetActive(mStateFlower2Active == false);
                    mFlower3Gray.SetActive(mStateFlower3Active == false);

                    mFlower2Red.SetActive(mStateFlower2Active);
                    mFlower3Red.SetActive(mStateFlower3Active);

                    mUIFlower1.SetActive(mStateFlower1Active == false);
                    mUIFlower2.SetActive(mStateFlower2Active == false);
                    mUIFlower3.SetActive(mStateFlower3Active == false);
                    // The gate target appears only once all three flowers are activated.
                    mUIGate.SetActive(mStateFlower1Active && mStateFlower2Active && mStateFlower3Active);
                    break;

                case SCREEN_STATE.Idle3:
                    HideOnGoingAnimation();
                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Loop;
                    mHeroGAFMovieClip.setSequence("idle3", true);

                    mUIGate.SetActive(true);
                    break;

                // handling
                case SCREEN_STATE.HandleFlower1:
                    ShowONGoingAnimation();
                    mFlower2Gray.SetActive(mStateFlower2Active == false);
                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("flower1", true);

                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s59_sky_8_flower1);
                    break;

                case SCREEN_STATE.HandleFlower2:
                    ShowONGoingAnimation();
                    mFlower2Gray.SetActive(false);
                    // Red flower 1 is shown during this animation only if flower 1 is already
                    // activated; the stop callback hides it again.
                    mFlower1Red.SetActive(mStateFlower1Active);
                    mFlower1Gray.SetActive(mStateFlower1Active == false);

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("flower2", true);

                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s59_sky_8_flower2);
                    break;

                case SCREEN_STATE.HandleFlower3:
                    ShowONGoingAnimation();
                    mFlower3Gray.SetActive(false);
                    mFlower1Red.SetActive(mStateFlower1Active);
                    mFlower1Gray.SetActive(mStateFlower1Active == false);

                    mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("flower3", true);

                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s59_sky_8_flower3);
                    break;

                case SCREEN_STATE.HandleGate:
                    ShowONGoingAnimation();
                    // A gate tap has two outcomes: the first plays "open_gate", and a tap after
                    // the gate is open plays "finish".
                    if (mStateGateIsOpen)
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("finish", true);

                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s59_sky_8_finish);
                    }
                    else
                    {
                        // All red flowers are hidden while the gate opens, and Idle3 does not show
                        // them again.
                        mFlower1Red.SetActive(false);
                        mFlower2Red.SetActive(false);
                        mFlower3Red.SetActive(false);

                        mHeroGAFMovieClip.settings.wrapMode = GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("open_gate", true);

                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s59_sky_8_open_gate);
                    }

                    break;
            }

            // mState is stored after the case runs, so both hint checks see the new state.
            mState = newState;
            CheckPicHintActivation();
            CheckBHintActivation();

            if (lStateOnExit != SCREEN_STATE.None)
                SetState(lStateOnExit);
        }
    }

    //-------------------------------------------------------------------------------------------------------------------
    // event of ScreenBaseScript
    public override void OnPrepareToCloseScreen()
    {
        base.OnPrepareToCloseScreen();
    }

    //---------------------------------------------------------------------------------------
    // event of ScreenBaseScript
    public override void OnUIPress(GameObject UIObject)
    {
        // The tapped object is matched against the stored UI references; any other object is
        // ignored.
        if (UIObject.Equals(mUIFlower1))
        {
            SetState(SCREEN_STATE.HandleFlower1);
        }
        else if (UIObject.Equals(mUIFlower2))
        {
            SetState(SCREEN_STATE.HandleFlower2);
        }
        else if (UIObject.Equals(mUIFlower3))
        {
            SetState(SCREEN_STATE.HandleFlower3);
        }
        else if (UIObject.Equals(mUIGate))
        {
            SetState(SCREEN_STATE.HandleGate);
        }
    }

    //-------------------------------------------------------------------------------------------------------------------
    // event of ScreenBaseScript
    public override int GetPicHintIndex(bool activated)
    {
        // Returns 0 whatever the value of activated.
        return 0;
    }

    //---------------------------------------------------------------------------------------
}
