/*
 * Base class for the bird levels. It finds the shared bird object, turns keyboard and on-screen
 * button input into walking, jumping and facing, and reacts to collision events raised through
 * EventManagerScript. A level is run by calling PrepareLevel, which halts the bird, and then
 * StartLevel, which subscribes to the events and sets the bird idle; until then the bird stays in
 * WaitingForStart and Update ignores input. Deaths, the time-out and the on/off switch all go
 * through PrepareToGameFinish, which unsubscribes until the next StartLevel. Subclasses receive
 * button and switch hits through the BirdButtonCollision and BirdSwitchCollision hooks.
 */
using UnityEngine;
using GAF.Core;

public class BirdGameLevelBase : MonoBehaviour {
    public delegate void OnLevelFinished(bool didWin);

    #region Constants
    /// <summary>
    /// Horizontal speed in units per second, scaled by frame time in Update. At 60 frames per
    /// second the bird moves about 0.05 units each frame.
    /// </summary>
    private const float BIRD_MOVE_SPEED = 3f;
    /// <summary>
    /// Upward force applied in a single AddForce call for a normal jump; the jumper pad uses the
    /// larger BIRD_JUMPER_FORCE instead.
    /// </summary>
    private const float BIRD_JUMP_FORCE = 220f;
    private const float BIRD_JUMPER_FORCE = 260f;

    /// <summary>
    /// StartLevel restores this gravity scale, because death and winning set gravity to 0 to freeze
    /// the bird in place.
    /// </summary>
    private const float BIRD_NORMAL_GRAVITY_SCALE = 4f;
    #endregion
    #region Enums
    /// <summary>
    /// WaitingForStart is the first member, so it is the default value of mBirdState and keeps
    /// Update and the death handlers inactive before the first StartLevel.
    /// </summary>
    private enum BirdStateEnum
    {
        WaitingForStart,
        Idle,
        MovingLeft,
        MovingRight,
        BirdDead,
        Win
    }
    #endregion

    #region Data fields
    public int levelId;

    protected GAFBakedMovieClip mBirdGAFMovieClip;
    #endregion

    /// <summary>
    /// Hold flags set by the on-screen buttons, which Update reads alongside the keyboard.
    /// </summary>
    private bool mLeftIsPressed;
    private bool mRightIsPressed;
    private bool mUpIsPressed;

    /// <summary>
    /// One-shot release flags from the on-screen buttons; Update clears each flag when it handles
    /// the release.
    /// </summary>
    private bool mLeftIsUp;
    private bool mRightIsUp;

    private BirdStateEnum mBirdState;

    /// <summary>
    /// True from a jump until the next floor or elevator landing. It blocks a second jump in
    /// mid-air and makes the bird use fly animations instead of walk.
    /// </summary>
    private bool mBirdIsNowJumping;
    /// <summary>
    /// Set while the bird is parented to an elevator, so that PrepareToGameFinish knows to move it
    /// back under the level's parent.
    /// </summary>
    private bool mRidingOnElevator;

    private GameObject mBirdGO;
    private Rigidbody2D mBirdRigidbody;

    /// <summary>
    /// When true, the bird uses the _black variant of each animation.
    /// </summary>
    protected bool mIsLightOff;
    /// <summary>
    /// Set by a subclass's PrepareLevel when it is called before Start; the subclass's Start then
    /// runs PrepareLevel again.
    /// </summary>
    protected bool mPendingPrepareLevel;

