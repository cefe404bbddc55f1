/*
 * Drives the fifth level, which has one switch, buttons with ids 0, 2, 3 and 4, three gates, an
 * elevator, an electricity field and a spider, all found by name in Start. Start writes each
 * button's id into the button itself, so the id equals its array index and BirdButtonCollision can
 * branch on it. PrepareLevel resets everything and holds the bird at (-20, -20) until StartLevel
 * moves it to its start point. An early call is deferred to Start.
 */
using UnityEngine;

public class BirdGameLevel5Script : BirdGameLevelBase 
{
    #region Fields
    private BirdGameButtonScript[] mButtonsScript;
    private BirdGameSwitchScript mSwitchScript;
    private BirdGameGateScript[] mBirdGameGatesScript;
    private BirdGameElevatorScript mElevatorUpDownScript;
    private BirdGameElectricityScript mElectricity;
    private BirdGameSprider mSprider;
    #endregion

    #region MonoBehaviour functions
    protected override void Start () 
    {
        base.Start();

        mSwitchScript = GameObject.Find("Level5BirdSwitch").GetComponent<BirdGameSwitchScript>();

        // The array has five slots, but the loop skips slot 1, which stays null. For example, i
        // takes the values 0, 2, 3 and 4 and finds Level5BirdButton1, 3, 4 and 5.
        mButtonsScript = new BirdGameButtonScript[5];
        for (int i = 0; i < mButtonsScript.Length; i++)
        {
            if (i == 1)
            {
                i++;
            }

            mButtonsScript[i] = GameObject.Find("Level5BirdButton" + (i + 1).ToString()).GetComponent<BirdGameButtonScript>();
            mButtonsScript[i].buttonId = i;
        }

        mElevatorUpDownScript = GameObject.Find("Level5ElevatorUpDown").GetComponent<BirdGameElevatorScript>();

        mBirdGameGatesScript = new BirdGameGateScript[3];
        for (int i = 0; i < mBirdGameGatesScript.Length; i++)
        {
            mBirdGameGatesScript[i] = GameObject.Find("Level5Gate" + (i + 1).ToString()).GetComponent<BirdGameGateScript>();
        }

        mElectricity = GameObject.Find("Level5Electrocity").GetComponent<BirdGameElectricityScript>();
        mSprider = GameObject.Find("Level5Spider").GetComponent<BirdGameSprider>();

        if (mPendingPrepareLevel) 
        {
            PrepareLevel ();
        }
    }
    #endregion

    #region Public functions
    public override void PrepareLevel() 
    {
        if (mButtonsScript != null) 
        {
            mSwitchScript.Reset();
            // Slot 1 is left out here because Start never fills it.
            mButtonsScript[0].Reset();
            mButtonsScript[2].Reset();
            mButtonsScript[3].Reset();
            mButtonsScript[4].Reset();
            mElevatorUpDownScript.Reset();
            mBirdGameGatesScript[0].Reset();
            mBirdGameGatesScript[1].Reset();
            mBirdGameGatesScript[2].Reset();
            mElectricity.Reset();
            mSprider.Reset();

            mBirdGAFMovieClip.gameObject.transform.localPosition = new Vector2(-20, -20);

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

        // The bird is moved into view only after base.StartLevel has set it idle and cleared its
        // velocity.
        mBirdGAFMovieClip.gameObject.transform.localPosition = new Vector2(3.93f, 1.35f);
    }

    public override void BirdButtonCollision (int buttonId)
	{
        // Buttons 2 and 3 act as a pair. Button 2 opens gate 2 and resets button 3, while button 3
        // closes gate 2 and resets button 2. Button 4 switches the electricity off, and any other
        // id does nothing.
        if (buttonId == 0) {
            mBirdGameGatesScript [1].OpenGate ();
        } else if (buttonId == 2) {
            mBirdGameGatesScript [2].OpenGate ();
            mButtonsScript [3].Reset ();
        } else if (buttonId == 3) {
            mBirdGameGatesScript [2].CloseGate (true);
            mButtonsScript [2].Reset ();
        } else if (buttonId == 4) {
            mElectricity.EnableElectricity (false);
        }
	}

	public override void BirdSwitchCollision (int switchId)
	{
        mBirdGameGatesScript[0].OpenGate();
    }
    #endregion
}
