/*
 * Base behaviour for game screens. It gathers the "UI"-prefixed elements and the background under
 * the Canvas, counts and classifies taps, shows timed arrow hints tied to named screen states,
 * places temporary overlays on UI elements and periodically asks ScreensManager to blink the hint
 * buttons. Subclasses call StartCommon from Start, which hides the screen and registers it with
 * ScreensManager. StartScreen then shows the hint buttons, runs OnStartScreen and starts the blink
 * loop, which OnPrepareToCloseScreen stops. InitBaseScript fills mAllUIElements and
 * mBackgroundImage, so it must run before the overlay, mark and animation methods that read them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Analytics;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScreenBaseScript : MonoBehaviour
{

    /// <summary>
    /// Reported to ScreensManager in ScreenInitFinished; stays -1 unless a subclass sets it.
    /// </summary>
    protected int mScreenIndex = -1;
    /// <summary>
    /// Incremented on every tap routed through ActionCallback and sent to analytics when the screen
    /// finishes.
    /// </summary>
    private int mScreenUserClicks = 0;
	

	private string mCurrentStateName = "None";
	private HintDataVO mActiveHint = null;
	protected bool mBOnGoingAnimation = false;

    private HintArrowScript mHintRegularArrowScript = null;
    private HintArrowScript mHintRoundedArrowScript = null;

    protected ArrayList hintsData = null;

	protected IList<GameObject> mAllUIElements = new List<GameObject>();
	protected GameObject mBackgroundImage;
	protected bool DoNotShowHints = false;

    #region Screen Finish Event

    public event Action<bool, int, bool> on_screen_finish;

    #endregion
    
    
    /// <summary>
    /// Counts down the overlay display time. When it crosses zero, the overlays are removed with
    /// their hide animation and the overlay button is re-evaluated.
    /// </summary>
    protected virtual void Update()
    {
        if (mBHintShowTime > 0)
        {
            mBHintShowTime -= Time.deltaTime;
            if (mBHintShowTime <= 0)
            {
                ShoutDownBHints(false);
                CheckBHintActivation();
            }
        }
    }
	
    /// <summary>
    /// Analytics for the click count go out only when at least one handler is subscribed. The
    /// subscription is added in WaitUntilAllGAFAreInitialized, so finishing before that wait ends
    /// sends nothing.
    /// </summary>
    protected void SendScreenFinishedEvent(bool saveGame = true, int nextScreen = -1, bool keepBackgroundMusic = false)
    {
        if (on_screen_finish != null)
        {
            on_screen_finish(saveGame, nextScreen, keepBackgroundMusic);
            Singleton<AnalyticsUtils>.Instance.SendScreenClicks(gameObject.name, mScreenUserClicks);
        }
    }

	#region DT Marks and UI

	public virtual void OnStartScreen(){}

	public void StartScreen()
	{
		Singleton<ScreensManager>.Instance.ShowHintButtons(!DoNotShowHints, !DoNotShowHints);
		OnStartScreen();
		
		if (!DoNotShowHints)
		{
			mHintBlinkingCoroutine = StartCoroutine (HandleHintBlinking ());
		}
    }
	
	public virtual void OnPrepareToCloseScreen()
	{
		if (mHintBlinkingCoroutine != null)
		{
			StopCoroutine (mHintBlinkingCoroutine);
		}
	}

	protected virtual void StartCommon()
	{
		// Hiding and registration are deferred by 0.1 seconds inside the coroutine rather than
		// done immediately.
		StartCoroutine (WaitUntilAllGAFAreInitialized ());
	}

	IEnumerator WaitUntilAllGAFAreInitialized()
	{
		yield return new WaitForSeconds (0.1f);
		gameObject.SetActive (false);
		// Subscribing here routes every SendScreenFinishedEvent to
		// ScreensManager.OnScreenFinished.
		on_screen_finish += Singleton<ScreensManager>.Instance.OnScreenFinished;
		Singleton<ScreensManager> .Instance.ScreenInitFinished (mScreenIndex, gameObject);
	}



	public void InitBaseScript()
	{
		GameObject regularHintPrefab = GameObject.Find ("HintArrowRegular");
		if (regularHintPrefab != null)
		{
			mHintRegularArrowScript = regularHintPrefab.GetComponentInChildren<HintArrowScript> ();
		}

		GameObject roundedHintPrefab = GameObject.Find ("HintArrowRounded");
		if (roundedHintPrefab != null)
		{
			mHintRoundedArrowScript = roundedHintPrefab.GetComponentInChildren<HintArrowScript> ();
		}

		// Only the first child named "Canvas" is scanned, and only its direct children.
		for (int i = 0; i <gameObject.transform.childCount;i++)
		{
			if (gameObject.transform.GetChild (i).name == "Canvas")
			{
				Transform canvasG = gameObject.transform.GetChild (i);

				for (int j = 0; j <canvasG.childCount;j++)
				{
					if (canvasG.GetChild (j).gameObject.name == "BackgroundImage")
					{
						mBackgroundImage = canvasG.GetChild (j).gameObject;
						continue;
					}

					// Names shorter than two characters would make Substring throw, so Canvas
					// children need names of at least two characters.
					if (canvasG.GetChild (j).gameObject.name.Substring(0,2) == "UI")
					{
						mAllUIElements.Add(canvasG.GetChild (j).gameObject);
						// Marks become visible only when SHOW_UI_MARKS is set; otherwise their
						// alpha is 0, so they stay clickable but unseen.
						canvasG.GetChild (j).gameObject.GetComponent< Image> ().color = new Color (1, 1, 1, AppConfigurationScript.SHOW_UI_MARKS ? AppConfigurationScript.UI_MARKS_ALPHA : 0);
					}


				}
				break;
			}
		}

      
	}

	protected void TurnOffAllMarks()
	{
		for (int i = 0; i < gameObject.transform.childCount;i++)
		{
			if (gameObject.transform.GetChild (i).name == "Canvas")
			{
				Transform canvasG = gameObject.transform.GetChild (i);

				for (int j = 0; j < canvasG.childCount;j++)
				{

					// Every Canvas child not prefixed "DT" is deactivated, including
					// BackgroundImage, which HideOnGoingAnimation reactivates.
					if (canvasG.GetChild (j).gameObject.name.Substring(0,2) != "DT")
					{
						canvasG.GetChild (j).gameObject.SetActive (false);
					}


				}
				break;
			}
		}


	}

	protected void HandleMarksOnUI()
	{
		// Each active Image under the screen gets its own PointerDown trigger, so each call adds
		// another listener per image.
		Image[] uiMarks = gameObject.GetComponentsInChildren<Image> ();
		foreach(Image mark in uiMarks)
		{
			EventTrigger trigger = mark.gameObject.AddComponent<EventTrigger>();
			EventTrigger.Entry entry = new EventTrigger.Entry();
			entry.eventID = EventTriggerType.PointerDown;
			entry.callback.AddListener(ActionCallback);
			trigger.triggers.Add(entry);

		}

	}


	public void ActionCallback(BaseEventData call)
	{
        PointerEventData d = call as PointerEventData;
		Debug.Log ("UI Click: " + d.pointerPress.gameObject.name);

        mScreenUserClicks++;

		// A press on the background counts as a missed tap. Any other marked image dismisses
		// overlays immediately and is passed to the subclass.
		if (d.pointerPress.gameObject.name.Equals ("BackgroundImage")) 
		{
            Debug.Log("Bad UI click");
			Singleton<ScreensManager>.Instance.ShowBadUIClick (d.position);
		} 
		else 
		{
            if (mBHintShowTime > 0)
            {
                ShoutDownBHints(true);
            }

            OnUIPress(d.pointerPress.gameObject);
            Singleton<ScreensManager>.Instance.ShowGoodUIClick(d.position);
		}
	}

	public virtual void OnUIPress(GameObject UIObject)
	{
		
	}

	/// <summary>
	/// Subclasses call this on every state change so that a hint registered for that state name can
	/// start its timer.
	/// </summary>
	protected void HintManagerCheckState(string stateName)
	{
		mCurrentStateName = stateName;
		CheckHintActivation ();
	}

	protected void CheckHintActivation()
	{
		// Any arrow already on screen is hidden before a new hint is chosen.
		if (mActiveHint != null && mActiveHint.state == HintDataVO.STATE.Active )
		{
			Debug.Log ("Disabling hint");
			mHintRegularArrowScript.HideHint ();
			mHintRoundedArrowScript.HideHint ();
		}
		mActiveHint = null;
		StopCoroutine (HintsMonitor ());
		if (hintsData != null)
		{
			int count = hintsData.Count;
			if (count > 0)
			{
				for (int i = 0; i < count; i++)
				{
					HintDataVO data = hintsData [i] as HintDataVO;
					// Only the first hint still in None whose screenState matches is taken. A hint
					// already moved to WaitingForActivation or Active is not picked again here.
					if (data.state == HintDataVO.STATE.None && data.screenState == mCurrentStateName)
					{
						data.timeCounter = Time.time;

						Debug.Log ("Hint is waiting for activation. Screen state: " + mCurrentStateName + " currentTime: " + data.timeCounter + ", for object: " + data.obj);
						data.state = HintDataVO.STATE.WaitingForActivation;
						mActiveHint = data;
						StartCoroutine (HintsMonitor ());
						break;
					}

				}
			}
		}
	}

	/// <summary>
	/// Polls every 0.3 seconds. For example, with enableTime 2 and timeCounter 10, the hint turns
	/// Active at the first poll after time 12, so up to 0.3 seconds late. After activation it keeps
	/// polling until mActiveHint is cleared.
	/// </summary>
	IEnumerator HintsMonitor()
	{
		Debug.Log ("Starting hint monitor");
		while (mActiveHint != null)
		{
			yield return new WaitForSeconds (0.3f);
			if (mActiveHint != null && mActiveHint.state == HintDataVO.STATE.WaitingForActivation && (Time.time - mActiveHint.timeCounter > mActiveHint.enableTime))
			{
				mActiveHint.state = HintDataVO.STATE.Active;
				OnTipActivate (mActiveHint.obj);
			}
		}
		Debug.Log ("Stop hint monitor");
	}

	void OnTipActivate(GameObject obj)
	{
		Debug.Log ("Tip activated");
		if (mActiveHint.type == HintDataVO.TYPE.Regular)
		{
	        // The target's RectTransform position is converted to world space, then shifted by the
	        // hint's offsets and rotated by its angle. Regular hints use the regular arrow and
	        // Overlay hints the rounded one.
	        mHintRegularArrowScript.transform.parent.transform.position = Camera.main.ScreenToWorldPoint (((RectTransform)obj.transform).position);
	        mHintRegularArrowScript.transform.parent.transform.position = new Vector2 (mHintRegularArrowScript.transform.parent.transform.position.x + mActiveHint.xOffset, mHintRegularArrowScript.transform.parent.transform.position.y + mActiveHint.yOffset);

			mHintRegularArrowScript.transform.parent.transform.eulerAngles = new Vector3 (0, 0, mActiveHint.angle);
	        mHintRegularArrowScript.ShowHint (0, mActiveHint.type);
		} 
		else if (mActiveHint.type == HintDataVO.TYPE.Overlay)
		{
	        mHintRoundedArrowScript.transform.parent.transform.position = Camera.main.ScreenToWorldPoint (((RectTransform)obj.transform).position);
	        mHintRoundedArrowScript.transform.parent.transform.position = new Vector2 (mHintRoundedArrowScript.transform.parent.transform.position.x + mActiveHint.xOffset, mHintRoundedArrowScript.transform.parent.transform.position.y + mActiveHint.yOffset);

			mHintRoundedArrowScript.transform.parent.transform.eulerAngles = new Vector3 (0, 0, mActiveHint.angle);
	        mHintRoundedArrowScript.ShowHint (0, mActiveHint.type);
		}


    }

	/// <summary>
	/// Hides the non-"DT" marks and both hint buttons while an animation plays. A second call only
	/// logs a warning.
	/// </summary>
	protected void ShowONGoingAnimation()
	{
		if (mBOnGoingAnimation == false)
		{
			TurnOffAllMarks ();
			mBOnGoingAnimation = true;
			SetPicHintActive(false);
			SetBinocularHintActive (false);
		} 
		else 
		{
			Debug.LogWarning ("On going animation already showed");
		}
	}



	protected bool IsOnGoingAnimation()
	{
		return mBOnGoingAnimation;
	}
	
	protected void HideOnGoingAnimation()
	{
		// Needed because TurnOffAllMarks deactivated the background along with the other non-"DT"
		// children.
		mBackgroundImage.SetActive (true);
		if (mBOnGoingAnimation)
		{
			mBOnGoingAnimation = false;
		}
		CheckPicHintActivation ();
		CheckBHintActivation ();
	}

    protected void SendGameFlowEventWithCheck(int eventId, long param = 0)
    {
        // Analytics are sent and data is saved only when MarkFlowWithCheck returns true for this
        // screen and event id.
        bool check = Singleton<GameManager>.Instance.playerData.MarkFlowWithCheck(Singleton<ScreensManager>.Instance.currentScreen, eventId);
        if (check)
        {
            Debug.Log("First time with this flow (screen index: " + Singleton<ScreensManager>.Instance.currentScreen + ", eventId: " + eventId + ")");
            Singleton<AnalyticsUtils>.Instance.SendGameFlow(gameObject.name, eventId, param);
            Singleton<GameManager>.Instance.SaveData();
        }
    }
	#endregion Marks

	#region Pic Hints

	protected void CheckPicHintActivation()
	{
		if (DoNotShowHints == false &&  mBOnGoingAnimation == false )
		{
		
			// The base GetPicHintIndex returns 0, so a screen that does not override it never
			// shows the picture-hint button.
			if (GetPicHintIndex (false) != 0 ) 
			{
				SetPicHintActive (true);
			}
			else 
			{
				SetPicHintActive (false);
			}
		}
	}

	public virtual int GetPicHintIndex(bool activate)
	{
		return 0;
	}

	public virtual void HandleSelfPicHint(int picHintIndex)
	{
		return;
	}

	protected void SetPicHintActive(bool isActive)
	{
		Singleton<ScreensManager> .Instance.SetPicHintActive (isActive);
	}


	#endregion Pic Hints

	#region B Hints

	public void ShowBinocularHint()
	{
		// With no collected UI elements nothing happens at all, including no timer start and no
		// button change.
		if (mAllUIElements.Count > 0)
		{
			int circles = 0;
			
			for (int i = 0; i < mAllUIElements.Count; i++)
			{

				if (mAllUIElements [i].activeSelf)
				{
					GameObject newBHint = null;
					int arrowTypeId = 0;
					
					// Characters 2 to 4 of the name form a tag, so names need at least five
					// characters. "_ns" skips the element, "_A" plus a direction letter makes an
					// arrow (for example "UI_AU" gives arrow type 1), and anything else makes a
					// circle.
					string tag = mAllUIElements [i].name.Substring (2, 3);
					if (tag [0] == '_' && tag[1] == 'n' && tag[2] == 's')
					{
						continue;
					} 
					else
					{
						if (tag[0] == '_' && tag[1] == 'A')
						{
							newBHint = Instantiate (Resources.Load ("BHints/BHintArrow", typeof(GameObject)), mAllUIElements[i].transform, false) as GameObject;
							switch (tag[2])
							{
							case 'R':
								arrowTypeId = 0;
								break;
							case 'U':
								arrowTypeId = 1;
								break;
							case 'L':
								arrowTypeId = 2;
								break;
							case 'D':
								arrowTypeId = 3;
								break;
							// An unrecognised direction letter keeps arrowTypeId at 0, the same as
							// 'R'.
							default:
								break;
							}
						} 
						else 
						{
							newBHint = Instantiate (Resources.Load ("BHints/BHintCircle", typeof(GameObject)), mAllUIElements[i].transform, false) as GameObject;
						}
						
					
						BHintsBase newBHintBase = newBHint.GetComponent<BHintsBase> ();
						mBHintImages.Add (newBHintBase);
						// Each overlay is delayed 0.2 seconds more than the previous one, so the
						// third starts after 0.4 seconds.
						newBHintBase.ShowHintCircle (circles * 0.2f, arrowTypeId);
						circles++;
					}
				}
			}
			
			Debug.Log ("Start B Hint show time");
			// The timer starts, and the button is disabled, even when every element was skipped.
			// Only the analytics event depends on at least one overlay being created.
			mBHintShowTime = AppConfigurationScript.BINOCULAR_HINT_SHOW_TIME;
			SetBinocularHintActive (false);
			if ( circles > 0 )
			{
				Singleton<AnalyticsUtils> .Instance.SendBHIntActivated (gameObject.name);
			}
		}
		
    }


	protected void CheckBHintActivation()
	{
		if (DoNotShowHints == false)
		{
			bool isActiveElement = false;
         

			// The overlay button is enabled when any collected element is active in the hierarchy.
			for (int i = 0; i < mAllUIElements.Count; i++)
			{
				if (mAllUIElements [i].activeInHierarchy)
				{
					isActiveElement = true;
					break;
				}
			}
				
			
				

			if (isActiveElement)
			{
				SetBinocularHintActive (true);
			}
			else 
			{
				SetBinocularHintActive (false);
			}
		}
	}

	protected void SetBinocularHintActive(bool isActive)
	{
		Singleton<ScreensManager> .Instance.SetBinocularHintActive (isActive);
	}

	// B hints 
	private void ShoutDownBHints(bool bImmediatly)
	{
		Debug.Log ("B Hint show over");
		mBHintShowTime = 0;
		// Each overlay is told to hide and destroy itself, with bImmediatly choosing the immediate
		// path, before the list is emptied.
		for (int i = 0; i < mBHintImages.Count; i++)
		{
			mBHintImages [i].HideAndDestroyHint (bImmediatly);
			mBHintImages [i] = null;
		}
		mBHintImages.Clear ();
	}

	IList<BHintsBase> mBHintImages = new List<BHintsBase>();
	#endregion B Hins

	#region Blinking from model hint page

	private Coroutine mHintBlinkingCoroutine = null;
	/// <summary>
	/// Schedules the next blink for about showTime seconds from now, rounded to 5-second chunks and
	/// capped at HINTS_NOTICE_BLINK_TIME_SEC.
	/// </summary>
	protected void ShowHintsBlinkIn( float showTime )
	{
		mShowHintsBlinkTimeTrigger = showTime;
	}

	private float mShowHintsBlinkTimeTrigger = 0;
	private float mBHintShowTime = 0;
	IEnumerator HandleHintBlinking()
	{
		float chunkTime = 5f;
		// The blink period is split into 5-second chunks so that a pending trigger can be checked
		// between waits.
		int numberOfChunks = (int)(AppConfigurationScript.HINTS_NOTICE_BLINK_TIME_SEC / chunkTime);
		while(true)
		{
			int chunkIndex = 0;
			while(chunkIndex < numberOfChunks)
			{
				yield return new WaitForSeconds (chunkTime);
				if (mShowHintsBlinkTimeTrigger > 0 )
				{
					if (mShowHintsBlinkTimeTrigger > AppConfigurationScript.HINTS_NOTICE_BLINK_TIME_SEC)
					{
						mShowHintsBlinkTimeTrigger = AppConfigurationScript.HINTS_NOTICE_BLINK_TIME_SEC;
					}
					int chunks = (int)(mShowHintsBlinkTimeTrigger / chunkTime);
					// Jumps the chunk counter so that only the requested chunks remain. For
					// example, with a 30-second period there are 6 chunks; a trigger of 12 gives
					// chunks 2, index 6-2-1=3, then 4 after the increment, so two more 5-second
					// waits pass before the blink.
					chunkIndex = numberOfChunks - chunks - 1;
					Debug.Log ("Forced to show in hints blink in " + chunks + " chunks of "  + chunkTime + " seconds");
					mShowHintsBlinkTimeTrigger = 0;
				}
				chunkIndex++;
			}
			Singleton<ScreensManager>.Instance.BlinkHints ();
		}
	}


	#endregion
}
