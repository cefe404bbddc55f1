/*
 * Final screen: on start it enables tap tracking, hides the noise and strip objects and the game
 * menu, logs the screen event and plays the end animation. A click handler returns to the main
 * menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenLastManager : ScreenBaseScript
{
	enum SCREEN_STATE
	{
		None,
		Start
	}

	private SCREEN_STATE mState;
	private Animator mAnimator;

	void Start()
	{
		mAnimator = GetComponent<Animator> ();
		StartCommon ();
	}

	public override void OnStartScreen()
	{
        HandleMarksOnUI();
		GameObject.Find ("GeneralNoise").SetActive (false);
		GameObject.Find ("black_strips").SetActive (false);

		Singleton<ScreensManager>.Instance.mGameMenuCanvas .SetActive(false);
		Singleton <AnalyticsUtils>.Instance.SendScreenEvent(gameObject.name);
		SetState (SCREEN_STATE.Start);
	}

	void SetState(SCREEN_STATE newState)
	{
		if (mState != newState) 
		{
			Debug.Log ("Screen state from: " + mState + " to: " + newState);
			// Every case leaves nextState at None, so no chained transition follows.
			SCREEN_STATE nextState = SCREEN_STATE.None;
			switch(newState)
			{
			case SCREEN_STATE.Start:
				mAnimator.Play ("EndScreenAnimation");
				break;

	

			}
			mState =  newState;

			if (nextState != SCREEN_STATE.None)
			{
				SetState (nextState);
			}
		}
	}

	public void OnEndScreenClick()
	{
		Singleton<ScreensManager>.Instance.GoToMainMenu ();
	}

}