    #region Unity functions
    /// <summary>
    /// Subclasses call this before their own lookups. The bird is located by a fixed scene name and
    /// is shared by every level.
    /// </summary>
    protected virtual void Start()
    {
        mBirdGO = GameObject.Find("BirdGame_birda_baked");
        mBirdGAFMovieClip = mBirdGO.GetComponent<GAF.Core.GAFBakedMovieClip>();
        mBirdRigidbody = mBirdGO.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Paired with RemoveListeners: StartLevel subscribes each time it runs, and
    /// PrepareToGameFinish unsubscribes.
    /// </summary>
    private void StartListeners()
    {
        EventManagerScript.Instance.StartListening("event_birdGameFloorCollision", OnBirdFloorCollision);
        EventManagerScript.Instance.StartListening("event_birdGameElectricityCollision", OnBirdElectricityCollision);
        EventManagerScript.Instance.StartListening("event_birdGameSpikesCollision", OnBirdSpikesCollision);
        EventManagerScript.Instance.StartListening("event_birdGameButtonCollision", OnBirdButtonCollision);
        EventManagerScript.Instance.StartListening("event_birdGameSwitchCollision", OnBirdSwitchCollision);
        EventManagerScript.Instance.StartListening("event_birdGameOnOffButtonCollision", OnBirdOnOffButtonCollision);
        EventManagerScript.Instance.StartListening("event_birdGameElevatorEnter", OnBirdElevatorEnter);
        EventManagerScript.Instance.StartListening("event_birdGameElevatorExit", OnBirdElevatorExit);
        EventManagerScript.Instance.StartListening("event_birdGameSpiderCollision", OnBirdSpiderCollision);
        EventManagerScript.Instance.StartListening("event_birdJumperBoing", OnBirdJumperBoing);
    }

    private void RemoveListeners()
    {
        EventManagerScript.Instance.StopListening("event_birdGameFloorCollision", OnBirdFloorCollision);
        EventManagerScript.Instance.StopListening("event_birdGameElectricityCollision", OnBirdElectricityCollision);
        EventManagerScript.Instance.StopListening("event_birdGameSpikesCollision", OnBirdSpikesCollision);
        EventManagerScript.Instance.StopListening("event_birdGameButtonCollision", OnBirdButtonCollision);
        EventManagerScript.Instance.StopListening("event_birdGameSwitchCollision", OnBirdSwitchCollision);
        EventManagerScript.Instance.StopListening("event_birdGameOnOffButtonCollision", OnBirdOnOffButtonCollision);
        EventManagerScript.Instance.StopListening("event_birdGameElevatorEnter", OnBirdElevatorEnter);
        EventManagerScript.Instance.StopListening("event_birdGameElevatorExit", OnBirdElevatorExit);
        EventManagerScript.Instance.StopListening("event_birdGameSpiderCollision", OnBirdSpiderCollision);
        EventManagerScript.Instance.StopListening("event_birdJumperBoing", OnBirdJumperBoing);
    }

    /// <summary>
    /// Subclasses call this after resetting their own objects and placing the bird. Clearing the
    /// jump flag switches the animation to idle if the bird was in the air.
    /// </summary>
    public virtual void PrepareLevel()
    {
        SetBirdJumping(false);
        mRidingOnElevator = false;
        mBirdRigidbody.velocity = Vector2.zero;
    }

    /// <summary>
    /// Subscribing first means collision events only count once the level is running. The change to
    /// Idle also stops the walk sound.
    /// </summary>
    public virtual void StartLevel()
    {
        StartListeners();

        SetBirdState(BirdStateEnum.Idle);
        mBirdRigidbody.gravityScale = BIRD_NORMAL_GRAVITY_SCALE;
        mBirdRigidbody.velocity = Vector2.zero;
        mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
        mBirdGAFMovieClip.setSequence(!mIsLightOff ? "idle" : "idle_black", true);
    }

    /// <summary>
    /// Runs only in the Idle, MovingLeft and MovingRight states. Each frame it handles a jump
    /// first, then the right and left keys or buttons, and finally moves the bird according to the
    /// current state.
    /// </summary>
    void Update()
    {
        if (mBirdState != BirdStateEnum.BirdDead && mBirdState != BirdStateEnum.WaitingForStart && mBirdState != BirdStateEnum.Win) {
            if (Input.GetKeyDown(KeyCode.UpArrow) || mUpIsPressed) {
                Debug.Log("Key down");
                if (!mBirdIsNowJumping) {
                    SetBirdJumping(true);
                    mBirdRigidbody.AddForce(Vector2.up * BIRD_JUMP_FORCE);
                    AudioManager.Instance.PlaySound(AudioManager.Sound_birdgame_jump);
                }
                // The on-screen jump flag is cleared even when the jump is refused, so a tap made
                // in mid-air is not saved for the landing.
                mUpIsPressed = false;
            }

            /// RIGHT CLICK
            if ((Input.GetKey(KeyCode.RightArrow) || mRightIsPressed) && mBirdState != BirdStateEnum.MovingRight)
            {
                // This runs once per change to moving right, so the walk animation and the looped
                // walk sound start once instead of every frame.
                SetBirdState(BirdStateEnum.MovingRight);

                // A scale x of 1 faces right and -1 faces left. While the bird is in the air, the
                // fly animation is kept.
                mBirdGO.transform.localScale = new Vector2(1, 1);
                if (!mBirdIsNowJumping)
                {
                    mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mBirdGAFMovieClip.setSequence(!mIsLightOff ? "walk" : "walk_black", true);
                }
            }
            else if (Input.GetKeyUp(KeyCode.RightArrow) || mRightIsUp)
            {
                // Handles a release of the right key or button. The bird stops but keeps the fly
                // animation if it is still in the air, and clearing the flag means each button
                // release is handled only once.
                mRightIsUp = false;
                SetBirdState(BirdStateEnum.Idle);

                if (mBirdIsNowJumping)
                {
                    mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mBirdGAFMovieClip.setSequence(!mIsLightOff ? "fly" : "fly_black", true);
                }
                else
                {
                    mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mBirdGAFMovieClip.setSequence(!mIsLightOff ? "idle" : "idle_black", true);
                }
            }

            /// LEFT CLICK
            // Right wins while both are held.
            if ((Input.GetKey(KeyCode.LeftArrow) || mLeftIsPressed) && !(Input.GetKey(KeyCode.RightArrow) || mRightIsPressed) && mBirdState != BirdStateEnum.MovingLeft)
            {
                SetBirdState(BirdStateEnum.MovingLeft);

                mBirdGO.transform.localScale = new Vector2(-1, 1);
                if (!mBirdIsNowJumping)
                {
                    mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mBirdGAFMovieClip.setSequence(!mIsLightOff ? "walk" : "walk_black", true);
                }
            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow) || mLeftIsUp)
            {
                mLeftIsUp = false;
                SetBirdState(BirdStateEnum.Idle);
                if (mBirdIsNowJumping)
                {
                    mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mBirdGAFMovieClip.setSequence(!mIsLightOff ? "fly" : "fly_black", true);
                }
                else
                {
                    mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                    mBirdGAFMovieClip.setSequence(!mIsLightOff ? "idle" : "idle_black", true);
                }
            }

            // Translate moves mBirdGO itself, because the movie clip is a component on that
            // object.
            if (mBirdState == BirdStateEnum.MovingRight)
            {
                mBirdGAFMovieClip.transform.Translate(Vector2.right * Time.deltaTime * BIRD_MOVE_SPEED);
            }
            else if (mBirdState == BirdStateEnum.MovingLeft)
            {
                mBirdGAFMovieClip.transform.Translate(-Vector2.right * Time.deltaTime * BIRD_MOVE_SPEED);
            }
        }
    }
    #endregion

