/*
 * Runs one game screen as a state machine over a baked GAF hero animation, with a separate cart
 * clip and looping clouds. Taps on UI hotspots arrive in OnUIPress. It either calls SetState
 * directly or, when the hero stands at the other idle spot, records a pending flag and first plays
 * a walk between the two spots. SetState starts the clip and sound for the new state. The hero
 * clip's on_stop_play handler, attached in Start, reads which sequence just ended, writes progress
 * into the shared GameManager screen state and the items, and picks the next state. OnStartScreen
 * rebuilds the visible objects from that saved progress before it chooses the entry state.
 */
using UnityEngine;

public class Screen54Manager : ScreenBaseScript
{
    /// <summary>
    /// Idle states are where the hero waits for input; most other states last for one hero sequence
    /// played once and end in the on_stop_play handler. IdleRight loops idle1 and IdleLeft loops
    /// idle_2, so the two GoToIdle states are walks between those spots.
    /// </summary>
    enum SCREEN_STATE
    {
        None = 0,           //0
        Open,               //1
        EnterRight,         //2
        EnterLeft,          //3
        IdleRight,          //4
        CartIn,             //5
        TakeManuela,        //6
        Coin1Pick,          //7
        IdleLeft,           //8
        GoToIdleLeft,       //9
        HandleDoor,         //10
        GoToIdleRight,      //11
        GoOutRight,         //12
        HandleCartInAir,    //13
        HandleCartDocking,  //14
        IdleCart,           //15
        GoOutLeft,          //16
    };

    /// <summary>
    /// Signature of the callback passed to Screen54SafeScript.SetOnClosed; OnSafeClose matches it
    /// and receives whether the safe was won.
    /// </summary>
    public delegate void SafeClosedDelegate(bool didWin);

    /// <summary>
    /// Current state. SetState compares against it to ignore repeat requests, and updates it only
    /// after the new state's case has run, so a case can still read the state being left.
    /// </summary>
    private SCREEN_STATE mState = SCREEN_STATE.None;
    /// <summary>
    /// Scene objects assigned in the inspector. Their active flags mirror saved progress in
    /// screen54State: OnStartScreen sets them, and they are toggled again as items are taken.
    /// </summary>
    public GameObject Coin1;
    public GameObject Coin2;
    public GameObject Manuela;
    public GameObject DoorOpen;
    public GameObject DoorClosed;
    /// <summary>
    /// Hero, clouds and cart clips found by name in Start; every hero sequence that ends reports
    /// back through the hero clip's on_stop_play handler.
    /// </summary>
    GAF.Core.GAFBakedMovieClip mHeroGAFMovieClip;
    GAF.Core.GAFBakedMovieClip mCloudsGAFMovieClip;
    GAF.Core.GAFBakedMovieClip mCartGAFMovieClip;

    /// <summary>
    /// Tappable hotspots looked up once in Start; OnUIPress compares each tap against these
    /// references, and the idle states choose which of them are active.
    /// </summary>
    GameObject mUIOutRight;
    GameObject mUICartInAir;
    GameObject mUICartDocking;
    GameObject mUIManunela;
    GameObject mUICoin1;
    GameObject mUIDoor;
    GameObject mUIOutLeft;

    /// <summary>
    /// Requests held while the hero walks between idle spots. The left-side ones (door, cart in
    /// air, cart docking) are read when idle1_to_idle2 ends, and the right-side ones (coin,
    /// Manuela) when idle2_to_idle1 ends. Each flag is cleared as it is acted on, and only the
    /// first set flag in check order is handled per walk.
    /// </summary>
    bool mStatePendingHandleDoor;
    bool mStatePendingCoin1;
    bool mStatePendingManuela;
    bool mStatePendingCartInAir;
    bool mStatePendingCartDocking;

