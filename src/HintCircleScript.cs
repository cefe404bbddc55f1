/*
 * Shows a hint circle that waits for a delay, grows and fades in while spinning, keeps spinning,
 * and on request shrinks and fades out before destroying its object. ShowHintCircle may be called
 * before Start; it then only stores the delay, and Start replays the call once the Image is
 * cached. Update drives every transition by adding frame time to one shared counter.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintCircleScript : BHintsBase {
	/// <summary>
	/// The arrow type is ignored; the delay becomes the start time.
	/// </summary>
	public override void ShowHintCircle(float delay, int arrowTypeId) { ShowHintCircle(delay); }
	public override void HideAndDestroyHint(bool immediately) { HideAndDestroyHintCircle(immediately); }
	static float FADE_TIME = 0.3f;
	static float ROTATE_SPEED = 100f;
	
	private enum STATE_ENUM {
		WaitForStart=0,
		Start,
		FadeIn,
		Working,
		FadeOut,
		End
	}
	
	private STATE_ENUM mState;
	private float mTimeCounter;
	
	private Image mImage; 
	
	private float mStartTime;
	
	private bool bStarted;
	private bool mPendingStart;
	
	private bool mWaitingForDestroy;
	// Use this for initialization
	void Start () {
		mImage = gameObject.GetComponent<Image>();
		
		mState = STATE_ENUM.WaitForStart;
		
        // Marks the object ready so later ShowHintCircle calls go straight to the Start state
        // instead of being deferred.
        bStarted = true;
        if (mPendingStart)
        {
            ShowHintCircle (mStartTime);
        }
		
	}
	
	/// <summary>
	/// Hides the and destroy hint circle immediately. Or fades it out and then destroys it.
	/// </summary>
	/// <param name='bImmediatly'>
	/// If set to <c>true</c> b immediatly.
	/// </param>
	public void HideAndDestroyHintCircle(bool bImmediatly) {
		if(bImmediatly) {
			Object.Destroy(this.gameObject);
		} else {
			// Nothing is on screen yet, or the fade already ended, so there is nothing to fade and
			// the object goes at once.
			if(mState == STATE_ENUM.WaitForStart || mState == STATE_ENUM.Start || mState == STATE_ENUM.End) {
				Object.Destroy(this.gameObject);
			} else {
				if(mState == STATE_ENUM.FadeIn || mState == STATE_ENUM.Working)
				{
					Debug.Log("initiating destroy");
                    // Restarts the counter so the fade-out lasts the full FADE_TIME; a second call
                    // during FadeOut keeps the running counter.
                    mTimeCounter = 0;
				}
				
				mWaitingForDestroy = true;
				mState = STATE_ENUM.FadeOut;
				
			}
		}
	}
	
	/// <summary>
	/// Shows the hint circle.
	/// </summary>
	/// <param name='startTime'>
	/// Start time.
	/// </param>
	public void ShowHintCircle(float startTime) {
        mStartTime = startTime;
        if (bStarted)
        {
            mTimeCounter = 0;
            mState = STATE_ENUM.Start;
        }
        else
        {
            mPendingStart = true;
        }
	}
	// Update is called once per frame
	void Update () {
		if(mState == STATE_ENUM.Start) {
            mTimeCounter += Time.deltaTime;
            // With a delay of 0.5, FadeIn begins once the summed frame times reach 0.5 seconds.
            if (mTimeCounter >= mStartTime)
            {
                mTimeCounter = 0;
                mState = STATE_ENUM.FadeIn;
            }
			
		} else if(mState == STATE_ENUM.FadeIn) {
			mTimeCounter += Time.deltaTime;
			
			if(mTimeCounter >= FADE_TIME) {
				// Snaps to full scale and opacity because the last frame usually overshoots
				// FADE_TIME.
				mState = STATE_ENUM.Working;
				gameObject.transform.localScale = Vector2.one;
				mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, 1f);
			} else {
				// increase the scale and rotations
				float percentComplete = mTimeCounter/FADE_TIME;
				gameObject.transform.localScale = new Vector2(percentComplete, percentComplete);
				// Spins at ROTATE_SPEED, 100 degrees per second about the z axis.
				gameObject.transform.Rotate(Vector3.forward*Time.deltaTime*ROTATE_SPEED);
				mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, percentComplete);
			}
			
		} else if(mState == STATE_ENUM.Working) {
			gameObject.transform.Rotate(Vector3.forward*Time.deltaTime*ROTATE_SPEED);
			
		} else if(mState == STATE_ENUM.FadeOut) {
			mTimeCounter += Time.deltaTime;
			
			if(mTimeCounter >= FADE_TIME) {
				mTimeCounter = 0;
				
				mState = STATE_ENUM.End;
				if(mWaitingForDestroy) {
					Debug.Log("Destroying go"+this.gameObject.name);
					Object.Destroy(this.gameObject);
				}
			} else {
				// decrease the scale and rotate
				float percentComplete = Mathf.Min(1f,1f-mTimeCounter/FADE_TIME);
				gameObject.transform.localScale = new Vector2(percentComplete, percentComplete);
				gameObject.transform.Rotate(Vector3.forward*Time.deltaTime*ROTATE_SPEED);
				mImage.color = new Color(mImage.color.r, mImage.color.g, mImage.color.b, percentComplete);
			}
		}
	}
}
