/*
 * Drives the second level, which has two buttons, two switches and two pairs of left and right
 * gates, each group held in an array of two filled by scene name in Start. Index i of the two gate
 * arrays forms a pair, and a button or switch whose id is i opens both gates of that pair. As in
 * the other levels, a PrepareLevel call that comes before Start only records a pending request,
 * which Start then carries out.
 */
using UnityEngine;

public class BirdGameLevel2Script : BirdGameLevelBase 
{
    #region Fields
    private BirdGameButtonScript[] mButtonsScript;
    private BirdGameSwitchScript[] mSwitchsScript;

    private BirdGameGateScript[] mBirdGameGatesLeftsScript;
    private BirdGameGateScript[] mBirdGameGatesRightsScript;
    #endregion

    #region MonoBehaviour functions
    protected override void Start () 
    {
        base.Start();

        mButtonsScript = new BirdGameButtonScript[2];
        mButtonsScript[0] = GameObject.Find("Level2BirdButton1").GetComponent<BirdGameButtonScript>();
        mButtonsScript[1] = GameObject.Find("Level2BirdButton2").GetComponent<BirdGameButtonScript>();

        mSwitchsScript = new BirdGameSwitchScript[2];
        mSwitchsScript[0] = GameObject.Find("Level2BirdSwitch1").GetComponent<BirdGameSwitchScript>();
        mSwitchsScript[1] = GameObject.Find("Level2BirdSwitch2").GetComponent<BirdGameSwitchScript>();

        mBirdGameGatesLeftsScript = new BirdGameGateScript[2];
        mBirdGameGatesLeftsScript[0] = GameObject.Find("Level2GateLeft1").GetComponent<BirdGameGateScript>();
        mBirdGameGatesLeftsScript[1] = GameObject.Find("Level2GateLeft2").GetComponent<BirdGameGateScript>();

        mBirdGameGatesRightsScript = new BirdGameGateScript[2];
        mBirdGameGatesRightsScript[0] = GameObject.Find("Level2GateRigh1").GetComponent<BirdGameGateScript>();
        mBirdGameGatesRightsScript[1] = GameObject.Find("Level2GateRight2").GetComponent<BirdGameGateScript>();

        if (mPendingPrepareLevel) 
        {
            PrepareLevel ();
        }
    }
    #endregion

    #region Public functions
    public override void PrepareLevel() 
    {
        // mButtonsScript is only assigned in Start, so null here means Start has not run and every
        // other array is still unset.
        if (mButtonsScript != null) 
        {
            mButtonsScript[0].Reset();
            mButtonsScript[1].Reset();
            mSwitchsScript[0].Reset();
            mSwitchsScript[1].Reset();

            // One loop resets both gate arrays, which relies on the two arrays having the same
            // length.
            for (int i = 0; i < mBirdGameGatesLeftsScript.Length; i++) {
                mBirdGameGatesLeftsScript[i].Reset ();
                mBirdGameGatesRightsScript[i].Reset();
            }

            // place birdie to idle place
            mBirdGAFMovieClip.gameObject.transform.localPosition = new Vector2(-8.24f, -1.61f);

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
        // Ids of 2 or more are ignored. For example, id 1 opens the gates at index 1 of both the
        // left and right arrays.
        if (buttonId < mBirdGameGatesLeftsScript.Length) {
            mBirdGameGatesLeftsScript [buttonId].OpenGate ();
            mBirdGameGatesRightsScript [buttonId].OpenGate ();
        }
	}

	/// <summary>
	/// A switch opens the same gate pair as the button with the matching id, so either one is
	/// enough to open it.
	/// </summary>
	public override void BirdSwitchCollision (int switchId)
	{
        if (switchId < mBirdGameGatesLeftsScript.Length)
        {
            mBirdGameGatesLeftsScript[switchId].OpenGate();
            mBirdGameGatesRightsScript[switchId].OpenGate();
        }
    }
    #endregion
}
