/*
 * Drives the first bird level. After the base class finds the bird, Start looks up this level's
 * button, switch, gate, invisible wall and elevator by scene name, and PrepareLevel resets them
 * and places the bird. A button hit turns the elevator on, and a switch hit opens the gate and
 * tells the invisible wall. If PrepareLevel is called before Start, it only sets a flag, and Start
 * runs it again once the references exist.
 */
using UnityEngine;

public class BirdGameLevel1Script : BirdGameLevelBase 
{
    #region Fields
    private BirdGameButtonScript mButtonScript;
    private BirdGameSwitchScript mSwitchScript;
    private BirdGameGateScript mBirdGameGateScript;
    private BirdGameInvisibleWall mBirdGameInvisibleWallScript;
    private BirdGameElevatorScript mElevatorScript;
    #endregion

    #region MonoBehaviour functions
    /// <summary>
    /// base.Start must run first, because PrepareLevel moves the bird clip that base.Start looks
    /// up.
    /// </summary>
    protected override void Start () 
    {
        base.Start();

        mButtonScript = GameObject.Find("Level1BirdButton").GetComponent<BirdGameButtonScript>();
        mSwitchScript = GameObject.Find("Level1BirdSwitch").GetComponent<BirdGameSwitchScript>();
        mBirdGameGateScript = GameObject.Find("Level1Gate").GetComponent<BirdGameGateScript>();
        mBirdGameInvisibleWallScript = GameObject.Find("Level1InvisibleWall1").GetComponent<BirdGameInvisibleWall>();
        mElevatorScript = GameObject.Find("Level1ElevatorUpDown").GetComponent<BirdGameElevatorScript>();

        if (mPendingPrepareLevel) 
        {
            PrepareLevel ();
        }
    }
    #endregion

    #region Public functions
    public override void PrepareLevel() 
    {
        // mButtonScript is only assigned in Start, so null here means Start has not run yet and
        // the other references are unset too.
        if (mButtonScript != null) 
        {
            mButtonScript.Reset();
            mSwitchScript.Reset();
            mBirdGameGateScript.Reset();
            mBirdGameInvisibleWallScript.Reset();
            mElevatorScript.Reset ();
            // The speed is set after Reset, so 1.6 overrides whatever speed Reset restores.
            mElevatorScript.MoveSpeed = 1.6f;

            // place birdie to idle place
            mBirdGAFMovieClip.gameObject.transform.localPosition = new Vector2(-5.29f, -0.8f);

            base.PrepareLevel();
        } 
        else 
        {
            mPendingPrepareLevel = true;
        }
    }

    public override void StartLevel() 
    {
        base.StartLevel();
    }

    public override void BirdButtonCollision (int buttonId)
	{
        mElevatorScript.EnableElevator(true);
	}

	public override void BirdSwitchCollision (int switchId)
	{
        mBirdGameGateScript.OpenGate();
        mBirdGameInvisibleWallScript.OnGateOpened();
    }
    #endregion
}