    #region Private functions
    /// <summary>
    /// Does nothing when the flag already has the requested value; otherwise it switches between
    /// the fly and idle animations. Callers that need the walk animation after landing, such as
    /// OnBirdFloorCollision, set it afterwards.
    /// </summary>
    private void SetBirdJumping(bool isJumping)
    {
        if (mBirdIsNowJumping != isJumping)
        {
            Debug.Log("Is bird jumping: " + isJumping);

            mBirdIsNowJumping = isJumping;

            if (isJumping)
            {
                mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                mBirdGAFMovieClip.setSequence(!mIsLightOff ? "fly" : "fly_black", true);
            }
            else
            {
                mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                mBirdGAFMovieClip.setSequence(!mIsLightOff ? "idle" : "idle_black", true);
            }
        }
    }

    /// <summary>
    /// Starts the looped walk sound on entering either moving state and stops it for any other
    /// state. Setting the state the bird is already in does nothing.
    /// </summary>
    private void SetBirdState(BirdStateEnum newBirdState)
    {
        if (newBirdState != mBirdState) {
            if (newBirdState == BirdStateEnum.MovingLeft || newBirdState == BirdStateEnum.MovingRight) {
                AudioManager.Instance.PlaySound2(AudioManager.Sound_birdgame_walk, true, 0f, 1f, 1f);
            } else {
                AudioManager.Instance.StopSound2();
            }

            mBirdState = newBirdState;
        }
    }

