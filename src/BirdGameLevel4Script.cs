/*
 * Drives the fourth level: the button starts an elevator, the switch opens a gate, and a coroutine
 * switches two electricity rows on in turn. StartLevel starts the coroutine and keeps its handle.
 * PrepareLevel stops it, clears the step counter and turns both rows off, so each start begins the
 * cycle from its first step. An early PrepareLevel is deferred to Start.
 */
using System.Collections;
using UnityEngine;

public class BirdGameLevel4Script : BirdGameLevelBase {
    #region Constants
    private const float ELECTRICITY_INTERVAL_TIME = 0.35f;
    #endregion

    #region Fields
    private BirdGameButtonScript mButtonScript;
    private BirdGameSwitchScript mSwitchScript;
    private BirdGameGateScript mBirdGameGateScript;
    private BirdGameElevatorScript mElevatorScript;

    /// <summary>
    /// Index 0 is Level4Electrocity2 and index 1 is Level4Electrocity4, and ElectricityLoop
    /// addresses the rows by these positions.
    /// </summary>
    private BirdGameElectricityScript[] mElectricityRow;
    /// <summary>
    /// Current step of the electricity cycle, running from 0 to 3.
    /// </summary>
    private int mElectricityLoopIndex;
    private Coroutine mCoroutine;
    #endregion

    #region Unity functions
    protected override void Start() {
        base.Start();

        mElevatorScript = GameObject.Find("Level4ElevatorUpDown").GetComponent<BirdGameElevatorScript>();
        mButtonScript = GameObject.Find("Level4BirdButton").GetComponent<BirdGameButtonScript>();
        mSwitchScript = GameObject.Find("Level4BirdSwitch").GetComponent<BirdGameSwitchScript>();
        mBirdGameGateScript = GameObject.Find("Level4Gate").GetComponent<BirdGameGateScript>();

        mElectricityRow = new BirdGameElectricityScript[2];
        mElectricityRow[0] = GameObject.Find("Level4Electrocity2").GetComponent<BirdGameElectricityScript>();
        mElectricityRow[1] = GameObject.Find("Level4Electrocity4").GetComponent<BirdGameElectricityScript>();

        if (mPendingPrepareLevel) {
            PrepareLevel();
        }
    }
    #endregion

    #region Public functions
    public override void StartLevel() {
        base.StartLevel();

        mCoroutine = StartCoroutine (ElectricityLoop ());
    }

    public override void PrepareLevel() {
        if (mButtonScript != null) {
            mElectricityRow[0].EnableElectricity(false);
            mElectricityRow[1].EnableElectricity(false);
            mElevatorScript.Reset();
            mButtonScript.Reset();
            mSwitchScript.Reset();
            mBirdGameGateScript.Reset();

            // place birdie to idle place
            mBirdGAFMovieClip.gameObject.transform.localPosition = new Vector2(-4.58f, -0.8f);

            // Stopping the coroutine here keeps the electricity from switching back on while the
            // level waits for StartLevel.
            if (mCoroutine != null) {
                StopCoroutine(mCoroutine);
                mCoroutine = null;
            }
            mElectricityLoopIndex = 0;

            base.PrepareLevel();
        } else {
            mPendingPrepareLevel = true;
        }        
    }

    /// <summary>
    /// Every 0.35 s the loop advances one step of a four-step cycle: step 0 powers only row 0, step
    /// 2 powers only row 1, and steps 1 and 3 leave both rows off. Traced from a fresh start: at
    /// 0.35 s row 0 is on, at 0.7 s both are off, at 1.05 s row 1 is on, and at 1.4 s both are off.
    /// The pattern then repeats every 1.4 s until the coroutine is stopped.
    /// </summary>
    private IEnumerator ElectricityLoop() {
        while (true) {
            yield return new WaitForSeconds(ELECTRICITY_INTERVAL_TIME);

            mElectricityRow[0].EnableElectricity(mElectricityLoopIndex == 0);
            mElectricityRow[1].EnableElectricity(mElectricityLoopIndex == 2);

            mElectricityLoopIndex++;
            if (mElectricityLoopIndex == 4) {
                mElectricityLoopIndex = 0;
            }
        }
    }

    public override void BirdButtonCollision (int buttonId)
	{
        mElevatorScript.EnableElevator(true);
	}

	public override void BirdSwitchCollision (int switchId)
	{
        mBirdGameGateScript.OpenGate();
    }

    #endregion
}
