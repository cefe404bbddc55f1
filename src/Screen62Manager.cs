/*
 * Plays a timed ending sequence and then hands control back to the main menu. Start looks up three
 * baked animation clips, hides the end screen and sets every caption and picture to zero alpha.
 * OnStartScreen fills the captions with localized strings, disables the pause button and moves the
 * state to Open, which starts the EndMovie coroutine once. EndMovie is the timeline: it plays the
 * office clip, fades a black overlay in and out, swaps sprites and fades captions in groups,
 * destroying each group once it is covered. It then shows the end screen, and after that a click
 * or a 20 second wait calls GoToMainMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using GAF.Core;

public class Screen62Manager : ScreenBaseScript 
{
	/// <summary>
	/// Starts at None. The first move to Open is what starts EndMovie, so the sequence cannot be
	/// started twice.
	/// </summary>
	private SCREEN_STATE mState = SCREEN_STATE.None;
	
	/// <summary>
	/// Clip found on "office_end_baked". EndMovie plays it once and destroys its GameObject after
	/// the first black fade covers it.
	/// </summary>
	private GAFBakedMovieClip mHeroGAFMovieClip = null;

	/// <summary>
	/// Root object of the final screen. It stays inactive until EndMovie reaches its last stage,
	/// then it is shown and slid down.
	/// </summary>
	public GameObject mEndScreen = null;
	private GAFBakedMovieClip mEnd1GAFMovieClip = null;
	private GAFBakedMovieClip mEnd2GAFMovieClip = null;

	/// <summary>
	/// Turns true only near the end of EndMovie. Until then OnUIEndScreenClicked ignores clicks.
	/// </summary>
	private bool mWaitingForEndClick = false;

	public GameObject mBackgroundPic = null;
	/// <summary>
	/// Overlay reused for every transition. EndMovie resets its alpha to 0 and moves it in the
	/// hierarchy so each fade to 1 covers a different set of siblings.
	/// </summary>
	public Image mBackBlackImage = null;

	/// <summary>
	/// Each numbered group of captions and pictures is faded in together, shown for a few seconds
	/// and then destroyed. None of these fields is used again after its object is destroyed.
	/// </summary>
	public Text mText1a = null;
	public Text mText1b = null;
	public Text mText1c = null;
	public Image mImage1 = null;

	public Text mText2a = null;
	public Text mText2b = null;
	public Image mImage2 = null;

	public Text mText3a = null;
	public Text mText3b = null;
	public Image mImage3 = null;

	public Text mText4a = null;
	public Text mText4b = null;
	public Text mText4c = null;

	public Text mText5a = null;
	public Text mText5b  = null;
	public Image mImage4 = null;

	public Text mText6a = null;
	public Text mText6b  = null;
	public Image mImage5 = null;

	/// <summary>
	/// mImage8 is the only picture that is never destroyed. EndMovie reuses it for several sprites
	/// and resizes it for each one.
	/// </summary>
	public Text mText7a = null;
	public Text mText7b = null;
	public Text mText7c = null;
	public Text mText7d = null;
	public Text mText7e = null;
	public Image mImage6 = null;
	public Image mImage7 = null;
	public Image mImage8 = null;
	public Image mImage9 = null;
	public Image mImage10 = null;
	public Image mImage11 = null;
	public Image mImage12 = null;
	public Image mImage13 = null;

	public Text mText8a = null;
	public Text mText8b = null;
	public Text mText8c = null;
	public Text mText8d  = null;
	public Text mText9a  = null;
	public Text mText9b  = null;

	public Text mText10a = null;
	public Text mText10b = null;
	public Text mText10c  = null;
	public Text mText10d  = null;
	public Text mText11a  = null;
	public Text mText11b  = null;
	public Text mText12a  = null;

	public Text mText13 = null;

	/// <summary>
	/// Only None and Open exist. Open is the single state with an action in SetState.
	/// </summary>
	private enum SCREEN_STATE
    {
		None = 0,

		Open,
	}

	// Use this for initialization
	void Start () 
	{
		// Runs before the sequence can play, so the scene's clips and UI are ready for
		// OnStartScreen.
		mScreenIndex = 63;

		DoNotShowHints = true;

		// GameObject.Find only finds active objects, so these three clips must be active when
		// Start runs, or GetComponent is called on null.
		mHeroGAFMovieClip = GameObject.Find("office_end_baked").GetComponent<GAFBakedMovieClip>();
		
		// mEnd1GAFMovieClip takes the clip on "end2_baked" and mEnd2GAFMovieClip the one on
		// "end1_baked". EndMovie starts both at the same moment, so only the names cross over.
		mEnd1GAFMovieClip = GameObject.Find("end2_baked").GetComponent<GAFBakedMovieClip>();
		mEnd2GAFMovieClip = GameObject.Find("end1_baked").GetComponent<GAFBakedMovieClip>();

		mEndScreen.SetActive(false);

		// DOFade only tweens alpha, so every caption keeps its RGB and starts at alpha 0. A later
		// DOFade(1f, …) then brings back the colour set in the scene.
		mBackBlackImage.color = new Color(mBackBlackImage.color.r, mBackBlackImage.color.g, mBackBlackImage.color.b, 0);

		mText1a.color = new Color(mText1a.color.r, mText1a.color.g, mText1a.color.b, 0);
		mText1b.color = new Color(mText1b.color.r, mText1b.color.g, mText1b.color.b, 0);
		mText1c.color = new Color(mText1c.color.r, mText1c.color.g, mText1c.color.b, 0);
		
		mText2a.color = new Color(mText2a.color.r, mText2a.color.g, mText2a.color.b, 0);
		mText2b.color = new Color(mText2b.color.r, mText2b.color.g, mText2b.color.b, 0);
		
		// Pictures are set to white so that when a sprite is swapped in and faded to alpha 1, it
		// shows with its own colours, untinted.
		mImage1.color = new Color(1, 1, 1, 0);
		mImage2.color = new Color(1, 1, 1, 0);
		mImage3.color = new Color(1, 1, 1, 0);

		mText3a.color = new Color(mText3a.color.r, mText3a.color.g, mText3a.color.b, 0);
		mText3b.color = new Color(mText3b.color.r, mText3b.color.g, mText3b.color.b, 0);

		mText4a.color = new Color(mText4a.color.r, mText4a.color.g, mText4a.color.b, 0);
		mText4b.color = new Color(mText4b.color.r, mText4b.color.g, mText4b.color.b, 0);
		mText4c.color = new Color(mText4c.color.r, mText4c.color.g, mText4c.color.b, 0);

		mText5a.color = new Color(mText5a.color.r, mText5a.color.g, mText5a.color.b, 0);
		mText5b.color = new Color(mText5b.color.r, mText5b.color.g, mText5b.color.b, 0);

		mText6a.color = new Color(mText6a.color.r, mText6a.color.g, mText6a.color.b, 0);
		mText6b.color = new Color(mText6b.color.r, mText6b.color.g, mText6b.color.b, 0);

		mImage4.color = new Color(1, 1, 1, 0);
		mImage5.color = new Color(1, 1, 1, 0);
		mImage6.color = new Color(1, 1, 1, 0);
		mImage7.color = new Color(1, 1, 1, 0);
		mImage8.color = new Color(1, 1, 1, 0);
		mImage9.color = new Color(1, 1, 1, 0);
		mImage10.color = new Color(1, 1, 1, 0);
		mImage11.color = new Color(1, 1, 1, 0);
		mImage12.color = new Color(1, 1, 1, 0);
		mImage13.color = new Color(1, 1, 1, 0);

		mText7a.color = new Color(mText7a.color.r, mText7a.color.g, mText7a.color.b, 0);
		mText7b.color = new Color(mText7b.color.r, mText7b.color.g, mText7b.color.b, 0);
		mText7c.color = new Color(mText7c.color.r, mText7c.color.g, mText7c.color.b, 0);
		mText7d.color = new Color(mText7d.color.r, mText7d.color.g, mText7d.color.b, 0);
		mText7e.color = new Color(mText7e.color.r, mText7e.color.g, mText7e.color.b, 0);

		mText8a.color = new Color(mText8a.color.r, mText8a.color.g, mText8a.color.b, 0);
		mText8b.color = new Color(mText8b.color.r, mText8b.color.g, mText8b.color.b, 0);
		mText8c.color = new Color(mText8c.color.r, mText8c.color.g, mText8c.color.b, 0);
		mText8d.color = new Color(mText8d.color.r, mText8d.color.g, mText8d.color.b, 0);

		mText9a.color = new Color(mText9a.color.r, mText9a.color.g, mText9a.color.b, 0);
		mText9b.color = new Color(mText9b.color.r, mText9b.color.g, mText9b.color.b, 0);

		mText10a.color = new Color(mText10a.color.r, mText10a.color.g, mText10a.color.b, 0);
		mText10b.color = new Color(mText10b.color.r, mText10b.color.g, mText10b.color.b, 0);
		mText10c.color = new Color(mText10c.color.r, mText10c.color.g, mText10c.color.b, 0);
		mText10d.color = new Color(mText10d.color.r, mText10d.color.g, mText10d.color.b, 0);

		mText11a.color = new Color(mText11a.color.r, mText11a.color.g, mText11a.color.b, 0);
		mText11b.color = new Color(mText11b.color.r, mText11b.color.g, mText11b.color.b, 0);

		mText12a.color = new Color(mText12a.color.r, mText12a.color.g, mText12a.color.b, 0);

		mText13.color = new Color(mText13.color.r, mText13.color.g, mText13.color.b, 0);

		// Called last, after every graphic has been hidden.
		StartCommon();
	}

	/// <summary>
	/// Sets up audio, the localized captions and analytics, then starts the timeline through
	/// SetState.
	/// </summary>
	public override void OnStartScreen()
    {
		Singleton<AudioManager>.Instance.StopBackgroundMusic();

		// Captions are looked up by object name and filled with strings from localization keys.
		// "Text8a" and "Text9a" both get the same key.
		GeneralUtilsScript.ReplaceLocalizedText("Text1a", LangScript.getString("END_SCEAN__GAME_DESIGN"));		
        GeneralUtilsScript.ReplaceLocalizedText("Text2a", LangScript.getString("END_SCEAN__PROGRAMMING"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text3a", LangScript.getString("END_SCEAN__MUSIC"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text4a", LangScript.getString("END_SCEAN__ART_ANIMATION"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text5a", LangScript.getString("END_SCEAN__PRODUCTION_MARKETING"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text6a", LangScript.getString("END_SCEAN__SOUND_DESIGN"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text7a", LangScript.getString("END_SCEAN__VOICE_OVER"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text8a", LangScript.getString("END_SCEAN__SPECIAL_THANKS"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text9a", LangScript.getString("END_SCEAN__SPECIAL_THANKS"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text10a", LangScript.getString("END_SCEAN__CLEANING_AND_COFFEE"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text11a", LangScript.getString("END_SCEAN__ALCHOHOL"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text12a", LangScript.getString("END_SCEAN__THANK_PLAYERS"));		
		GeneralUtilsScript.ReplaceLocalizedText("Text13a", LangScript.getString("END_SCEAN__THE_END"));

		// The first call moves mState from None to Open and starts EndMovie. Calling it again does
		// nothing, because the state already matches.
		SetState(SCREEN_STATE.Open);

		// Pause is turned off for the whole sequence. OnPrepareToCloseScreen turns it back on.
		Singleton<ScreensManager>.Instance.PauseButtonEnabled(false);

		SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN62__ENTER);

		Singleton<AnalyticsUtils>.Instance.SendScreenEvent(this.gameObject.name);

		Singleton<AudioManager>.Instance.PlaySound(AudioManager.Sound_s62_office3_sounds);
	}

	/// <summary>
	/// Runs the entry action only when the state actually changes. It then records the new state.
	/// If stateToSwitch is set to something other than None, it recurses once more to move on to
	/// that state.
	/// </summary>
	private void SetState(SCREEN_STATE newState)
	{
		if(mState != newState)
		{
			Debug.Log("Screen state from: " + mState + " to: " + newState);

			// Stays None unless a case picks a follow-up state. With None the recursion below is
			// skipped.
			SCREEN_STATE stateToSwitch = SCREEN_STATE.None;

			switch(newState)
			{
				case SCREEN_STATE.Open:

					StartCoroutine(EndMovie());

					break;

				default:
					break;
			}

			// Set after the switch, so code run by the entry action still sees the previous state.
			mState = newState;

			if(stateToSwitch != SCREEN_STATE.None)
			{
				SetState(stateToSwitch);
			}
		}
	}

	/// <summary>
	/// Each step starts tweens and then waits a fixed time. For example, the overlay's 3 second
	/// fade is followed by a 3 second wait, so the clip and background are fully covered before
	/// they are destroyed. Nothing is cancelled if the screen closes partway through.
	/// </summary>
	IEnumerator EndMovie()
	{
		// Plays the "Default" sequence once, with no loop. The 19 second wait that follows holds
		// the timeline while it plays.
		mHeroGAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
		mHeroGAFMovieClip.setSequence("Default", true);
		yield return new WaitForSeconds(19f);

		// The music starts 19 seconds in, and the overlay starts fading 3.5 seconds after that.
		Singleton<AudioManager>.Instance.PlayBackgroundMusicScreen(-1, 1.0f, false);
		yield return new WaitForSeconds(3.5f);

		mBackBlackImage.DOFade(1f, 3f);
		mImage1.sprite = Resources.Load<Sprite>("EndScene/1");
		yield return new WaitForSeconds(3f);

		// Safe to remove here because the overlay has reached full alpha by now and covers them.
		Destroy(mHeroGAFMovieClip.gameObject);
		Destroy(mBackgroundPic);

		mText1a.DOFade(1f, 2.5f);
		mText1b.DOFade(1f, 2.5f);
		mText1c.DOFade(1f, 2.5f);
		yield return new WaitForSeconds(2f);

		mImage1.DOFade(1f, 2f);
		yield return new WaitForSeconds(2f);

		// The sprite is swapped while the captions fade out. The picture keeps alpha 1, so the new
		// image appears at once.
		mImage1.sprite = Resources.Load<Sprite>("EndScene/2");
		mText1a.DOFade(0, 2.5f);
		mText1b.DOFade(0, 2.5f);
		mText1c.DOFade(0, 2.5f);
		
		yield return new WaitForSeconds(3f);
		Destroy(mText1a.gameObject);
		Destroy(mText1b.gameObject);
		Destroy(mText1c.gameObject);

		mText2a.DOFade(1f, 2.5f);
		mText2b.DOFade(1f, 2.5f);
		yield return new WaitForSeconds(3f);

		mImage1.sprite = Resources.Load<Sprite>("EndScene/3");
		yield return new WaitForSeconds(2f);

		// The alpha is reset to 0 before the overlay is moved, so the move causes no flash of
		// black. The 3 second fade then brings it over the siblings it now covers.
		mBackBlackImage.color = new Color(0, 0, 0, 0);
		// SetSiblingIndex moves the overlay into the slot held by mText2b. This changes which
		// earlier siblings draw below it and so get hidden by the next fade.
		mBackBlackImage.transform.SetSiblingIndex(mText2b.transform.GetSiblingIndex());

		mBackBlackImage.DOFade(1f, 3f);
		mImage2.sprite = Resources.Load<Sprite>("EndScene/4");
		yield return new WaitForSeconds(3.5f);

		Destroy(mText2a.gameObject);
		Destroy(mText2b.gameObject);
		Destroy(mImage1.gameObject);
		
		// The picture appears almost at once (0.1 s). The captions wait 1 s, then fade in over 0.3
		// s, all within the 4 second wait below.
		mImage2.DOFade(1f, 0.1f);
		mText3a.DOFade(1f, 0.3f).SetDelay(1f);
		mText3b.DOFade(1f, 0.3f).SetDelay(1f);

		mImage3.sprite = Resources.Load<Sprite>("EndScene/5");
		yield return new WaitForSeconds(4f);

		Destroy(mText3a.gameObject);
		Destroy(mText3b.gameObject);
		Destroy(mImage2.gameObject);

		mImage3.DOFade(1f, 0.1f);
		mText4a.DOFade(1f, 0.3f).SetDelay(1f);
		mText4b.DOFade(1f, 0.3f).SetDelay(1f);
		mText4c.DOFade(1f, 0.3f).SetDelay(1f);

		mImage4.sprite = Resources.Load<Sprite>("EndScene/6");
		yield return new WaitForSeconds(4f);
		// Moved after the wait, so the captions stayed visible the full 4 seconds before the
		// overlay's new slot puts them under it for destruction.
		mBackBlackImage.transform.SetSiblingIndex(mText4c.transform.GetSiblingIndex());

		Destroy(mText4a.gameObject);
		Destroy(mText4b.gameObject);
		Destroy(mText4c.gameObject);
		Destroy(mImage3.gameObject);

		mText5a.DOFade(1f, 0.3f);
		mText5b.DOFade(1f, 0.3f);
		// Here the order is reversed: captions first, and the picture 1 second later.
		mImage4.DOFade(1f, 0.1f).SetDelay(1f);

		mImage5.sprite = Resources.Load<Sprite>("EndScene/7");
		yield return new WaitForSeconds(4f);
		mBackBlackImage.transform.SetSiblingIndex(mText5b.transform.GetSiblingIndex());

		Destroy(mText5a.gameObject);
		Destroy(mText5b.gameObject);
		Destroy(mImage4.gameObject);
		yield return new WaitForSeconds(0.5f);

		mText6a.DOFade(1f, 0.3f);
		mText6b.DOFade(1f, 0.3f).SetDelay(1f);
		// Staggered at 0, 1 and 2 seconds, with the last fade done by 2.1 s, well inside the 3.7
		// second wait.
		mImage5.DOFade(1f, 0.1f).SetDelay(2f);

		yield return new WaitForSeconds(3.7f);
		mBackBlackImage.transform.SetSiblingIndex(mText6b.transform.GetSiblingIndex());

		Destroy(mText6a.gameObject);
		Destroy(mText6b.gameObject);
		Destroy(mImage5.gameObject);

		mText7a.DOFade(1f, 0.3f);
		mText7b.DOFade(1f, 0.3f);
		mText7c.DOFade(1f, 0.3f);
		mText7d.DOFade(1f, 0.3f);
		mText7e.DOFade(1f, 0.3f);

		mImage6.sprite = Resources.Load<Sprite>("EndScene/8");
		yield return new WaitForSeconds(1f);

		mImage6.DOFade(1f, 0.1f);

		mImage7.sprite = Resources.Load<Sprite>("EndScene/9");
		yield return new WaitForSeconds(1f);

		mImage7.DOFade(1f, 0.1f);
		yield return new WaitForSeconds(1f);

		mBackBlackImage.transform.SetSiblingIndex(mText7e.transform.GetSiblingIndex());

		Destroy(mImage6.gameObject);
		Destroy(mText7a.gameObject);
		Destroy(mText7b.gameObject);
		Destroy(mText7c.gameObject);
		Destroy(mText7d.gameObject);
		Destroy(mText7e.gameObject);

		mImage8.sprite = Resources.Load<Sprite>("EndScene/10");
		// Each sprite shown in mImage8 gets a width of 1280 and its own height, set right after
		// the sprite swap.
		mImage8.rectTransform.sizeDelta = new Vector2(1280, 499);
		yield return new WaitForSeconds(1f);

		mImage8.DOFade(1f, 2f);
		yield return new WaitForSeconds(2f);

		mImage8.DOFade(0f, 2f);
		mImage9.sprite = Resources.Load<Sprite>("EndScene/11");
		yield return new WaitForSeconds(2f);

		mText8a.DOFade(1f, 2f);
        mText8b.DOFade(1f, 2f);
		mText8c.DOFade(1f, 2f);
		mText8d.DOFade(1f, 2f);
		// The delay of 2.8 s and fade of 0.1 s finish at 2.9 s, inside the 4 second wait. The
		// sprite for mImage8 is swapped meanwhile while it is at alpha 0.
		mImage9.DOFade(1f, 0.1f).SetDelay(2.8f);
		
		mImage8.sprite = Resources.Load<Sprite>("EndScene/12");
		mImage8.rectTransform.sizeDelta = new Vector2(1280, 455);
		yield return new WaitForSeconds(4f);
		mBackBlackImage.transform.SetSiblingIndex(mText8d.transform.GetSiblingIndex());

		Destroy(mImage7.gameObject);
		Destroy(mText8a.gameObject);
        Destroy(mText8b.gameObject);
		Destroy(mText8c.gameObject);
		Destroy(mText8d.gameObject);
		Destroy(mImage9.gameObject);
		// Moves mImage8 into the overlay's current slot so the next fade to 1 makes it visible,
		// not hidden by the overlay.
		mImage8.transform.SetSiblingIndex(mBackBlackImage.transform.GetSiblingIndex());

		mImage8.DOFade(1f, 0.1f);
		yield return new WaitForSeconds(2f);

		// Fades out over 2 s, then jumps back to alpha 1 before the next sprite is assigned. The
		// new picture therefore appears at full alpha.
		mImage8.DOFade(0f, 2f);
		yield return new WaitForSeconds(2f);
		mImage8.DOFade(1f, 0.1f);

		mImage8.sprite = Resources.Load<Sprite>("EndScene/13");
		mImage8.rectTransform.sizeDelta = new Vector2(1280, 454);
		yield return new WaitForSeconds(2f);

		mImage8.DOFade(0f, 2f);
		mImage10.sprite = Resources.Load<Sprite>("EndScene/15");
		yield return new WaitForSeconds(2.5f);
		
		mText9a.DOFade(1f, 2f);
        mText9b.DOFade(1f, 2f);
		mImage10.DOFade(1f, 2f);

		mImage8.sprite = Resources.Load<Sprite>("EndScene/14");
		mImage8.rectTransform.sizeDelta = new Vector2(1280, 420);
		yield return new WaitForSeconds(3.5f);

		mBackBlackImage.transform.SetSiblingIndex(mText9b.transform.GetSiblingIndex());
		mImage8.transform.SetSiblingIndex(mBackBlackImage.transform.GetSiblingIndex());

		Destroy(mText9a.gameObject);
		Destroy(mText9b.gameObject);
		Destroy(mImage10.gameObject);

		mImage8.DOFade(1f, 0.1f);
		yield return new WaitForSeconds(5.5f);

		// A 4 second fade-out followed by a 5 second wait leaves 1 second of empty screen before
		// sprite 16.
		mImage8.DOFade(0f, 4f);
		yield return new WaitForSeconds(5f);

		mImage8.sprite = Resources.Load<Sprite>("EndScene/16");
		mImage8.rectTransform.sizeDelta = new Vector2(1280, 575);
		mImage8.DOFade(1f, 0.1f);
		yield return new WaitForSeconds(4f);

		mImage8.sprite = Resources.Load<Sprite>("EndScene/17");
		yield return new WaitForSeconds(2f);

		mImage8.DOFade(0f, 2f);
		mImage11.sprite = Resources.Load<Sprite>("EndScene/18");
		yield return new WaitForSeconds(2f);
		
		mText10a.DOFade(1f, 0.1f);
        mText10b.DOFade(1f, 0.1f);
		mText10c.DOFade(1f, 0.1f);
		mText10d.DOFade(1f, 0.1f);
		mImage11.DOFade(1f, 0.1f);

		mImage12.sprite = Resources.Load<Sprite>("EndScene/19");
		yield return new WaitForSeconds(2f);
		mBackBlackImage.transform.SetSiblingIndex(mText10d.transform.GetSiblingIndex());

		Destroy(mText10a.gameObject);
        Destroy(mText10b.gameObject);
		Destroy(mText10c.gameObject);
		Destroy(mText10d.gameObject);
		Destroy(mImage11.gameObject);

		mText11a.DOFade(1f, 0.1f);
        mText11b.DOFade(1f, 0.1f);
		mImage12.DOFade(1f, 0.1f);
		yield return new WaitForSeconds(2f);
		
		// Same pattern as before: clear the alpha, move the overlay into the caption's slot, then
		// fade it to cover the group.
		mBackBlackImage.color = new Color(0, 0, 0, 0);
		mBackBlackImage.transform.SetSiblingIndex(mText11b.transform.GetSiblingIndex());

		mBackBlackImage.DOFade(1f, 2.5f);
		mImage13.sprite = Resources.Load<Sprite>("EndScene/20");
		yield return new WaitForSeconds(3.5f);

		Destroy(mText11a.gameObject);
		Destroy(mText11b.gameObject);
		Destroy(mImage12.gameObject);

		mImage13.DOFade(1f, 0.1f);
		mText12a.DOFade(1f, 0.1f);
		yield return new WaitForSeconds(3);
		
		mBackBlackImage.color = new Color(0, 0, 0, 0);
		mBackBlackImage.transform.SetSiblingIndex(mText12a.transform.GetSiblingIndex());

		mBackBlackImage.DOFade(1f, 3);
		yield return new WaitForSeconds(4);

		Destroy(mText12a.gameObject);
		Destroy(mImage13.gameObject);

		// The overlay fades back to transparent over 2.5 s while the end screen is shown beneath
		// it.
		mBackBlackImage.DOFade(0f, 2.5f);
		mEndScreen.SetActive(true);
		
		// Both end clips play their "Default" sequence once, starting in the same frame.
		mEnd1GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
		mEnd1GAFMovieClip.setSequence("Default", true);

		mEnd2GAFMovieClip.settings.wrapMode = GAFInternal.Core.GAFWrapMode.Once;
		mEnd2GAFMovieClip.setSequence("Default", true);

		// Reset to the local origin first, then moved to a local Y of −5 over 14 s.
		mEndScreen.transform.localPosition = Vector2.zero;
		mEndScreen.transform.DOLocalMoveY(-5f, 14f);

		SendGameFlowEventWithCheck(AnalyticsUtils.FLOW__SCREEN62__THE_END);

		// The 15 second wait outlasts the 14 second move, so the final caption fades in after the
		// end screen stops.
		yield return new WaitForSeconds(15);
		mText13.DOFade(1f, 2f);
		// From here a click returns to the main menu.
		mWaitingForEndClick = true;
	
		// With no click, the menu loads 20 s after clicks were enabled, which is 35 s after the
		// end-screen wait began.
		yield return new WaitForSeconds(20);
		Singleton<ScreensManager>.Instance.GoToMainMenu();
	}

	/// <summary>
	/// Restores the pause button disabled in OnStartScreen before the base close logic runs.
	/// </summary>
	public override void OnPrepareToCloseScreen()
    {
		Singleton<ScreensManager>.Instance.PauseButtonEnabled(true);

		// base should be called last!
		base.OnPrepareToCloseScreen();
	}

	/// <summary>
	/// Left empty, so UI presses on this screen have no effect.
	/// </summary>
	public override void OnUIPress(GameObject UIObject)
	{
	}
	
	/// <summary>
	/// Always returns 0. Hints are switched off in Start through DoNotShowHints.
	/// </summary>
	public override int GetPicHintIndex(bool activated)
	{
		return 0;
	}

	/// <summary>
	/// Ignores clicks until EndMovie sets mWaitingForEndClick. This keeps an early click from
	/// skipping the sequence.
	/// </summary>
	public void OnUIEndScreenClicked()
	{
		if(mWaitingForEndClick == true)
		{
			Singleton<ScreensManager>.Instance.GoToMainMenu();
		}
	}
}