    /// <summary>
    /// Ignored once the bird is dead. Landing ends the jump and then shows walk or idle depending
    /// on whether the bird is moving.
    /// </summary>
    private void OnBirdFloorCollision(object obj)
    {
        if (mBirdState != BirdStateEnum.BirdDead) {
            SetBirdJumping(false);

            if (mBirdState == BirdStateEnum.MovingRight || mBirdState == BirdStateEnum.MovingLeft) {
                mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                mBirdGAFMovieClip.setSequence(!mIsLightOff ? "walk" : "walk_black", true);
            } else {
                mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Loop;
                mBirdGAFMovieClip.setSequence(!mIsLightOff ? "idle" : "idle_black", true);
            }
        }        
    }

    private void OnBirdElectricityCollision(object obj)
    {
        if (mBirdState != BirdStateEnum.WaitingForStart) {
            SetBirdState(BirdStateEnum.BirdDead);

            AudioManager.Instance.PlaySound(AudioManager.Sound_birdgame_die_electricity);

            // Unsubscribing here means a later spike or electricity touch cannot trigger a second
            // death.
            PrepareToGameFinish();

            // Zero velocity and zero gravity hold the body still while the death animation plays
            // once.
            mBirdRigidbody.velocity = Vector2.zero;
            mBirdRigidbody.gravityScale = 0;
            mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
            mBirdGAFMovieClip.setSequence("electricity", true);
        }
    }

    /// <summary>
    /// Follows the same death sequence as electricity, but with the spike sound and animation.
    /// </summary>
    private void OnBirdSpikesCollision(object obj)
    {
        if (mBirdState != BirdStateEnum.WaitingForStart) {
            SetBirdState(BirdStateEnum.BirdDead);

            AudioManager.Instance.PlaySound(AudioManager.Sound_birdgame_die_spike);

            PrepareToGameFinish();

            mBirdRigidbody.velocity = Vector2.zero;
            mBirdRigidbody.gravityScale = 0;
            mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
            mBirdGAFMovieClip.setSequence("spike_hit", true);
        }
    }

    private void OnBirdSpiderCollision(object obj)
    {

    }

    /// <summary>
    /// Raised by a jumper pad. It always launches the bird with the larger force, even when the
    /// bird is already in the air.
    /// </summary>
    private void OnBirdJumperBoing(object obj)
    {
        SetBirdJumping(true);
        mBirdRigidbody.AddForce(Vector2.up * BIRD_JUMPER_FORCE);
    }

    /// <summary>
    /// Shared by every way a round ends. While the bird rides an elevator it is a child of it, so
    /// it is put back under this level object's parent so it stops moving with the elevator.
    /// </summary>
    private void PrepareToGameFinish()
    {
        RemoveListeners();
        if (mRidingOnElevator)
        {
            mBirdGO.transform.SetParent(gameObject.transform.parent.transform);
        }
    }

    /// <summary>
    /// The event payload must be a boxed int, or the cast throws.
    /// </summary>
    private void OnBirdButtonCollision(object obj)
    {
        int buttonId = (int)obj;
        BirdButtonCollision(buttonId);
    }

    public virtual void BirdButtonCollision(int buttonId)
    {

    }

    /// <summary>
    /// Plays the push animation once before the subclass reacts; the payload is the switch's
    /// switchId.
    /// </summary>
    private void OnBirdSwitchCollision(object obj)
    {
        int switchId = (int)obj;

        mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mBirdGAFMovieClip.setSequence(!mIsLightOff ? "push" : "push_black", true);

        BirdSwitchCollision(switchId);
    }

