/*
 * Drives a screen whose hero animation depends on the side the player entered from and on the
 * persistent pilpelIsDown flag. OnStartScreen picks EnterRight or EnterLeft, and SetState plays a
 * one-shot hero sequence with its sound. The on_stop_play handler registered in Start reacts to
 * whichever sequence ended: right-side sequences and the final left-side sequences finish the
 * screen after setting the next screen's entry side. The left1_part1 sequence instead chains into
 * a second part chosen by whether the pilpel button was pressed while it played.
 */
using UnityEngine;
using UnityEngine.UI;
using GAF.Core;

public class Screen55Manager : ScreenBaseScript {


    enum SCREEN_STATE
    {
        None,
        EnterRight,
        EnterLeft
    }

    private SCREEN_STATE mState;

    private GAFBakedMovieClip mHeroGAFMovieClip;
    private GAFBakedMovieClip mCloudsGAFMovieClip;

    private GameObject mUIPilpel;

    /// <summary>
    /// Set only by OnUIPress and read when left1_part1 ends, to choose left2_part2, which also
    /// grants the flower item, over left1_part2.
    /// </summary>
    private bool mStatePilpelIsClicked;


    // Use this for initialization
    void Start () {
        mScreenIndex = 56;

        // Base script init
        InitBaseScript();

        mUIPilpel = GameObject.Find("UI_55Pilpel");

        mHeroGAFMovieClip = GameObject.Find("hero55a_baked").GetComponent<GAFBakedMovieClip>();
        mCloudsGAFMovieClip = GameObject.Find("clouds55_baked").GetComponent<GAFBakedMovieClip>();


        // Every hero sequence is started with wrapMode Once, so this fires once when the sequence
        // stops, and the branches route on its name.
        mHeroGAFMovieClip.on_stop_play += delegate (GAFInternal.Core.IGAFMovieClip movieClip) {
            string sequense = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());

            // Right-side exits make screen 56 enter from the right; left-side exits make screen 54
            // enter from the left.
            if(sequense == "right1" || sequense == "right2"){
                Singleton<GameManager>.Instance.screen56State.enterFrom = GameManager.Screen56State.EnterFromEnum.Right;
                SendScreenFinishedEvent( false, -1, true );
            }else if (sequense == "left3" || sequense == "left1_part2" || sequense == "left2_part2") {
                Singleton<GameManager>.Instance.screen54State.enterFrom = GameManager.Screen54State.EnterFromEnum.Left;
                SendScreenFinishedEvent(false, 55, true);
            }else if (sequense == "left1_part1") { // pilpel
                // The button is offered only during left1_part1; the flower item is added here
                // when that part ends, not when the button is pressed.
                mUIPilpel.SetActive(false);
                if (mStatePilpelIsClicked) {
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("left2_part2", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s55_sky_5_left2_part2);
                    
                    Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S55_Flower);
                }else{
                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("left1_part2", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s55_sky_5_left1_part2);
                }
            }

        };

        mStatePilpelIsClicked = false;

        // Base screen start
        StartCommon();
       
    }

    public override void OnStartScreen()
    {
        HandleMarksOnUI();
        TurnOffAllMarks();


        // The clouds loop for as long as the screen is shown, independently of the hero clip.
        mCloudsGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
        mCloudsGAFMovieClip.setSequence("Default", true);


        // The analytics screen event and the screen time counter start only on the first visit.
        if (Singleton<GameManager>.Instance.screen55State.firstTimeOnScreen)
        {
            Singleton<GameManager>.Instance.screen55State.firstTimeOnScreen = false;

            Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);
            Singleton<GameManager>.Instance.screenTimeCounter = Time.time;
        }

        // Any entry side other than Right leads to EnterLeft.
        if (Singleton<GameManager>.Instance.screen55State.enterFrom == GameManager.Screen55State.EnterFromEnum.Right)
        {
            SetState(SCREEN_STATE.EnterRight);
        }
        else
        {
            SetState(SCREEN_STATE.EnterLeft);
        }


        if (!Singleton<AudioManager>.Instance.IsBackgroundMusicPlaying())
        {
            Singleton<AudioManager>.Instance.PlayBackgroundMusicScreen(51, 0.5f, true);
        }

    }


    void SetState(SCREEN_STATE newState)
    {
        // Setting the current state again does nothing, so the hero sequence and its sound are not
        // restarted.
        if (mState != newState)
        {
            Debug.Log("Screen state from: " + mState + " to: " + newState);

            SCREEN_STATE delayedState = SCREEN_STATE.None;

            switch (newState)
            {
                case SCREEN_STATE.EnterRight:
                    ShowONGoingAnimation();

                    // Once pilpelIsDown is set, each side plays its alternative sequence (right2
                    // or left3), and the enter flow event is sent only for right1.
                    if (Singleton<GameManager>.Instance.screen55State.pilpelIsDown) {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("right2", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s55_sky_5_right2);
                    } else {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("right1", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s55_sky_5_right1);

                        SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN55__ENTER, 0L);
                    }

                    break;
                case SCREEN_STATE.EnterLeft:
                    ShowONGoingAnimation();

                    if (Singleton<GameManager>.Instance.screen55State.pilpelIsDown) {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("left3", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s55_sky_5_left3);
                    } else {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("left1_part1", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s55_sky_5_left1_part1);

                        // Hidden again either by OnUIPress or when left1_part1 ends.
                        mUIPilpel.SetActive(true);
                    }

                    break;
            }

            mState = newState;

            // Hint check
            CheckPicHintActivation();
            CheckBHintActivation();

            // Go to delayed state
            if (delayedState != SCREEN_STATE.None)
            {
                SetState(delayedState);
            }
        }
    }


    public override void OnPrepareToCloseScreen()
    {
        base.OnPrepareToCloseScreen();
    }

    // Screen control
    public override void OnUIPress(GameObject UIObject)
    {
        // Sets the persistent pilpelIsDown, so later entries from either side take right2 or
        // left3, and the local flag, so the running left1_part1 continues into left2_part2.
        if (UIObject.Equals(mUIPilpel))
        {
            mStatePilpelIsClicked = true;
            Singleton<GameManager>.Instance.screen55State.pilpelIsDown = true;
            mUIPilpel.SetActive(false);

            SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN55__TAKE_FLOWER, 0L);
        }
    }

    // HINTS
    public override int GetPicHintIndex(bool activated)
    {
        // Returns 0 whatever activated is.
        return 0;
    }



}
