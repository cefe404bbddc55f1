/*
 * Drives the third level, which has a single button, switch and gate found by name in Start. A
 * switch hit opens the gate and then resets the switch, while a button hit only resets the button.
 * PrepareLevel resets all three and places the bird, and it defers itself until Start if called
 * early.
 */
using UnityEngine;

public class BirdGameLevel3Script : BirdGameLevelBase 
{
    #region Fields
    private BirdGameButtonScript mButtonScript;
    private BirdGameSwitchScript mSwitchScript;
    private BirdGameGateScript mBirdGameGateScript;
    #endregion

    #region MonoBehaviour functions
    protected override void Start () 
    {
        base.Start();

        mButtonScript = GameObject.Find("Level3BirdButton").GetComponent<BirdGameButtonScript>();
        mSwitchScript = GameObject.Find("Level3BirdSwitch").GetComponent<BirdGameSwitchScript>();
        mBirdGameGateScript = GameObject.Find("Level3Gate").GetComponent<BirdGameGateScript>();

        if (mPendingPrepareLevel) 
        {
            PrepareLevel ();
        }
    }
    #endregion

    #region Public functions
    public override void PrepareLevel() 
    {
        if (mButtonScript != null) 
        {
            mButtonScript.Reset();
            mSwitchScript.Reset();
            mBirdGameGateScript.Reset();

            // place birdie to idle place
            mBirdGAFMovieClip.gameObject.transform.localPosition = new Vector2(-3.95f, -1.64f);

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
        // This calls the same Reset that PrepareLevel uses on the button, and nothing else in this
        // level reacts to it.
        mButtonScript.Reset();
    }

	public override void BirdSwitchCollision (int switchId)
	{
        mBirdGameGateScript.OpenGate();
        // Reset clears the switch's on flag, so the bird can trigger the switch again after the
        // gate has opened.
        mSwitchScript.Reset();
    }
    #endregion
}