    public virtual void BirdSwitchCollision(int switchId)
    {

    }

    /// <summary>
    /// Public entry for the time running out. It ends the round like a death and plays the
    /// electricity animation, but leaves velocity and gravity unchanged.
    /// </summary>
    public void GameTimeFinished()
    {
        SetBirdState(BirdStateEnum.BirdDead);
        PrepareToGameFinish();

        mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mBirdGAFMovieClip.setSequence("electricity", true);
    }

    /// <summary>
    /// This function gets called when we exit the level with on/off button, we can do stuff.
    /// </summary>
    public virtual void BirdOnOffButtonCollision()
    {
    }

    /// <summary>
    /// Win path: it unsubscribes first, then freezes the bird and plays the win animation before
    /// the subclass hook runs.
    /// </summary>
    private void OnBirdOnOffButtonCollision(object obj)
    {
        PrepareToGameFinish();
        SetBirdState(BirdStateEnum.Win);

        AudioManager.Instance.PlaySound(AudioManager.Sound_birdgame_win);

        mBirdGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
        mBirdGAFMovieClip.setSequence(!mIsLightOff ? "win" : "win_black", true);

        mBirdRigidbody.velocity = Vector2.zero;
        mBirdRigidbody.gravityScale = 0;

        BirdOnOffButtonCollision();
    }

    /// <summary>
    /// The payload is the elevator object the bird touched. Landing on it counts as a floor hit,
    /// and the bird becomes its child so it moves with it. The elevator script sits on that
    /// object's parent, and a one-time elevator that has not moved yet is started when the bird
    /// steps on it.
    /// </summary>
    private void OnBirdElevatorEnter(object obj)
    {
        OnBirdFloorCollision(obj);
        GameObject elevatorGO = (GameObject)obj;
        mRidingOnElevator = true;
        mBirdGO.transform.SetParent(elevatorGO.transform);

        BirdGameElevatorScript elevatorScript = elevatorGO.transform.parent.GetComponent<BirdGameElevatorScript>();
        if (elevatorScript.mMoveOnlyOnce && !elevatorScript.mBalreadyMovedOnce)
        {
            elevatorGO.transform.parent.GetComponent<BirdGameElevatorScript>().EnableElevator(true);
        }
    }

    /// <summary>
    /// Returns the bird to the level's parent so it no longer follows the elevator.
    /// </summary>
    private void OnBirdElevatorExit(object obj)
    {
        GameObject elevatorGO = (GameObject)obj;
        mRidingOnElevator = false;
        mBirdGO.transform.SetParent(gameObject.transform.parent.transform);
    }

    #region UI functions
    /// <summary>
    /// Pressing one direction releases the other, so only one on-screen direction is held at a
    /// time.
    /// </summary>
    public virtual void OnUILeftButtonDown()
    {
        mLeftIsPressed = true;
        mRightIsPressed = false;
    }

    /// <summary>
    /// Release sets a one-shot flag that Update consumes to stop the bird.
    /// </summary>
    public virtual void OnUILeftButtonUp()
    {
        mLeftIsPressed = false;
        mLeftIsUp = true;
    }

    public virtual void OnUIRightButtonDown()
    {
        mRightIsPressed = true;
        mLeftIsPressed = false;
    }

    public virtual void OnUIRightButtonUp()
    {
        mRightIsPressed = false;
        mRightIsUp = true;
    }

    /// <summary>
    /// Stays set until Update handles it on the next frame.
    /// </summary>
    public virtual void OnUIUpButtonDown()
    {
        mUpIsPressed = true;
    }

    /// <summary>
    /// Sliding a pointer onto or off a button counts as pressing or releasing it.
    /// </summary>
    public virtual void OnUILeftButtonEnter()
    {
        OnUILeftButtonDown();
    }

    public virtual void OnUILeftButtonExit()
    {
        OnUILeftButtonUp();
    }

    public virtual void OnUIRightButtonEnter()
    {
        OnUIRightButtonDown();
    }

    public virtual void OnUIRightButtonExit()
    {
        OnUIRightButtonUp();
    }
    #endregion
    #endregion
}