    // Use this for initialization
    void Start()
    {
        mScreenIndex = 55;

        InitBaseScript();

        // These hotspot objects, and the three baked clips below, must be active in the scene when
        // Start runs, since GameObject.Find returns only active objects.
        mUIOutRight     = GameObject.Find ("UI_54OutRight");
        mUICartInAir    = GameObject.Find ("UI_54CartInAir");
        mUICartDocking  = GameObject.Find ("UI_54CartDocking");
        mUIManunela     = GameObject.Find ("UI_54Manuela");
        mUICoin1        = GameObject.Find ("UI_54Coin1");
        mUIDoor         = GameObject.Find ("UI_54Door");
        mUIOutLeft      = GameObject.Find ("UI_54OutLeft");

        mHeroGAFMovieClip   = GameObject.Find("hero54b_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();
        mCloudsGAFMovieClip = GameObject.Find("clouds54_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();
        mCartGAFMovieClip   = GameObject.Find("cart54a_baked").GetComponent<GAF.Core.GAFBakedMovieClip>();

        // Completion router: when a hero sequence stops, its name decides what progress to record
        // and which state comes next. Sequence names not listed below cause no action.
        mHeroGAFMovieClip.on_stop_play += (movieClip) =>
        {
            var sequenceIndex = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());
            // The intro has ended, so the cart clip is shown and set to cart_1 while the hero
            // moves to EnterRight, which plays right_to_idle1.
            if (sequenceIndex == "boss_in")
            {
                mCartGAFMovieClip.transform.gameObject.SetActive(true);
                mCartGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                mCartGAFMovieClip.setSequence("cart_1", false);
                SetState(SCREEN_STATE.EnterRight);
            }
            else if (sequenceIndex == "manuela")
            {
                // Progress is saved before the item is granted and the hero returns to the right
                // idle; TakeManuela had already hidden the scene object.
                Singleton<GameManager>.Instance.screen54State.tookManuela = true;
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S54_Manuela);
                SetState(SCREEN_STATE.IdleRight);
            }
            else if (sequenceIndex == "idle2_to_idle1")
            {
                // Arrival at the right spot after a walk. A queued coin tap is handled before a
                // queued Manuela tap, and if both were set, the Manuela flag stays set until the
                // next walk to the right ends.
                if (mStatePendingCoin1)
                {
                    mStatePendingCoin1 = false;
                    SetState(SCREEN_STATE.Coin1Pick);
                }
                else if (mStatePendingManuela)
                {
                    mStatePendingManuela = false;
                    SetState(SCREEN_STATE.TakeManuela);
                }
                else
                {
                    SetState(SCREEN_STATE.IdleRight);
                }
            }
            else if (sequenceIndex == "idle1_to_idle2")
            {
                // Arrival at the left spot. The door is checked first, then the cart in air, then
                // cart docking; with nothing queued, the hero simply idles on the left.
                if (mStatePendingHandleDoor)
                {
                    mStatePendingHandleDoor = false;
                    SetState(SCREEN_STATE.HandleDoor);
                }
                else if (mStatePendingCartInAir)
                {
                    mStatePendingCartInAir = false;
                    SetState(SCREEN_STATE.HandleCartInAir);
                }
                else if (mStatePendingCartDocking)
                {
                    mStatePendingCartDocking = false;
                    SetState(SCREEN_STATE.HandleCartDocking);
                }
                else
                {
                    SetState(SCREEN_STATE.IdleLeft);
                }
            }
            else if (sequenceIndex == "coin_pick")
            {
                Singleton<GameManager>.Instance.screen54State.tookCoin1 = true;
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S54_Coin1);
                SetState(SCREEN_STATE.IdleRight);
            }
            else if (sequenceIndex == "idle2_door")
            {
                // The safe was won and its door sequence has ended. The open door and the second
                // coin become visible, and isDoorOpen is saved so OnStartScreen restores them on
                // later visits.
                Singleton<GameManager>.Instance.screen54State.isDoorOpen = true;
                DoorClosed.SetActive(false);
                DoorOpen.SetActive(true);
                Coin2.SetActive(true);

                SetState(SCREEN_STATE.IdleLeft);
            }
            else if (sequenceIndex == "coin_door")
            {
                Singleton<GameManager>.Instance.screen54State.tookCoin2 = true;
                Singleton<ItemsManager>.Instance.AddItem(ItemsManager.GAME_ITEMS.S54_Coin2);
                SetState(SCREEN_STATE.IdleLeft);
            }
            else if (sequenceIndex == "idle1_to_right" || sequenceIndex == "idle2_to_right")
            {
                // Exiting right marks screen 53 to be entered from its left before this screen
                // finishes.
                Singleton<GameManager>.Instance.screen53State.enterFrom = GameManager.Screen53State.EnterFromEnum.Left;
                SendScreenFinishedEvent(false, 54);
            }
            else if (sequenceIndex == "right_to_idle1")
            {
                // The first completed entry from the right is followed by CartIn, which plays the
                // cart arriving. The flag is saved so later entries go straight to IdleRight.
                if (!Singleton<GameManager>.Instance.screen54State.cartEnteredFirstTime)
                {
                    Singleton<GameManager>.Instance.screen54State.cartEnteredFirstTime = true;
                    SetState(SCREEN_STATE.CartIn);
                }
                else
                {
                    SetState(SCREEN_STATE.IdleRight);
                }

            }
            else if (sequenceIndex == "cart_rope_hook")
            {
                // Hook and rope are removed only here, after the full hook-and-rope sequence. The
                // cart clip is shown again in its docked pose, and cartDocking makes the idle
                // states offer the docking hotspot instead of the in-air one.
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S53_Hook);
                Singleton<ItemsManager>.Instance.RemoveItem(ItemsManager.GAME_ITEMS.S53_Rope);

                mCartGAFMovieClip.transform.gameObject.SetActive(true);
                mCartGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                mCartGAFMovieClip.setSequence("cart_idle2", false);

                Singleton<GameManager>.Instance.screen54State.cartDocking = true;
                SetState(SCREEN_STATE.IdleLeft);
            }
            else if (sequenceIndex == "cart_try_hook")
            {
                // Attempts made with an item missing record no progress and return the hero to the
                // left idle.
                SetState(SCREEN_STATE.IdleLeft);
            }
            else if (sequenceIndex == "cart_rope")
            {
                SetState(SCREEN_STATE.IdleLeft);
            }
            else if (sequenceIndex == "cart_try")
            {
                SetState(SCREEN_STATE.IdleLeft);
            }
            else if (sequenceIndex == "cart_in2")
            {
                // Time since the first visit, whose start OnStartScreen stored. For example, a
                // counter of 12.4 and a Time.time of 95.9 give 83.5, which the cast to long sends
                // as 83.
                var timeElapsed = Time.time - Singleton<GameManager>.Instance.screenTimeCounter;
                Singleton<AnalyticsUtils>.Instance.SendScreenTiming(gameObject.name, (long)timeElapsed);

                // cartDocking is cleared and screen 55 is set to be entered from its right before
                // the screen finishes with true; the cart_out exit below passes false instead.
                Singleton<GameManager>.Instance.screen54State.cartDocking = false;

                Singleton<GameManager>.Instance.screen55State.enterFrom = GameManager.Screen55State.EnterFromEnum.Right;
                SendScreenFinishedEvent(true);
            }
            else if (sequenceIndex == "cart_out")
            {
                Singleton<GameManager>.Instance.screen55State.enterFrom = GameManager.Screen55State.EnterFromEnum.Right;
                SendScreenFinishedEvent(false);
            }
            else if (sequenceIndex == "in_right")
            {
                // in_right is played by EnterLeft, so when it ends the hero rests in the cart
                // idle.
                SetState(SCREEN_STATE.IdleCart);
            }
        };

        // The cart clip reports its own end: when cart_1 finishes, the hero goes to IdleRight.
        // During CartIn this is what moves the screen on, since the hero only loops idle1 there.
        mCartGAFMovieClip.on_stop_play += (movieClip) =>
        {
            var sequenceIndex = movieClip.sequenceIndexToName(movieClip.getCurrentSequenceIndex());
            if ( sequenceIndex == "cart_1")
            {
                SetState(SCREEN_STATE.IdleRight);
            }
        };


        mStatePendingHandleDoor = false;
        mStatePendingCoin1 = false;
        mStatePendingManuela = false;
        mStatePendingCartInAir = false;
        mStatePendingCartDocking = false;

        StartCommon();
    }
    
    public override void OnStartScreen()
    {
        // Marks are refreshed and then all turned off; the idle states reached below switch
        // hotspots back on.
        HandleMarksOnUI();
        TurnOffAllMarks();

        // Visibility is rebuilt from saved progress on every start, because taking an item only
        // toggled these objects during the visit it happened in.
        Coin1.SetActive(!Singleton<GameManager>.Instance.screen54State.tookCoin1);
        Manuela.SetActive(!Singleton<GameManager>.Instance.screen54State.tookManuela);

        DoorClosed.SetActive(!Singleton<GameManager>.Instance.screen54State.isDoorOpen);
        DoorOpen.SetActive(Singleton<GameManager>.Instance.screen54State.isDoorOpen);
        // The second coin shows only behind an open door and only until it is taken. For example,
        // a door that is open with the coin already taken gives true && false, so the coin stays
        // hidden.
        Coin2.SetActive(Singleton<GameManager>.Instance.screen54State.isDoorOpen && !Singleton<GameManager>.Instance.screen54State.tookCoin2);

        mCloudsGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
        mCloudsGAFMovieClip.setSequence("Default", true);

        // The cart clip's resting pose follows cartDocking: cart_idle2 once hook and rope were
        // used, cart_idle1 otherwise.
        if (Singleton<GameManager>.Instance.screen54State.cartDocking)
        {
            mCartGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
            mCartGAFMovieClip.setSequence("cart_idle2", false);
        }
        else
        {
            mCartGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
            mCartGAFMovieClip.setSequence("cart_idle1", false);
        }

        // The first visit starts the timer that is read when cart_in2 ends and plays the intro.
        // Later visits enter by the saved side, and any other enterFrom value leaves the state
        // unchanged.
        if (Singleton<GameManager>.Instance.screen54State.firstTimeOnScreen)
        {
            Singleton<GameManager>.Instance.screen54State.firstTimeOnScreen = false;
            Singleton<GameManager>.Instance.screenTimeCounter = Time.time;
            Singleton<AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);
            SetState(SCREEN_STATE.Open);
        }
        else if (Singleton<GameManager>.Instance.screen54State.enterFrom == GameManager.Screen54State.EnterFromEnum.Right)
        {
            SetState(SCREEN_STATE.EnterRight);
        }
        else if (Singleton<GameManager>.Instance.screen54State.enterFrom == GameManager.Screen54State.EnterFromEnum.Left)
        {
            SetState(SCREEN_STATE.EnterLeft);
        }
    }

    void SetState(SCREEN_STATE newState)
    {
        // Requests for the current state are dropped, so a duplicate tap or completion does not
        // restart a clip.
        if (mState != newState)
        {
            Debug.Log("Screen state from: " + mState + " to: " + newState);

            var subState = SCREEN_STATE.None;

            switch (newState)
            {
                // Intro: the cart stays hidden until boss_in ends and its handler shows it.
                case SCREEN_STATE.Open:
                {
                    ShowONGoingAnimation();

                    mCartGAFMovieClip.transform.gameObject.SetActive(false);

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("boss_in", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_boss_in);
                    SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN54__ENTER);
                }
                break;

                case SCREEN_STATE.EnterRight:
                {
                    ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("right_to_idle1", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_right_to_idle1);
                }
                break;

                case SCREEN_STATE.EnterLeft:
                {
                    ShowONGoingAnimation();

                    mCartGAFMovieClip.transform.gameObject.SetActive(false);

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("in_right", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_in_right);
                }
                break;

                // Both idle states enable the same hotspots from saved progress. Each item hotspot
                // stays while its item is untaken, the door hotspot stays until the second coin is
                // taken, and cartDocking selects exactly one of the two cart hotspots.
                case SCREEN_STATE.IdleRight:
                {
                    HideOnGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mHeroGAFMovieClip.setSequence("idle1", true);

                    mUIOutRight     .SetActive(true);
                    mUIManunela     .SetActive(!Singleton<GameManager>.Instance.screen54State.tookManuela);
                    mUICoin1        .SetActive(!Singleton<GameManager>.Instance.screen54State.tookCoin1);
                    mUIDoor         .SetActive(!Singleton<GameManager>.Instance.screen54State.tookCoin2);
                    mUICartInAir    .SetActive(!Singleton<GameManager>.Instance.screen54State.cartDocking);
                    mUICartDocking  .SetActive(Singleton<GameManager>.Instance.screen54State.cartDocking);
                }
                break;
                
                case SCREEN_STATE.IdleLeft:
                {
                    HideOnGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mHeroGAFMovieClip.setSequence("idle_2", true);

                    mUIOutRight     .SetActive(true);
                    mUIManunela     .SetActive(!Singleton<GameManager>.Instance.screen54State.tookManuela);
                    mUICoin1        .SetActive(!Singleton<GameManager>.Instance.screen54State.tookCoin1);
                    mUIDoor         .SetActive(!Singleton<GameManager>.Instance.screen54State.tookCoin2);
                    mUICartInAir    .SetActive(!Singleton<GameManager>.Instance.screen54State.cartDocking);
                    mUICartDocking  .SetActive(Singleton<GameManager>.Instance.screen54State.cartDocking);
                }
                break;
                
                // Reached when in_right ends after EnterLeft; of the hotspots, only the left exit
                // is enabled here.
                case SCREEN_STATE.IdleCart:
                {
                    HideOnGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mHeroGAFMovieClip.setSequence("cart_idle", true);

                    mUIOutLeft.SetActive(true);
                }
                break;

                // This state ends when the cart clip's cart_1 finishes, not on a hero sequence,
                // because the hero clip loops idle1 meanwhile.
                case SCREEN_STATE.CartIn:
                {
                    mCartGAFMovieClip.transform.gameObject.SetActive(true);

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mHeroGAFMovieClip.setSequence("idle1", true);

                    mCartGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mCartGAFMovieClip.setSequence("cart_1", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_cart_1);
                }
                break;
                
                // The scene object is hidden at once; the item and the saved flag are given only
                // when the manuela sequence ends.
                case SCREEN_STATE.TakeManuela:
                {
                    ShowONGoingAnimation();

                    Manuela.SetActive(false);

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("manuela", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_manuela);
                    SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN54__TAKE_MANUELA);
                }
                break;
                
                case SCREEN_STATE.Coin1Pick:
                {
                    ShowONGoingAnimation();

                    Coin1.SetActive(false);

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("coin_pick", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_coin_pick);
                    SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN54__TAKE_COIN1);
                }
                break;

                // With the door still shut, the safe puzzle prefab is loaded from Resources and
                // instantiated as an overlay, and the item bar, marks, picture hint and hint
                // buttons are hidden. The state stays HandleDoor until OnSafeClose runs. With the
                // door open, the tap picks up the second coin instead.
                case SCREEN_STATE.HandleDoor:
                {
                    ShowONGoingAnimation();

                    if (!Singleton<GameManager>.Instance.screen54State.isDoorOpen)
                    {
                        TurnOffAllMarks();

                        Singleton<ItemsManager>.Instance.HideBar();

                        var screenPrefab = Resources.Load("Screen54SafeCanvas") as GameObject; //loads into memory
                        var gameObj = Instantiate(screenPrefab); //this instantiates and adds it to the hierarchy
                        gameObj.GetComponent<Screen54SafeScript>().SetOnClosed(new SafeClosedDelegate(OnSafeClose));

                        SetPicHintActive(false);

                        Singleton<ScreensManager>.Instance.ShowHintButtons(false, false);

                        Singleton<AudioManager>.Instance.PlayGeneralSound(AudioManager.Sound_general_popin);
                    }
                    else
                    {
                        Coin2.SetActive(false);

                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("coin_door", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_coin_door);
                        SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN54__TAKE_COIN2);
                    }
                }
                break;
                
                case SCREEN_STATE.GoToIdleLeft:
                {
                    ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("idle1_to_idle2", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_idle1_to_idle2);
                }
                break;
                
                case SCREEN_STATE.GoToIdleRight:
                {
                    ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("idle2_to_idle1", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_idle2_to_idle1);
                }
                break;
                
                // The four branches cover every combination of holding hook and rope, so exactly
                // one runs. Only holding both docks the cart; it also hides the cart clip while
                // cart_rope_hook plays, and that sequence's completion shows the clip again.
                case SCREEN_STATE.HandleCartInAir:
                {
                    ShowONGoingAnimation();

                    if (Singleton<ItemsManager>.Instance.HaveItem (ItemsManager.GAME_ITEMS.S53_Hook) && Singleton<ItemsManager>.Instance.HaveItem (ItemsManager.GAME_ITEMS.S53_Rope))
                    {
                        mCartGAFMovieClip.transform.gameObject.SetActive(false);

                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("cart_rope_hook", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_cart_rope_hook);
                        SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN54__CART_DOCKING);
                    }
                    else if (Singleton<ItemsManager>.Instance.HaveItem (ItemsManager.GAME_ITEMS.S53_Hook) && !Singleton<ItemsManager>.Instance.HaveItem (ItemsManager.GAME_ITEMS.S53_Rope))
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("cart_try_hook", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_cart_try_hook);
                    }
                    else if (!Singleton<ItemsManager>.Instance.HaveItem (ItemsManager.GAME_ITEMS.S53_Hook) && Singleton<ItemsManager>.Instance.HaveItem (ItemsManager.GAME_ITEMS.S53_Rope))
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("cart_rope", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_cart_rope);
                    }
                    else if (!Singleton<ItemsManager>.Instance.HaveItem (ItemsManager.GAME_ITEMS.S53_Hook) && !Singleton<ItemsManager>.Instance.HaveItem (ItemsManager.GAME_ITEMS.S53_Rope))
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("cart_try", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_cart_try);
                    }
                }
                break;
                
                case SCREEN_STATE.HandleCartDocking:
                {
                    ShowONGoingAnimation();

                    // The cart clip is hidden while cart_in2 plays, and the end of that sequence
                    // finishes the screen.
                    mCartGAFMovieClip.transform.gameObject.SetActive(false);

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("cart_in2", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_cart_in2);
                }
                break;

                case SCREEN_STATE.GoOutRight:
                {
                    ShowONGoingAnimation();

                    // mState still holds the state being left, so a walk out from IdleRight plays
                    // idle1_to_right and a walk out from any other state plays idle2_to_right.
                    if (mState == SCREEN_STATE.IdleRight)
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("idle1_to_right", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_idle1_to_right);
                    }
                    else
                    {
                        mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                        mHeroGAFMovieClip.setSequence("idle2_to_right", true);
                        Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_idle2_to_right);
                    }
                }
                break;
                
                case SCREEN_STATE.GoOutLeft:
                {
                    ShowONGoingAnimation();

                    mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
                    mHeroGAFMovieClip.setSequence("cart_out", true);
                    Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_cart_out);
                }
                break;

                default:
                break;
            }

            // Assigned only after the case has run, which GoOutRight relies on; the hint checks
            // below then see the new state.
            mState = newState;

            CheckPicHintActivation();
            CheckBHintActivation();
            
            if (subState != SCREEN_STATE.None)
            {
                SetState(subState);
            }
        }
    }
    
    /// <summary>
    /// Called by the safe overlay when it closes, and the item bar is shown again either way. A win
    /// saves solvedSafe, which GetPicHintIndex reads, and plays idle2_door without SetState, so
    /// mState stays HandleDoor until that sequence ends and its handler opens the door. A loss
    /// returns to IdleLeft.
    /// </summary>
    void OnSafeClose(bool didWin)
    {
        Singleton<ItemsManager>.Instance.ShowBar();

        if (didWin)
        {
            Singleton<GameManager>.Instance.screen54State.solvedSafe = true;

            mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
            mHeroGAFMovieClip.setSequence("idle2_door", true);
            Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s54_sky_4_idle2_door);
        }
        else
        {
            SetState(SCREEN_STATE.IdleLeft);
        }
    }

    public override void OnPrepareToCloseScreen()
    {
        base.OnPrepareToCloseScreen();
    }
    
    /// <summary>
    /// Routes a tapped hotspot. Right-side actions (Manuela, first coin) need a walk only from
    /// IdleLeft. Left-side actions (door, both cart hotspots) run directly only from IdleLeft;
    /// otherwise they queue a pending flag and walk left. For example, tapping the door at
    /// IdleRight sets mStatePendingHandleDoor and plays idle1_to_idle2, and the end of that walk
    /// enters HandleDoor.
    /// </summary>
    public override void OnUIPress(GameObject UIObject)
    {
        if (UIObject.Equals(mUIManunela))
        {
            if (mState == SCREEN_STATE.IdleLeft)
            {
                mStatePendingManuela = true;
                SetState(SCREEN_STATE.GoToIdleRight);
            }
            else
            {
                SetState(SCREEN_STATE.TakeManuela);
            }
        }
        else if(UIObject.Equals(mUICoin1))
        {
            if (mState == SCREEN_STATE.IdleLeft)
            {
                mStatePendingCoin1 = true;
                SetState(SCREEN_STATE.GoToIdleRight);
            }
            else
            {
                SetState(SCREEN_STATE.Coin1Pick);
            }
        }
        else if (UIObject.Equals(mUIDoor))
        {
            if (mState == SCREEN_STATE.IdleLeft)
            {
                SetState(SCREEN_STATE.HandleDoor);
            }
            else
            {
                mStatePendingHandleDoor = true;
                SetState(SCREEN_STATE.GoToIdleLeft);
            }
        }
        else if (UIObject.Equals(mUIOutRight))
        {
            // The right exit is taken from any state; GoOutRight picks the walk-out sequence from
            // the state being left.
            SetState(SCREEN_STATE.GoOutRight);
        }
        else if (UIObject.Equals(mUICartInAir))
        {
            if (mState == SCREEN_STATE.IdleLeft)
            {
                SetState(SCREEN_STATE.HandleCartInAir);
            }
            else
            {
                mStatePendingCartInAir = true;
                SetState(SCREEN_STATE.GoToIdleLeft);
            }
        }
        else if (UIObject.Equals(mUICartDocking))
        {
            if (mState == SCREEN_STATE.IdleLeft)
            {
                SetState(SCREEN_STATE.HandleCartDocking);
            }
            else
            {
                mStatePendingCartDocking = true;
                SetState(SCREEN_STATE.GoToIdleLeft);
            }
        }
        else if (UIObject.Equals(mUIOutLeft))
        {
            SetState(SCREEN_STATE.GoOutLeft);
        }
        
    }

    public override int GetPicHintIndex(bool activated)
    {
        // Returns 0 unless screen53State.ratachShoedPhone is set and the safe is still unsolved;
        // in that case it returns the phone-solution hint index.
        var hint = 0;

        if (Singleton<GameManager>.Instance.screen53State.ratachShoedPhone && !Singleton<GameManager>.Instance.screen54State.solvedSafe)
        {
            hint = (HintsManager.SCREEN53__SHOW_PHONE_SOLUTION);
        }

        return hint;
    }
}
